/*
 * A journal, which may not have been given a branch yet.
 */
using System;
using Volo.Abp.Domain.Entities.Auditing;

namespace RenneVel.GeneralLedger.Journal;

public class JournalEntity : FullAuditedAggregateRoot<Guid>
{
    public Guid? BranchId { get; set; }
}
