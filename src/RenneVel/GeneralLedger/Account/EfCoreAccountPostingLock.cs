/*
 * Serializes account postings by taking a PostgreSQL advisory lock on a hash of the caller's key,
 * which is held until the current unit of work's transaction commits or rolls back.
 */
using System;
using System.Threading.Tasks;
using RenneVel.GeneralLedger.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.DependencyInjection;
using Volo.Abp.EntityFrameworkCore;

namespace RenneVel.GeneralLedger.Account;

/// <summary>
///     PostgreSQL transaction-scoped advisory lock. <c>hashtextextended</c> is deterministic
///     within the database, so concurrent processes interlock on the same key mapping.
/// </summary>
public class EfCoreAccountPostingLock(IDbContextProvider<GeneralLedgerDbContext> dbContextProvider)
    : IAccountPostingLock, ITransientDependency
{
    public async Task AcquireAsync(string key)
    {
        var db = await dbContextProvider.GetDbContextAsync();

        // Without an explicit transaction, the lock would be released as soon as this one
        // statement finished.
        if (db.Database.CurrentTransaction == null)
        {
            throw new InvalidOperationException("An account posting lock requires a transactional unit of work.");
        }

        // The key is passed as a SQL parameter, and the call waits while another transaction holds
        // the same hash.
        await db.Database.ExecuteSqlRawAsync(
            "SELECT pg_advisory_xact_lock(hashtextextended({0}, 0))",
            key
        );
    }
}
