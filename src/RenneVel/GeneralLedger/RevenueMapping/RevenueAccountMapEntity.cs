/*
 * Maps a tenant's modality group to the revenue it is booked under.
 */
using System;
using Volo.Abp.Domain.Entities.Auditing;

namespace RenneVel.GeneralLedger.RevenueMapping;

public class RevenueAccountMapEntity : FullAuditedAggregateRoot<Guid>
{
    public Guid? TenantId { get; set; }

    public Guid ModalityGroupId { get; set; }

    public string? ModalityGroupName { get; set; }
}
