/*
 * Maps receipt accounts to a prefixed table in the configured schema, requiring a display name of
 * up to 200 characters, an account id and an active flag.
 */
using RenneVel.GeneralLedger.ReceiptAccount;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Volo.Abp.EntityFrameworkCore.Modeling;

namespace RenneVel.GeneralLedger.Configurations;

internal class ReceiptAccountEntityConfiguration : IEntityTypeConfiguration<ReceiptAccountEntity>
{
    public void Configure(EntityTypeBuilder<ReceiptAccountEntity> builder)
    {
        builder.ToTable(GeneralLedgeDbProperties.DbTablePrefix + "ReceiptAccounts", GeneralLedgeDbProperties.DbSchema);
        builder.HasKey(x => x.Id);
        builder.Property(x => x.DisplayName).IsRequired().HasMaxLength(200);
        builder.Property(x => x.AccountId).IsRequired();
        builder.Property(x => x.IsActive).IsRequired();
        // Uniqueness covers only rows that are not soft-deleted, so a tenant can reuse the name of
        // a deleted receipt account.
        builder.HasIndex(x => new { x.TenantId, x.DisplayName }, "IX_GeneralLedgerReceiptAccounts_TenantId_DisplayName_Unique").IsUnique().HasFilter("\"IsDeleted\" = false");
        builder.ConfigureByConvention();
    }
}
