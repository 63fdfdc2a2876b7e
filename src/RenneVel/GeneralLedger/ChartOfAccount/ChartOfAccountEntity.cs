/*
 * A ChartOfAccount of the general ledger, with no columns beyond its audited, soft-deletable base.
 */
using System;
using Volo.Abp.Domain.Entities.Auditing;

namespace RenneVel.GeneralLedger.ChartOfAccount;

public class ChartOfAccountEntity : FullAuditedAggregateRoot<Guid>
{
}
