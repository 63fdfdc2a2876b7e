/*
 * Fills in a branch on journals that have none and returns how many rows changed, using one UPDATE
 * run through the ambient EF Core context; journals that already carry a branch are left
 * untouched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenneVel.GeneralLedger.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.DependencyInjection;
using Volo.Abp.EntityFrameworkCore;

namespace RenneVel.GeneralLedger.Journal;

public class EfCoreJournalBranchAssigner(
    IDbContextProvider<GeneralLedgerDbContext> dbContextProvider)
    : IJournalBranchAssigner, ITransientDependency
{
    public async Task<int> AssignMissingBranchAsync(Guid branchId, IReadOnlyCollection<Guid> journalIds)
    {
        // An empty branch id or an empty id list returns 0 without touching the database.
        if (branchId == Guid.Empty || journalIds.Count == 0)
        {
            return 0;
        }

        // Duplicates are dropped before building the IN list, so ids {A, A, B} become {A, B}.
        var ids = journalIds.Distinct().ToList();

        // ExecuteUpdateAsync bypasses the change tracker, so journal entities already loaded in
        // this context keep their old BranchId in memory.
        var context = await dbContextProvider.GetDbContextAsync();

        // Single UPDATE statement issued directly against the database.
        return await context.Set<JournalEntity>()
            .Where(x => ids.Contains(x.Id) && x.BranchId == null)
            .ExecuteUpdateAsync(s => s.SetProperty(x => x.BranchId, branchId));
    }
}
