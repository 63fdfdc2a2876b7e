/*
 * Hands out the next voucher number of a tenant, branch, fiscal year and series.
 */
using System;
using System.Threading.Tasks;

namespace RenneVel.GeneralLedger.Expense;

public interface IExpenseVoucherNumberGenerator
{
    Task<long> NextValueAsync(Guid? tenantId, Guid branchId, int fiscalYear, ExpenseVoucherSeriesEnum series);
}
