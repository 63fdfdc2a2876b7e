/*
 * Rewrites the root id and depth of every descendant of a moved account, walking down the tree one
 * generation at a time. Each pass bulk-updates the children of the current parent set and patches
 * any copies the context already tracks to match. It then collects those children that have
 * children of their own as the next parent set. Returns the number of rows the database actually
 * changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RenneVel.GeneralLedger.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.Data;
using Volo.Abp.DependencyInjection;
using Volo.Abp.EntityFrameworkCore;

namespace RenneVel.GeneralLedger.Account;

/// <summary>
///     Level-wise set-based restamp: one <c>ExecuteUpdateAsync</c> per BFS level, no row loads,
///     no change-tracker events. Stops after a fixed number of levels rather than looping.
/// </summary>
public class EfCoreAccountSubtreeRestamper(
    IDbContextProvider<GeneralLedgerDbContext> dbContextProvider,
    IDataFilter dataFilter)
    : IAccountSubtreeRestamper, ITransientDependency
{
    /// <summary>
    /// Bounds the walk: for a moved account at depth 2, levels 3 through 34 are restamped and
    /// anything deeper is left unchanged.
    /// </summary>
    private const int MaxLevels = 32;

    public async Task<int> RestampDescendantsAsync(
        Guid accountId,
        Guid rootId,
        int depth,
        CancellationToken cancellationToken = default)
    {
        var db = await dbContextProvider.GetDbContextAsync();
        var query = db.Set<AccountEntity>();
        var total = 0;

        // Cover soft-deleted descendants too: the root column is NOT NULL and a stale value
        // there would surface if the row were later restored.
        using (dataFilter.Disable<ISoftDelete>())
        {
        var levelParents = new List<Guid> { accountId };
        var level = depth + 1;

        while (levelParents.Count > 0 && level <= depth + MaxLevels)
        {
            var currentLevelParents = levelParents;
            var currentLevel = level;
            // Rows that already hold the right root and depth are filtered out, so they are
            // neither rewritten nor counted in the total.
            total += await query
                .Where(a => a.ParentId.HasValue && currentLevelParents.Contains(a.ParentId.Value) &&
                            (a.RootId != rootId || a.Depth != currentLevel))
                .ExecuteUpdateAsync(
                    setters => setters.SetProperty(a => a.RootId, rootId).SetProperty(a => a.Depth, currentLevel),
                    cancellationToken);

            RefreshTracked(db, currentLevelParents, rootId, currentLevel);

            // Only children that have children of their own become the next parents, so a
            // generation made up only of leaves ends the loop without an extra empty update.
            levelParents = await query
                .Where(a => a.ParentId.HasValue && currentLevelParents.Contains(a.ParentId.Value) &&
                            query.Any(c => c.ParentId == a.Id))
                .Select(a => a.Id)
                .ToListAsync(cancellationToken);

            level++;
        }
        }

        return total;
    }

    /// <summary>
    ///     <c>ExecuteUpdateAsync</c> bypasses the change tracker, so already-loaded descendants
    ///     in the same context would keep their pre-update values. Refresh those entities (they
    ///     are clean reads: we never saved a modified account on the same context) to keep the
    ///     single-transaction, single-context restamp consistent.
    /// </summary>
    private static void RefreshTracked(GeneralLedgerDbContext db, List<Guid> parents,
        Guid rootId, int depth)
    {
        var set = parents.ToHashSet();
        foreach (var entry in db.ChangeTracker.Entries<AccountEntity>())
        {
            // Uses the parent as it was originally loaded rather than any pending change to it.
            var originalParent = entry.Property(a => a.ParentId).OriginalValue;
            if (!originalParent.HasValue || !set.Contains(originalParent.Value))
            {
                continue;
            }

            var rootProperty = entry.Property(a => a.RootId);
            rootProperty.CurrentValue = rootId;
            // Setting the original value too keeps the property unmodified, so a later save does
            // not write it again.
            rootProperty.OriginalValue = rootId;
            var depthProperty = entry.Property(a => a.Depth);
            depthProperty.CurrentValue = depth;
            depthProperty.OriginalValue = depth;
        }
    }
}
