/*
 * Expiration contract: an expiry test, notification, key assignment and a Change event.
 */
namespace ZenlaDex.Cache
{
#pragma warning disable 67	// possibly unused
    public interface ICacheItemExpiration
    {
        bool HasExpired();
        void Notify();
        void Key(string keyVal);
        event ItemDependencyChangeEventHandler Change;
    }
#pragma warning restore 67
}
