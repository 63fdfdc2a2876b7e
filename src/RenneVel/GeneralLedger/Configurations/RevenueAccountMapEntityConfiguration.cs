/*
 * Maps revenue account maps to a prefixed table in the configured schema, caps the modality group
 * name at 256 characters and leaves the other columns to ABP conventions.
 */
using RenneVel.GeneralLedger.RevenueMapping;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Volo.Abp.EntityFrameworkCore.Modeling;

namespace RenneVel.GeneralLedger.Configurations;

internal class RevenueAccountMapEntityConfiguration : IEntityTypeConfiguration<RevenueAccountMapEntity>
{
    public void Configure(EntityTypeBuilder<RevenueAccountMapEntity> builder)
    {
        builder.ToTable(GeneralLedgeDbProperties.DbTablePrefix + "RevenueAccountMaps", GeneralLedgeDbProperties.DbSchema);
        builder.HasKey(x => x.Id);
        builder.Property(x => x.ModalityGroupName).HasMaxLength(256);
        // Each tenant can have at most one live map per modality group, and soft-deleted rows are
        // ignored by this rule.
        builder.HasIndex(x => new { x.TenantId, x.ModalityGroupId }).IsUnique().HasFilter("\"IsDeleted\" = false");
        builder.ConfigureByConvention();
    }
}
