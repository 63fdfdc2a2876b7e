/*
 * The rules that the schema created from the model holds: unique names among live rows, required
 * lookup names, and opening-balance batches read with their lines.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using RenneVel.GeneralLedger.AccountType;
using RenneVel.GeneralLedger.EntityFrameworkCore;
using RenneVel.GeneralLedger.OpeningBalance;
using RenneVel.GeneralLedger.ReceiptAccount;
using RenneVel.GeneralLedger.RevenueMapping;
using Volo.Abp.Domain.Repositories;
using Xunit;

namespace RenneVel.GeneralLedger.Tests;

/// <summary>
/// Shares the fixture's one application and schema with the other test classes, so each test makes
/// a fresh tenant or fresh ids to keep its rows apart from theirs.
/// </summary>
[Collection(nameof(LedgerCollection))]
public class ModelRuleTests(LedgerFixture fixture)
{
    [Fact]
    public async Task Receipt_account_names_are_unique_per_tenant_among_live_rows()
    {
        var tenantId = Guid.NewGuid();
        ReceiptAccountEntity Receipt(string name) =>
            new() { Id = Guid.NewGuid(), TenantId = tenantId, DisplayName = name, AccountId = Guid.NewGuid() };
        var first = Receipt("Cash");
        await fixture.AddAsync(first);

        // A second live row with the same tenant and the name "Cash" is expected to fail on save,
        // which needs a unique index over tenant and name.
        await Assert.ThrowsAsync<DbUpdateException>(() => fixture.AddAsync(Receipt("Cash")));
        // A 201-character name is not a duplicate, so the expected failure has to come from a
        // length limit below 201 on DisplayName.
        await Assert.ThrowsAsync<DbUpdateException>(() => fixture.AddAsync(Receipt(new string('x', 201))));
        // null! lets the null past C#, so the failure is expected from a NOT NULL column in the
        // database.
        await Assert.ThrowsAsync<DbUpdateException>(() => fixture.AddAsync(Receipt(null!)));

        using (var scope = fixture.CreateScope())
        {
            // The first row is soft-deleted in one UPDATE statement, without loading it. The same
            // name then saves again below, which proves that uniqueness counts only rows where
            // IsDeleted is false.
            await scope.ServiceProvider.GetRequiredService<GeneralLedgerDbContext>().ReceiptAccounts
                .Where(r => r.Id == first.Id).ExecuteUpdateAsync(s => s.SetProperty(r => r.IsDeleted, true));
        }
        await fixture.AddAsync(Receipt("Cash"));
    }

    [Fact]
    public async Task Revenue_maps_allow_one_live_map_per_modality_group()
    {
        var tenantId = Guid.NewGuid();
        var groupId = Guid.NewGuid();
        RevenueAccountMapEntity Map(bool deleted = false) =>
            new() { Id = Guid.NewGuid(), TenantId = tenantId, ModalityGroupId = groupId, IsDeleted = deleted };
        // One deleted map and one live map for the same group save together. A deleted map
        // therefore doesn't clash, but a second live map must.
        await fixture.AddAsync(Map(deleted: true), Map());

        await Assert.ThrowsAsync<DbUpdateException>(() => fixture.AddAsync(Map()));
    }

    [Fact]
    public async Task Lookup_rows_need_a_name()
    {
        await fixture.AddAsync(new AccountTypeEnumEntity { Name = "Asset" }, new AccountDefaultTypeEnumEntity { Name = "Debit" });

        // As at 900, the expected failure comes from a NOT NULL Name column in each lookup table,
        // not from C#.
        await Assert.ThrowsAsync<DbUpdateException>(() => fixture.AddAsync(new AccountTypeEnumEntity { Name = null! }));
        await Assert.ThrowsAsync<DbUpdateException>(() => fixture.AddAsync(new AccountDefaultTypeEnumEntity { Name = null! }));
    }

    [Fact]
    public async Task Opening_balance_batches_come_with_their_lines_through_the_repository()
    {
        var batch = new OpeningBalanceBatchEntity { Id = Guid.NewGuid() };
        batch.Lines.Add(new OpeningBalanceLineEntity { Id = Guid.NewGuid() });
        batch.Lines.Add(new OpeningBalanceLineEntity { Id = Guid.NewGuid() });
        await fixture.AddAsync(batch);

        using var scope = fixture.CreateScope();
        var batches = scope.ServiceProvider.GetRequiredService<IRepository<OpeningBalanceBatchEntity, Guid>>();
        // This runs on a new scope, so its context has tracked nothing. The two lines come back
        // only if the entity's DefaultWithDetailsFunc includes them in the query.
        var read = await (await batches.WithDetailsAsync()).SingleAsync(b => b.Id == batch.Id);
        Assert.Equal(2, read.Lines.Count);
    }
}
