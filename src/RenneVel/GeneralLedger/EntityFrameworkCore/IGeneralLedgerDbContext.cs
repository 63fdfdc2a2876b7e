/*
 * Declares the read-only record sets that the general accounting module's data layer queries, as
 * an interface that a concrete ABP Entity Framework Core context implements. Code can depend on
 * this contract rather than on that context. Each property only has a getter, so callers add,
 * query and track rows through a set but cannot replace it.
 */
using Microsoft.EntityFrameworkCore;
using Volo.Abp.Data;
using Volo.Abp.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore.DistributedEvents;
using RenneVel.GeneralLedger.Account;
using RenneVel.GeneralLedger.AccountType;
using RenneVel.GeneralLedger.ChartOfAccount;
using RenneVel.GeneralLedger.Currency;
using RenneVel.GeneralLedger.EnumEntity;
using RenneVel.GeneralLedger.Expense;
using RenneVel.GeneralLedger.FixedAssets;
using RenneVel.GeneralLedger.Journal;
using RenneVel.GeneralLedger.Ledger;
using RenneVel.GeneralLedger.OpeningBalance;
using RenneVel.GeneralLedger.Payables;
using RenneVel.GeneralLedger.PaymentInstrument;
using RenneVel.GeneralLedger.Posting;
using RenneVel.GeneralLedger.ReceiptAccount;
using RenneVel.GeneralLedger.RevenueMapping;

namespace RenneVel.GeneralLedger.EntityFrameworkCore;
/// <summary>
/// ABP uses this name to choose which configured connection string the implementing context opens,
/// falling back to the default connection string when no entry with this name exists.
/// </summary>
[ConnectionStringName("GeneralLedger")]
public interface IGeneralLedgerDbContext : IEfCoreDbContext
{
    /// <summary>
    /// ABP distributed event records: queued outgoing events waiting to be published, and incoming
    /// events received for handling.
    /// </summary>
    DbSet<OutgoingEventRecord> OutgoingEvents { get; }
    DbSet<IncomingEventRecord> IncomingEvents { get; }
    /// <summary>
    /// Account type values stored as entity rows, so they can be queried like the other record
    /// sets.
    /// </summary>
    DbSet<AccountDefaultTypeEnumEntity> AccountDefaultTypeEnums { get; }
    DbSet<AccountTypeEnumEntity> AccountTypeEnums { get; }
    DbSet<AccountEntity> Accounts { get; }
    DbSet<ChartOfAccountEntity> ChartOfAccounts { get; }
    DbSet<JournalEntity> Journals { get; }

    DbSet<CurrencyEntity> Currencies { get; }

    DbSet<ExpenseEntity> Expenses { get; }
    DbSet<ExpenseCategoryEntity> ExpenseCategories { get; }
    DbSet<ExpenseVoucherCounterEntity> ExpenseVoucherCounters { get; }

    DbSet<FixedAssetEntity> FixedAssets { get; }
    DbSet<FixedAssetCategoryEntity> FixedAssetCategories { get; }
    DbSet<FixedAssetDepreciationEntity> FixedAssetDepreciations { get; }

    DbSet<PayableEntity> Payables { get; }

    DbSet<PaymentInstrumentEntity> PaymentInstruments { get; }

    DbSet<ReceiptAccountEntity> ReceiptAccounts { get; }

    DbSet<LedgerEntity> Ledgers { get; }

    DbSet<RevenueAccountMapEntity> RevenueAccountMaps { get; }

    DbSet<PostingRecordEntity> PostingRecords { get; }

    DbSet<OpeningBalanceBatchEntity> OpeningBalanceBatches { get; }
}
