// Stands in for Firebase.Database.DatabaseReference: a path in the cloud database stand-in.
// Requests complete at once (faulted when the file is not valid JSON); Push only makes a new unique
// key on this side.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Firebase.Database
{
    public sealed class DatabaseReference
    {
        static long lastPush;

        readonly string[] path;

        internal DatabaseReference(string[] _path)
        {
            path = _path;
        }

        public string Key { get { return path.Length > 0 ? path[path.Length - 1] : null; } }

        public DatabaseReference Child(string _path)
        {
            List<string> p = new List<string>(path);
            p.AddRange(CloudFile.Split(_path));
            return new DatabaseReference(p.ToArray());
        }

        /// <summary>A child with a new key: time-ordered, unique within the run, random across runs.</summary>
        public DatabaseReference Push()
        {
            long now = DateTime.UtcNow.Ticks;
            long last = Interlocked.Read(ref lastPush);
            long stamp = Math.Max(now, last + 1);
            Interlocked.Exchange(ref lastPush, stamp);
            return Child("-" + stamp.ToString("x15") + Guid.NewGuid().ToString("N").Substring(0, 6));
        }

        public Task<DataSnapshot> GetValueAsync()
        {
            Task<DataSnapshot> t = new Task<DataSnapshot>(() => new DataSnapshot(Key, CloudFile.Read(path)));
            t.RunSynchronously();
            return t;
        }

        public Task UpdateChildrenAsync(IDictionary<string, object> _update)
        {
            Task t = new Task(() => CloudFile.Update(path, _update));
            t.RunSynchronously();
            return t;
        }
    }
}
