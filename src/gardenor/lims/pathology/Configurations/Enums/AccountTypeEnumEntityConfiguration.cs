/*
 * Maps the account-type lookup entity in the same way: a table named from the module prefix plus
 * AccountTypeEnum in the module schema, Id as primary key, a required Name column, and ABP's
 * conventional mapping for the inherited base-class properties.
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
/// Defines the EntityFramework Core mapping/configuration for the <see cref="AccountTypeEnumEntity"/> entity.
/// </summary>
internal class AccountTypeEnumEntityConfiguration
    : IEntityTypeConfiguration<AccountTypeEnumEntity>
{
    public void Configure(EntityTypeBuilder<AccountTypeEnumEntity> builder)
    {
        builder.ToTable(GeneralLedgeDbProperties.DbTablePrefix + "AccountTypeEnum", GeneralLedgeDbProperties.DbSchema);

        builder.HasKey(c => c.Id);

        builder.Property(c => c.Name).IsRequired();

        //Remaining fields of AuditedAggregateRoot.

        builder.ConfigureByConvention();
    }
}
