/*
 * Does a host's part: starts the general ledger's EF Core module against the PostgreSQL database
 * that ConnectionStrings__Default names, creates the schema, runs each job once in a transaction
 * and prints what it returns.
 */
using System;
using Microsoft.Extensions.DependencyInjection;
using RenneVel.GeneralLedger.Account;
using RenneVel.GeneralLedger.EntityFrameworkCore;
using RenneVel.GeneralLedger.Expense;
using RenneVel.GeneralLedger.Journal;
using Volo.Abp;

using var application = await AbpApplicationFactory.CreateAsync<GeneralLedgerEntityFrameworkCoreModule>();
await application.InitializeAsync();
using var scope = application.ServiceProvider.CreateScope();
var services = scope.ServiceProvider;
var db = services.GetRequiredService<GeneralLedgerDbContext>();
await db.Database.EnsureCreatedAsync();
await using var transaction = await db.Database.BeginTransactionAsync();

var vouchers = services.GetRequiredService<IExpenseVoucherNumberGenerator>();
var branchId = Guid.NewGuid();
var first = await vouchers.NextValueAsync(null, branchId, 2026, default);
var second = await vouchers.NextValueAsync(null, branchId, 2026, default);
Console.WriteLine($"Voucher numbers: {first}, {second}");

await services.GetRequiredService<IAccountPostingLock>().AcquireAsync("account:1000");
Console.WriteLine("Posting lock taken on account:1000");

// A root with a child and a grandchild whose root and depth are stale.
var root = new AccountEntity { Id = Guid.NewGuid() };
var child = new AccountEntity { Id = Guid.NewGuid(), ParentId = root.Id, RootId = Guid.NewGuid(), Depth = 5 };
var grandchild = new AccountEntity { Id = Guid.NewGuid(), ParentId = child.Id, RootId = Guid.NewGuid(), Depth = 6 };
root.RootId = root.Id;
db.Accounts.AddRange(root, child, grandchild);

// One journal without a branch and one with.
var open = new JournalEntity { Id = Guid.NewGuid() };
var assigned = new JournalEntity { Id = Guid.NewGuid(), BranchId = Guid.NewGuid() };
db.Journals.AddRange(open, assigned);
await db.SaveChangesAsync();

var restamped = await services.GetRequiredService<IAccountSubtreeRestamper>().RestampDescendantsAsync(root.Id, root.Id, 0);
Console.WriteLine($"Accounts restamped: {restamped}");

var branched = await services.GetRequiredService<IJournalBranchAssigner>().AssignMissingBranchAsync(branchId, [open.Id, assigned.Id]);
Console.WriteLine($"Journals given a branch: {branched}");

await transaction.CommitAsync();
await application.ShutdownAsync();
