/*
 * Registers the module's EF Core layer with ABP. It depends on the shared EF Core module, the
 * domain module and ABP's EF Core module, and it turns on Npgsql's legacy timestamp mode. It also
 * registers the GeneralLedger context with repositories for all entities and adds the account
 * subtree restamper as a transient service.
 */
using System;
using RenneVel.GeneralLedger.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Data;
using Volo.Abp.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore.DistributedEvents;
using Volo.Abp.Modularity;
using Melteria.Shared.EntityFrameworkCore;
using RenneVel.GeneralLedger.Account;
using RenneVel.GeneralLedger.OpeningBalance;

namespace RenneVel.GeneralLedger.EntityFrameworkCore;

[DependsOn(
    typeof(sharedEntityFrameworkCoreModule),
    typeof(GeneralLedgerDomainModule),
    typeof(AbpEntityFrameworkCoreModule)
    )]
public class GeneralLedgerEntityFrameworkCoreModule : AbpModule
{
    public override void PreConfigureServices(ServiceConfigurationContext context)
    {
        base.PreConfigureServices(context);
        // Set in PreConfigureServices so the switch is on before any Npgsql type mapping is built;
        // in legacy mode DateTime values are written to timestamp columns without the strict
        // UTC-kind checks.
        AppContext.SetSwitch("Npgsql.EnableLegacyTimestampBehavior", true);
    }

    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        context.Services.AddAbpDbContext<GeneralLedgerDbContext>(options =>
        {
            /* Remove "includeAllEntities: true" to create
             * default repositories only for aggregate roots */

            options.AddDefaultRepositories(true);

            // Repository reads that include details, such as WithDetails, also load each opening
            // balance batch's Lines.
            options.Entity<OpeningBalanceBatchEntity>(x => x.DefaultWithDetailsFunc = q => q.Include(b => b.Lines));
        });
        context.Services.AddTransient<IAccountSubtreeRestamper, EfCoreAccountSubtreeRestamper>();
    }
}
