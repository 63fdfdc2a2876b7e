/*
 * Stand-in for ABP's EF Core event outbox and inbox: the records, the context contracts and their
 * table mappings.
 */
using System;
using Microsoft.EntityFrameworkCore;

namespace Volo.Abp.EntityFrameworkCore.DistributedEvents;

/// <summary>
/// Unlike ABP's OutgoingEventRecord, which is an aggregate root with extra properties, this record
/// here is a plain class with only these columns.
/// </summary>
public class OutgoingEventRecord
{
    public Guid Id { get; set; }

    public string EventName { get; set; } = null!;

    public byte[] EventData { get; set; } = null!;

    public DateTime CreationTime { get; set; }
}

public class IncomingEventRecord
{
    public Guid Id { get; set; }

    public string? MessageId { get; set; }

    public string EventName { get; set; } = null!;

    public byte[] EventData { get; set; } = null!;

    public DateTime CreationTime { get; set; }
}

public interface IHasEventOutbox : IEfCoreDbContext
{
    DbSet<OutgoingEventRecord> OutgoingEvents { get; set; }
}

public interface IHasEventInbox : IEfCoreDbContext
{
    DbSet<IncomingEventRecord> IncomingEvents { get; set; }
}

public static class EventOutboxInboxModelBuilderExtensions
{
    public static void ConfigureEventOutbox(this ModelBuilder builder)
    {
        builder.Entity<OutgoingEventRecord>(b =>
        {
            b.ToTable("AbpEventOutbox");
            b.Property(x => x.EventName).HasMaxLength(256);
            b.HasIndex(x => x.CreationTime);
        });
    }

    public static void ConfigureEventInbox(this ModelBuilder builder)
    {
        builder.Entity<IncomingEventRecord>(b =>
        {
            b.ToTable("AbpEventInbox");
            b.Property(x => x.EventName).HasMaxLength(256);
            b.HasIndex(x => x.MessageId);
        });
    }
}
