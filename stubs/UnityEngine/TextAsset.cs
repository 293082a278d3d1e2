// Stands in for the engine's UnityEngine.TextAsset: a text file's contents.
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private byte[] data;

        public TextAsset()
        {
            data = new byte[0];
        }

        internal TextAsset(byte[] _bytes)
        {
            data = _bytes;
        }

        public string text
        {
            get
            {
                // Drops a UTF-8 byte order mark, as the engine does.
                int start = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(data, start, data.Length - start);
            }
        }

        public override string ToString()
        {
            return text;
        }
    }
}
