/*
 * The last voucher number handed out per tenant, branch, fiscal year and series. The generator's
 * UPSERT writes every column, so the row has no others. A host-level counter has Guid.Empty as
 * its tenant.
 */
using System;
using Volo.Abp.Domain.Entities;

namespace RenneVel.GeneralLedger.Expense;

public class ExpenseVoucherCounterEntity : Entity<Guid>
{
    public Guid TenantId { get; set; }

    public Guid BranchId { get; set; }

    public int FiscalYear { get; set; }

    public ExpenseVoucherSeriesEnum Series { get; set; }

    public long LastValue { get; set; }
}

/// <summary>A voucher series, stored as smallint.</summary>
public enum ExpenseVoucherSeriesEnum : short
{
}
