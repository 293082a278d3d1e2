// Stands in for UnityEngine.Purchasing.FakeStoreUIMode (billing package); it changes nothing here.
namespace UnityEngine.Purchasing
{
    public enum FakeStoreUIMode
    {
        StandardUser
    }
}
