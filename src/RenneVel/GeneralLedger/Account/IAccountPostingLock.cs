/*
 * Serializes postings on one key for the length of the caller's transaction.
 */
using System.Threading.Tasks;

namespace RenneVel.GeneralLedger.Account;

public interface IAccountPostingLock
{
    Task AcquireAsync(string key);
}
