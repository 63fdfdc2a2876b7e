/*
 * Hands out voucher numbers per tenant, branch, fiscal year and series from a counter table, using
 * one PostgreSQL INSERT ... ON CONFLICT DO UPDATE ... RETURNING statement. The instance method
 * takes the DbContext from the counter repository and a new GUID from the GUID generator, then
 * calls the static overload, which other code holding a DatabaseFacade can also call directly. The
 * static method refuses to run without a current transaction, so the counter increment commits or
 * rolls back with the caller's work.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Guids;

namespace RenneVel.GeneralLedger.Expense;

/// <summary>
/// Issues the next gap-free voucher number via an atomic UPSERT SQL statement on the
/// <c>GeneralLedgerExpenseVoucherCounters</c> table. Atomicity means the database
/// serializes concurrent calls without any application-side locking; the transaction
/// returning the number commits or rolls back together with the expense row that
/// consumed it.
/// </summary>
public class ExpenseVoucherNumberGenerator(
    IRepository<ExpenseVoucherCounterEntity, Guid> counterRepository,
    IGuidGenerator guidGenerator)
    : IExpenseVoucherNumberGenerator, ITransientDependency
{
    /// <summary>
    /// Atomic UPSERT. A fresh <c>{0}</c> GUID becomes the new row's
    /// <c>Id</c> on insert; on conflict it is discarded. The returned
    /// <c>LastValue</c> is the number assigned to the caller.
    /// </summary>
    public const string Sql = @"INSERT INTO ""GeneralLedgerExpenseVoucherCounters"" (""Id"", ""TenantId"", ""BranchId"", ""FiscalYear"", ""Series"", ""LastValue"")
          VALUES ({0}::uuid, {1}::uuid, {2}::uuid, {3}::int, {4}::smallint, 1)
          ON CONFLICT (""TenantId"", ""BranchId"", ""FiscalYear"", ""Series"")
          DO UPDATE SET ""LastValue"" = ""GeneralLedgerExpenseVoucherCounters"".""LastValue"" + 1
          RETURNING ""LastValue"" AS ""Value"";";

    public async Task<long> NextValueAsync(
        Guid? tenantId,
        Guid branchId,
        int fiscalYear,
        ExpenseVoucherSeriesEnum series)
    {
        var dbContext = await counterRepository.GetDbContextAsync();
        var id = guidGenerator.Create();
        return await NextValueAsync(dbContext.Database, id, tenantId, branchId, fiscalYear, series);
    }

    /// <summary>
    /// Shared UPSERT entry point. Runs the atomic statement on
    /// <paramref name="database"/> — the caller's write <see cref="DatabaseFacade"/>
    /// — so the returned number commits with the caller's transaction.
    /// </summary>
    public static async Task<long> NextValueAsync(
        DatabaseFacade database,
        Guid id,
        Guid? tenantId,
        Guid branchId,
        int fiscalYear,
        ExpenseVoucherSeriesEnum series)
    {
        // Fail loud instead of silently INSERTing a number outside of a transaction.
        if (database.CurrentTransaction is null)
        {
            // Without a transaction the increment would commit on its own, and a later failure of
            // the expense save would leave a skipped number.
            throw new InvalidOperationException(
                "Expense voucher numbering requires a transactional unit of work.");
        }

        // SqlQueryRaw turns the {0} to {4} placeholders into parameters. The series is cast to
        // short to match the ::smallint cast, and a null tenant is sent as Guid.Empty, so every
        // host-level call uses one key tuple. EF reads the scalar from the column aliased Value.
        var result = await database.SqlQueryRaw<long>(
            Sql, id, tenantId ?? Guid.Empty, branchId, fiscalYear, (short)series)
            .ToListAsync();
        // RETURNING yields exactly one row on insert or update. The first call for a key inserts
        // LastValue 1 and returns 1; the next call conflicts, sets LastValue to 2 and returns 2.
        return result.First();
    }
}
