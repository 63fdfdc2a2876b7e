/*
 * A ledger, with no columns beyond its audited, soft-deletable base, and the account and journal
 * value objects that ledgers own.
 */
using System;
using Volo.Abp.Domain.Entities.Auditing;

namespace RenneVel.GeneralLedger.Ledger;

public class LedgerEntity : FullAuditedAggregateRoot<Guid>
{
}

public class LedgerAccountValueObject
{
}

public class LedgerJournalValueObject
{
}
