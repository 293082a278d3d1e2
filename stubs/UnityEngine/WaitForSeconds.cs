// Stands in for the engine's UnityEngine.WaitForSeconds (a coroutine waits that long).
namespace UnityEngine
{
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float _seconds)
        {
            seconds = _seconds;
        }
    }
}
