/*
 * Maps the account default-type lookup entity to a table named from the module's table prefix plus
 * AccountDefaultTypeEnum, in the module schema, with Id as key and a required Name.
 * ConfigureByConvention then maps the remaining inherited ABP base-class properties.
 */
using RenneVel.GeneralLedger.AccountType;
using RenneVel.GeneralLedger.EnumEntity;

using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

using Volo.Abp.Domain.Entities;
using Volo.Abp.EntityFrameworkCore.Modeling;

using RenneVel.GeneralLedger;

namespace gardenor.lims.pathology.Configurations.Enums;

/// <summary>
/// Defines the EntityFramework Core mapping/configuration for the <see cref="AccountDefaultTypeEnumEntity"/> entity.
/// </summary>
internal class AccountDefaultTypeEnumEntityConfiguration
    : IEntityTypeConfiguration<AccountDefaultTypeEnumEntity>
{
    public void Configure(EntityTypeBuilder<AccountDefaultTypeEnumEntity> builder)
    {
        builder.ToTable(GeneralLedgeDbProperties.DbTablePrefix + "AccountDefaultTypeEnum", GeneralLedgeDbProperties.DbSchema);

        builder.HasKey(c => c.Id);

        // IsRequired makes Name a NOT NULL column, so saving a row without a name fails in the
        // database.
        builder.Property(c => c.Name).IsRequired();

        //Remaining fields of AuditedAggregateRoot.

        builder.ConfigureByConvention();
    }
}
