/*
 * A Currency of the general ledger, with no columns beyond its audited, soft-deletable base.
 */
using System;
using Volo.Abp.Domain.Entities.Auditing;

namespace RenneVel.GeneralLedger.Currency;

public class CurrencyEntity : FullAuditedAggregateRoot<Guid>
{
}
