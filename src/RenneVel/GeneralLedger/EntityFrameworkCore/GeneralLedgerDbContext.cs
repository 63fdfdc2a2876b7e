/*
 * Defines the module's EF Core context, bound to the GeneralLedger connection string, with a set
 * for each ledger table plus ABP's inbox and outbox event records. Model building runs in a fixed
 * order. The three owned value objects are declared first, then ABP's base configuration runs.
 * After that, the owned types are declared again and every IEntityTypeConfiguration in the
 * context's assembly is applied, and the outbox and inbox tables are mapped last. The companion
 * extension class holds the two module steps so they can be called on any ModelBuilder.
 */
using RenneVel.GeneralLedger.AccountType;
using RenneVel.GeneralLedger.EnumEntity;
using Microsoft.EntityFrameworkCore;
using Volo.Abp;
using Volo.Abp.Data;
using Volo.Abp.DependencyInjection;
using Volo.Abp.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore.DistributedEvents;
using Volo.Abp.EntityFrameworkCore.Modeling;
using Volo.Abp.Modularity;
using RenneVel.GeneralLedger.ChartOfAccount;
using RenneVel.GeneralLedger.Account;
using RenneVel.GeneralLedger.Journal;
using RenneVel.GeneralLedger.Currency;
using RenneVel.GeneralLedger.Expense;
using RenneVel.GeneralLedger.FixedAssets;
using RenneVel.GeneralLedger.Payables;
using RenneVel.GeneralLedger.PaymentInstrument;
using RenneVel.GeneralLedger.ReceiptAccount;
using RenneVel.GeneralLedger.OpeningBalance;
using RenneVel.GeneralLedger.Ledger;
using RenneVel.GeneralLedger.RevenueMapping;
using RenneVel.GeneralLedger.Posting;

namespace RenneVel.GeneralLedger.EntityFrameworkCore;

/// <summary>
/// ABP resolves the connection string named GeneralLedger for this context and falls back to the
/// default connection string when that name is not configured.
/// </summary>
[ConnectionStringName("GeneralLedger")]
public class GeneralLedgerDbContext :
    AbpDbContext<GeneralLedgerDbContext>,
    IGeneralLedgerDbContext,
    IHasEventInbox,
    IHasEventOutbox
{
    /// <summary>
    /// Together with IHasEventOutbox, this set stores distributed events saved in the same
    /// transaction as the data change, so they are published only if that change commits.
    /// </summary>
    public DbSet<OutgoingEventRecord> OutgoingEvents { get; set; } = null!;

    /// <summary>
    /// Together with IHasEventInbox, this set stores received distributed events so that ABP's
    /// inbox can process each one and skip duplicates.
    /// </summary>
    public DbSet<IncomingEventRecord> IncomingEvents { get; set; } = null!;

    public DbSet<AccountDefaultTypeEnumEntity> AccountDefaultTypeEnums { get; set; }

    public DbSet<AccountTypeEnumEntity> AccountTypeEnums { get; set; }

    public DbSet<AccountEntity> Accounts { get; set; }

    public DbSet<ChartOfAccountEntity> ChartOfAccounts { get; set; }

    public DbSet<JournalEntity> Journals { get; set; }

    public DbSet<CurrencyEntity> Currencies { get; set; }

    public DbSet<ExpenseEntity> Expenses { get; set; }

    public DbSet<ExpenseCategoryEntity> ExpenseCategories { get; set; }

    public DbSet<ExpenseVoucherCounterEntity> ExpenseVoucherCounters { get; set; }

    public DbSet<FixedAssetEntity> FixedAssets { get; set; }

    public DbSet<FixedAssetCategoryEntity> FixedAssetCategories { get; set; }

    public DbSet<FixedAssetDepreciationEntity> FixedAssetDepreciations { get; set; }

    public DbSet<PayableEntity> Payables { get; set; }

    public DbSet<PaymentInstrumentEntity> PaymentInstruments { get; set; }

    public DbSet<ReceiptAccountEntity> ReceiptAccounts { get; set; }

    public DbSet<LedgerEntity> Ledgers { get; set; }

    public DbSet<RevenueAccountMapEntity> RevenueAccountMaps { get; set; }

    public DbSet<PostingRecordEntity> PostingRecords { get; set; }

    public DbSet<OpeningBalanceBatchEntity> OpeningBalanceBatches { get; set; }

    public GeneralLedgerDbContext(DbContextOptions<GeneralLedgerDbContext> options)
        : base(options)
    {
    }

    protected override void OnModelCreating(ModelBuilder builder)
    {
        // Register the owned value objects before the base configuration runs.
        builder.PreDeclareGeneralLedgerOwnedTypes();

        // ABP's base model setup runs between the two module steps. ConfigureGeneralLedger comes
        // after it, so the module's entity configurations are applied last and take precedence
        // over earlier settings on the same properties.
        base.OnModelCreating(builder);
        builder.ConfigureGeneralLedger();

        // Maps the OutgoingEvents and IncomingEvents sets to ABP's outbox and inbox table layout.
        builder.ConfigureEventOutbox();
        builder.ConfigureEventInbox();
    }
}

/// <summary>
/// Extension helpers for the owned types and IEntityTypeConfiguration&lt;T&gt;
/// wiring used by the General Ledger module.
/// </summary>
public static class GeneralLedgerDbContextModelCreatingExtensions
{
    /// <summary>
    /// Registers the module's owned value objects on the model before the
    /// base model configuration runs.
    /// </summary>
    public static void PreDeclareGeneralLedgerOwnedTypes(this ModelBuilder builder)
    {
        // Check.NotNull throws ArgumentNullException for a null builder.
        Check.NotNull(builder, nameof(builder));
        // Owned types have no key of their own and are stored as part of the entity that holds
        // them.
        builder.Owned<AccountCurrencyValueObject>();
        builder.Owned<LedgerAccountValueObject>();
        builder.Owned<LedgerJournalValueObject>();
    }

    /// <summary>Configures the entity mappings (owned types + entity
    /// configurations) registered by the General Ledger module.</summary>
    public static void ConfigureGeneralLedger(this ModelBuilder builder)
    {
        Check.NotNull(builder, nameof(builder));

        // Configures all value objects depended by Aggregate Roots.
        builder.Owned<AccountCurrencyValueObject>();
        // These repeat the declarations made in PreDeclareGeneralLedgerOwnedTypes, so this method
        // gives the same ownership even when it is called on its own.
        builder.Owned<LedgerAccountValueObject>();
        builder.Owned<LedgerJournalValueObject>();

        // Picks up every IEntityTypeConfiguration implementation in this context's assembly,
        // internal ones included, so a new configuration class placed there needs no registration
        // here.
        builder.ApplyConfigurationsFromAssembly(typeof(GeneralLedgerDbContext).Assembly);
    }
}
