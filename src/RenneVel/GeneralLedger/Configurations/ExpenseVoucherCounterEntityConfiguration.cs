/*
 * Maps the voucher counters to the prefixed table that the generator's UPSERT names, with the
 * unique index on (TenantId, BranchId, FiscalYear, Series) that its ON CONFLICT clause needs.
 */
using RenneVel.GeneralLedger.Expense;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Volo.Abp.EntityFrameworkCore.Modeling;

namespace RenneVel.GeneralLedger.Configurations;

internal class ExpenseVoucherCounterEntityConfiguration : IEntityTypeConfiguration<ExpenseVoucherCounterEntity>
{
    public void Configure(EntityTypeBuilder<ExpenseVoucherCounterEntity> builder)
    {
        builder.ToTable(GeneralLedgeDbProperties.DbTablePrefix + "ExpenseVoucherCounters", GeneralLedgeDbProperties.DbSchema);
        builder.HasKey(x => x.Id);
        builder.HasIndex(x => new { x.TenantId, x.BranchId, x.FiscalYear, x.Series }).IsUnique();
        builder.ConfigureByConvention();
    }
}
