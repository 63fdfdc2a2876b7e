/*
 * The module's start: its services, repositories and schema, and the context's sets as the
 * interface declares them.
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
using RenneVel.GeneralLedger.ReceiptAccount;
using Volo.Abp.Domain.Repositories;
using Xunit;

namespace RenneVel.GeneralLedger.Tests;

/// <summary>
/// Runs in the same collection as ModelRuleTests, on the one shared application and schema.
/// </summary>
[Collection(nameof(LedgerCollection))]
public class ModuleTests(LedgerFixture fixture)
{
    [Fact]
    public async Task Module_starts_with_its_services_repositories_and_prefixed_schema()
    {
        using var scope = fixture.CreateScope();
        var services = scope.ServiceProvider;
        // IsType checks the exact class, so a subclass or decorator registered in its place fails
        // the test.
        Assert.IsType<ExpenseVoucherNumberGenerator>(services.GetRequiredService<IExpenseVoucherNumberGenerator>());
        Assert.IsType<EfCoreAccountPostingLock>(services.GetRequiredService<IAccountPostingLock>());
        Assert.IsType<EfCoreAccountSubtreeRestamper>(services.GetRequiredService<IAccountSubtreeRestamper>());
        Assert.IsType<EfCoreJournalBranchAssigner>(services.GetRequiredService<IJournalBranchAssigner>());
        // Resolving the service is the check, since GetRequiredService throws when nothing is
        // registered. The counter is an Entity<Guid> and not an aggregate root, so its repository
        // exists only if the context registers repositories for all entities.
        services.GetRequiredService<IRepository<ReceiptAccountEntity, Guid>>();
        services.GetRequiredService<IRepository<ExpenseVoucherCounterEntity, Guid>>();

        var db = services.GetRequiredService<GeneralLedgerDbContext>();
        // Reads table names from the public schema, where tables go while DbSchema is null.
        // SqlQueryRaw<string> needs the scalar column aliased as "Value".
        var tables = await db.Database
            .SqlQueryRaw<string>("SELECT table_name AS \"Value\" FROM information_schema.tables WHERE table_schema = 'public'")
            .ToListAsync();
        // Each name is the prefix plus the table name, for example "GeneralLedger" +
        // "ReceiptAccounts". The event tables take no prefix, as their mappings name them.
        Assert.Contains("GeneralLedgerReceiptAccounts", tables);
        Assert.Contains("GeneralLedgerRevenueAccountMaps", tables);
        Assert.Contains("GeneralLedgerExpenseVoucherCounters", tables);
        Assert.Contains("GeneralLedgerAccountTypeEnum", tables);
        Assert.Contains("AbpEventOutbox", tables);
        Assert.Contains("AbpEventInbox", tables);
    }

    [Fact]
    public async Task Each_set_of_the_interface_queries_its_table()
    {
        using var scope = fixture.CreateScope();
        // Typed as the interface, so the loop below reads exactly the sets it declares.
        IGeneralLedgerDbContext db = scope.ServiceProvider.GetRequiredService<GeneralLedgerDbContext>();
        var journal = new JournalEntity { Id = Guid.NewGuid() };
        await fixture.AddAsync(journal);

        // The journal was saved on the fixture's own context, so it can only be found here through
        // the database.
        Assert.True(await db.Journals.AnyAsync(j => j.Id == journal.Id));
        foreach (var property in typeof(IGeneralLedgerDbContext).GetProperties())
        {
            // Covariance lets a set of any reference entity cast to IQueryable<object>. A property
            // that returned null reaches NotNull.
            var set = (IQueryable<object>?)property.GetValue(db);
            Assert.NotNull(set);
            // Each CountAsync sends a query to that set's table, so a set whose table or columns
            // don't match the schema throws here.
            await set.CountAsync();
        }
    }
}
