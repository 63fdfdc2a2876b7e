/*
 * A PaymentInstrument of the general ledger, with no columns beyond its audited, soft-deletable base.
 */
using System;
using Volo.Abp.Domain.Entities.Auditing;

namespace RenneVel.GeneralLedger.PaymentInstrument;

public class PaymentInstrumentEntity : FullAuditedAggregateRoot<Guid>
{
}
