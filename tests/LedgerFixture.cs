/*
 * Starts the general ledger's EF Core module once for all tests, against the PostgreSQL database
 * that ConnectionStrings__Default names, and creates its schema afresh.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using RenneVel.GeneralLedger.EntityFrameworkCore;
using Volo.Abp;
using Xunit;

namespace RenneVel.GeneralLedger.Tests;

public sealed class LedgerFixture : IAsyncLifetime
{
    public IAbpApplicationWithInternalServiceProvider Application { get; private set; } = null!;

    public async Task InitializeAsync()
    {
        Application = await AbpApplicationFactory.CreateAsync<GeneralLedgerEntityFrameworkCoreModule>();
        await Application.InitializeAsync();
        using var scope = CreateScope();
        var db = scope.ServiceProvider.GetRequiredService<GeneralLedgerDbContext>();
        await db.Database.EnsureDeletedAsync();
        await db.Database.EnsureCreatedAsync();
    }

    public IServiceScope CreateScope() => Application.ServiceProvider.CreateScope();

    /// <summary>Saves the rows on a context of their own, as one unit of work.</summary>
    public async Task AddAsync(params object[] rows)
    {
        using var scope = CreateScope();
        var db = scope.ServiceProvider.GetRequiredService<GeneralLedgerDbContext>();
        db.AddRange(rows);
        await db.SaveChangesAsync();
    }

    public async Task DisposeAsync()
    {
        await Application.ShutdownAsync();
        Application.Dispose();
    }
}

[CollectionDefinition(nameof(LedgerCollection))]
public class LedgerCollection : ICollectionFixture<LedgerFixture>;
