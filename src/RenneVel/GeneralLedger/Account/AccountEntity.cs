/*
 * An account in the chart's tree: its parent, the root of its subtree and its depth there, and the
 * currency value object that accounts own.
 */
using System;
using Volo.Abp.Domain.Entities.Auditing;

namespace RenneVel.GeneralLedger.Account;

public class AccountEntity : FullAuditedAggregateRoot<Guid>
{
    public Guid? ParentId { get; set; }

    public Guid RootId { get; set; }

    public int Depth { get; set; }
}

public class AccountCurrencyValueObject
{
}
