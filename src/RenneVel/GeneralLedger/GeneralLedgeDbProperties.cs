/*
 * Names the module's table prefix and schema. Tables are created unqualified, in the connection's
 * default schema, which is where the voucher SQL looks for them.
 */
namespace RenneVel.GeneralLedger;

public static class GeneralLedgeDbProperties
{
    public const string DbTablePrefix = "GeneralLedger";

    public const string? DbSchema = null;
}
