/*
 * An account that receipts are booked to, named per tenant.
 */
using System;
using Volo.Abp.Domain.Entities.Auditing;

namespace RenneVel.GeneralLedger.ReceiptAccount;

public class ReceiptAccountEntity : FullAuditedAggregateRoot<Guid>
{
    public Guid? TenantId { get; set; }

    public string DisplayName { get; set; } = null!;

    public Guid AccountId { get; set; }

    public bool IsActive { get; set; }
}
