/*
 * Rewrites the root id and depth of a moved account's descendants, returning how many rows changed.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace RenneVel.GeneralLedger.Account;

public interface IAccountSubtreeRestamper
{
    Task<int> RestampDescendantsAsync(Guid accountId, Guid rootId, int depth, CancellationToken cancellationToken = default);
}
