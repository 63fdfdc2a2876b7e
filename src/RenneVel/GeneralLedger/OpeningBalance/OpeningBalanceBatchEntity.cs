/*
 * A batch of opening balances and its lines.
 */
using System;
using System.Collections.Generic;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Entities.Auditing;

namespace RenneVel.GeneralLedger.OpeningBalance;

public class OpeningBalanceBatchEntity : FullAuditedAggregateRoot<Guid>
{
    /// <summary>
    /// Starts as an empty list, so a new batch can take lines through Add before its first save, as
    /// the repository test does with two.
    /// </summary>
    public ICollection<OpeningBalanceLineEntity> Lines { get; set; } = new List<OpeningBalanceLineEntity>();
}

public class OpeningBalanceLineEntity : Entity<Guid>
{
}
