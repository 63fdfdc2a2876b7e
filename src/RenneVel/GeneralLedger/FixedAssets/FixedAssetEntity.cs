/*
 * Fixed assets, their categories and depreciations, with no columns beyond their audited,
 * soft-deletable base.
 */
using System;
using Volo.Abp.Domain.Entities.Auditing;

namespace RenneVel.GeneralLedger.FixedAssets;

public class FixedAssetEntity : FullAuditedAggregateRoot<Guid>
{
}

public class FixedAssetCategoryEntity : FullAuditedAggregateRoot<Guid>
{
}

public class FixedAssetDepreciationEntity : FullAuditedAggregateRoot<Guid>
{
}
