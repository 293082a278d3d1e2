// Stands in for the engine's UnityEngine.AudioClip: a blank sound with a name and length.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;
    }
}
