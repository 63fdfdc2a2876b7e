/*
 * The general ledger's domain module, on which its EF Core layer depends.
 */
using Volo.Abp.Modularity;

namespace RenneVel.GeneralLedger;

public class GeneralLedgerDomainModule : AbpModule
{
}
