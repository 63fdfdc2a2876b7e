/*
 * Gives a branch to the listed journals that have none, returning how many rows changed.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RenneVel.GeneralLedger.Journal;

public interface IJournalBranchAssigner
{
    Task<int> AssignMissingBranchAsync(Guid branchId, IReadOnlyCollection<Guid> journalIds);
}
