/*
 * Stand-in for ABP's AddAbpDbContext: registers the context with the connection string its
 * ConnectionStringName attribute names, else Default, lets AbpDbContextOptions configure the
 * provider, and registers default repositories for the context's sets.
 */
using System;
using System.Linq;
using System.Reflection;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Options;
using Volo.Abp.Data;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace Microsoft.Extensions.DependencyInjection;

public static class AbpEfCoreServiceCollectionExtensions
{
    public static IServiceCollection AddAbpDbContext<TDbContext>(
        this IServiceCollection services,
        Action<AbpDbContextRegistrationOptions>? optionsBuilder = null)
        where TDbContext : DbContext
    {
        services.AddDbContext<TDbContext>((serviceProvider, dbContextOptions) =>
        {
            var configuration = serviceProvider.GetRequiredService<IConfiguration>();
            var name = typeof(TDbContext).GetCustomAttribute<ConnectionStringNameAttribute>()?.Name ?? "Default";
            // Reads configuration directly. ABP goes through its connection string resolver, which
            // can also give a tenant its own connection string.
            var connectionString = configuration.GetConnectionString(name) ?? configuration.GetConnectionString("Default")
                ?? throw new InvalidOperationException($"No connection string named {name} or Default is configured.");
            var configurer = serviceProvider.GetRequiredService<IOptions<AbpDbContextOptions>>().Value.Configurer
                ?? throw new InvalidOperationException("No database provider is configured in AbpDbContextOptions.");
            configurer(new AbpDbContextConfigurationContext(connectionString, dbContextOptions));
        });

        var options = new AbpDbContextRegistrationOptions(services);
        optionsBuilder?.Invoke(options);
        if (!options.AddsDefaultRepositories)
        {
            return services;
        }

        foreach (var entityType in typeof(TDbContext).GetProperties()
                     .Where(p => p.PropertyType.IsGenericType && p.PropertyType.GetGenericTypeDefinition() == typeof(DbSet<>))
                     .Select(p => p.PropertyType.GenericTypeArguments[0])
                     .Where(t => options.IncludeAllEntities || typeof(IAggregateRoot).IsAssignableFrom(t)))
        {
            var keyType = KeyTypeOf(entityType);
            if (keyType != null)
            {
                // Registers only the two-argument IRepository here. ABP also registers the
                // read-only, basic and key-less repository interfaces for each entity.
                services.AddTransient(
                    typeof(IRepository<,>).MakeGenericType(entityType, keyType),
                    typeof(EfCoreRepository<,,>).MakeGenericType(typeof(TDbContext), entityType, keyType));
            }
        }

        return services;
    }

    private static Type? KeyTypeOf(Type? type)
    {
        for (; type != null; type = type.BaseType)
        {
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Entity<>))
            {
                return type.GenericTypeArguments[0];
            }
        }

        return null;
    }
}
