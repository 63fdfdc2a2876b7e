/*
 * The four services, resolved from the module and run in the scope's context the way a host calls
 * them.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using RenneVel.GeneralLedger.Account;
using RenneVel.GeneralLedger.EntityFrameworkCore;
using RenneVel.GeneralLedger.Expense;
using RenneVel.GeneralLedger.Journal;
using Xunit;

namespace RenneVel.GeneralLedger.Tests;

/// <summary>
/// Tests in this collection share the one LedgerFixture, and xUnit runs them one after another
/// rather than in parallel. Each test opens its own DI scope, so its services use that scope's
/// GeneralLedgerDbContext.
/// </summary>
[Collection(nameof(LedgerCollection))]
public class ServiceTests(LedgerFixture fixture)
{
    [Fact]
    public async Task Voucher_numbers_count_up_per_key_inside_a_transaction()
    {
        using var scope = fixture.CreateScope();
        var db = scope.ServiceProvider.GetRequiredService<GeneralLedgerDbContext>();
        var vouchers = scope.ServiceProvider.GetRequiredService<IExpenseVoucherNumberGenerator>();
        var branchId = Guid.NewGuid();

        // With no transaction open on the scope's context, the generator is expected to throw
        // rather than hand out a number.
        await Assert.ThrowsAsync<InvalidOperationException>(() => vouchers.NextValueAsync(null, branchId, 2026, default));

        // The transaction is disposed without a commit, so EF Core rolls back the counter rows
        // this block creates.
        await using (await db.Database.BeginTransactionAsync())
        {
            // Counters are kept per tenant, branch and fiscal year. For 2026 the calls return 1
            // and then 2. Year 2027 and a new tenant each start again at 1.
            Assert.Equal(1, await vouchers.NextValueAsync(null, branchId, 2026, default));
            Assert.Equal(2, await vouchers.NextValueAsync(null, branchId, 2026, default));
            Assert.Equal(1, await vouchers.NextValueAsync(null, branchId, 2027, default));
            var tenantId = Guid.NewGuid();
            Assert.Equal(1, await vouchers.NextValueAsync(tenantId, branchId, 2026, default));

            var counters = await db.ExpenseVoucherCounters.Where(c => c.BranchId == branchId).ToListAsync();
            // A null tenant is stored as Guid.Empty. After the two 2026 calls, that counter's
            // LastValue is 2.
            Assert.Equal(2, counters.Single(c => c.TenantId == Guid.Empty && c.FiscalYear == 2026).LastValue);
            Assert.Single(counters, c => c.TenantId == tenantId);
        }
    }

    [Fact]
    public async Task Posting_lock_holds_a_second_transaction_until_the_first_ends()
    {
        // A fresh key per run keeps this test from contending with any other lock.
        var key = "account:" + Guid.NewGuid();
        using var first = fixture.CreateScope();
        using var second = fixture.CreateScope();
        var firstDb = first.ServiceProvider.GetRequiredService<GeneralLedgerDbContext>();
        var secondDb = second.ServiceProvider.GetRequiredService<GeneralLedgerDbContext>();
        var secondLock = second.ServiceProvider.GetRequiredService<IAccountPostingLock>();

        // Like the voucher generator, the lock must be taken inside an open transaction.
        await Assert.ThrowsAsync<InvalidOperationException>(() => secondLock.AcquireAsync(key));

        await using var firstTransaction = await firstDb.Database.BeginTransactionAsync();
        await first.ServiceProvider.GetRequiredService<IAccountPostingLock>().AcquireAsync(key);
        await using var secondTransaction = await secondDb.Database.BeginTransactionAsync();
        // This call is not awaited yet, so the test can check that it is still blocked.
        var waiting = secondLock.AcquireAsync(key);

        // After 500 ms the second acquire should still be pending, because the first transaction
        // holds the lock.
        await Task.Delay(500);
        Assert.False(waiting.IsCompleted);
        // Committing ends the first transaction and releases the lock. WaitAsync then throws
        // TimeoutException if the second acquire does not finish within 10 seconds.
        await firstTransaction.CommitAsync();
        await waiting.WaitAsync(TimeSpan.FromSeconds(10));
    }

    [Fact]
    public async Task Restamp_reaches_every_level_and_deleted_rows_and_counts_only_changes()
    {
        // The tree is root, then child and current, then deleted under child, then leaf under
        // deleted. Child, deleted and leaf carry a stale RootId and wrong depths, while current is
        // already correct.
        var root = new AccountEntity { Id = Guid.NewGuid() };
        root.RootId = root.Id;
        var stale = Guid.NewGuid();
        var child = new AccountEntity { Id = Guid.NewGuid(), ParentId = root.Id, RootId = stale, Depth = 4 };
        var current = new AccountEntity { Id = Guid.NewGuid(), ParentId = root.Id, RootId = root.Id, Depth = 1 };
        var deleted = new AccountEntity { Id = Guid.NewGuid(), ParentId = child.Id, RootId = stale, Depth = 5, IsDeleted = true };
        var leaf = new AccountEntity { Id = Guid.NewGuid(), ParentId = deleted.Id, RootId = stale, Depth = 6 };

        using var scope = fixture.CreateScope();
        var db = scope.ServiceProvider.GetRequiredService<GeneralLedgerDbContext>();
        db.Accounts.AddRange(root, child, current, deleted, leaf);
        await db.SaveChangesAsync();
        var restamper = scope.ServiceProvider.GetRequiredService<IAccountSubtreeRestamper>();

        // Depth counts down from the root: child becomes 1, deleted 2, leaf 3. Current is already
        // (root, 1), so only 3 rows change. The deleted row is still walked through to reach leaf.
        Assert.Equal(3, await restamper.RestampDescendantsAsync(root.Id, root.Id, 0));
        Assert.Equal((root.Id, 1), (child.RootId, child.Depth));
        // A second run finds nothing to change and returns 0.
        Assert.Equal(0, await restamper.RestampDescendantsAsync(root.Id, root.Id, 0));

        // IgnoreQueryFilters includes the soft-deleted row, and AsNoTracking reads the stored
        // values rather than tracked ones.
        var stored = await db.Accounts.AsNoTracking().IgnoreQueryFilters()
            .Where(a => a.RootId == root.Id).ToDictionaryAsync(a => a.Id, a => a.Depth);
        Assert.Equal(2, stored[deleted.Id]);
        Assert.Equal(3, stored[leaf.Id]);
        // The default query filter hides rows marked IsDeleted.
        Assert.DoesNotContain(deleted.Id, await db.Accounts.Select(a => a.Id).ToListAsync());
    }

    [Fact]
    public async Task Branch_assigner_fills_only_missing_branches()
    {
        var open = new JournalEntity { Id = Guid.NewGuid() };
        var assigned = new JournalEntity { Id = Guid.NewGuid(), BranchId = Guid.NewGuid() };
        await fixture.AddAsync(open, assigned);
        using var scope = fixture.CreateScope();
        var db = scope.ServiceProvider.GetRequiredService<GeneralLedgerDbContext>();
        var assigner = scope.ServiceProvider.GetRequiredService<IJournalBranchAssigner>();
        var branchId = Guid.NewGuid();

        // An empty branch id and an empty id list both update nothing.
        Assert.Equal(0, await assigner.AssignMissingBranchAsync(Guid.Empty, [open.Id]));
        Assert.Equal(0, await assigner.AssignMissingBranchAsync(branchId, []));
        // The duplicate id counts once, and the journal that already has a branch keeps it, so the
        // result is 1.
        Assert.Equal(1, await assigner.AssignMissingBranchAsync(branchId, [open.Id, open.Id, assigned.Id]));

        var branches = await db.Journals.AsNoTracking()
            .Where(j => j.Id == open.Id || j.Id == assigned.Id).ToDictionaryAsync(j => j.Id, j => j.BranchId);
        Assert.Equal(branchId, branches[open.Id]);
        Assert.Equal(assigned.BranchId, branches[assigned.Id]);
    }
}
