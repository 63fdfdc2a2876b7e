/*
 * The account type and account default-type lookups.
 */
using RenneVel.GeneralLedger.EnumEntity;

namespace RenneVel.GeneralLedger.AccountType;

public class AccountTypeEnumEntity : BaseEnumEntity
{
}

public class AccountDefaultTypeEnumEntity : BaseEnumEntity
{
}
