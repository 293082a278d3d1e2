// Stands in for the engine's UnityEngine.NetworkReachability (kind of internet connection).
namespace UnityEngine
{
    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaLocalAreaNetwork
    }
}
