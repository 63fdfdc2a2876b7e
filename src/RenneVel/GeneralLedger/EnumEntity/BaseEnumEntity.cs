/*
 * Base of the lookup tables that store an enum's values as rows, keyed by the value with its name.
 */
using Volo.Abp.Domain.Entities.Auditing;

namespace RenneVel.GeneralLedger.EnumEntity;

public abstract class BaseEnumEntity : AuditedAggregateRoot<int>
{
    public string Name { get; set; } = null!;
}
