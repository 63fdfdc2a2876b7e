/*
 * Stand-in for the entity base classes of ABP's Volo.Abp.Ddd.Domain package: an entity with a key,
 * the aggregate-root marker, and the audited roots, the full one being soft-deletable.
 */
using Volo.Abp.Data;

namespace Volo.Abp.Domain.Entities
{
    public abstract class Entity<TKey>
    {
        public virtual TKey Id { get; set; } = default!;
    }

    public interface IAggregateRoot;
}

namespace Volo.Abp.Domain.Entities.Auditing
{
    public abstract class AuditedAggregateRoot<TKey> : Entity<TKey>, IAggregateRoot;

    public abstract class FullAuditedAggregateRoot<TKey> : AuditedAggregateRoot<TKey>, ISoftDelete
    {
        public virtual bool IsDeleted { get; set; }
    }
}
