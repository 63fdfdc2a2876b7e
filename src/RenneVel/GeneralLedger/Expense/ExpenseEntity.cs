/*
 * Expenses and their categories, with no columns beyond their audited, soft-deletable base.
 */
using System;
using Volo.Abp.Domain.Entities.Auditing;

namespace RenneVel.GeneralLedger.Expense;

public class ExpenseEntity : FullAuditedAggregateRoot<Guid>
{
}

public class ExpenseCategoryEntity : FullAuditedAggregateRoot<Guid>
{
}
