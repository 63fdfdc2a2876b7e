/*
 * Stand-in for ABP's ConfigureByConvention: maps the ABP base-class columns that these entities
 * have, which is the soft-delete flag, defaulting to false.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Volo.Abp.Data;

namespace Volo.Abp.EntityFrameworkCore.Modeling;

public static class AbpEntityTypeBuilderExtensions
{
    public static void ConfigureByConvention(this EntityTypeBuilder builder)
    {
        if (typeof(ISoftDelete).IsAssignableFrom(builder.Metadata.ClrType))
        {
            builder.Property(nameof(ISoftDelete.IsDeleted)).IsRequired().HasDefaultValue(false);
        }
    }
}
