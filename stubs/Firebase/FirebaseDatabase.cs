// Stands in for Firebase.Database.FirebaseDatabase: the default database, kept in the file named
// by CLOUD_DB_FILE (see CloudFile).
namespace Firebase.Database
{
    public sealed class FirebaseDatabase
    {
        static FirebaseDatabase defaultInstance = new FirebaseDatabase();

        public static FirebaseDatabase DefaultInstance { get { return defaultInstance; } }

        public DatabaseReference RootReference { get { return new DatabaseReference(new string[0]); } }

        public DatabaseReference GetReference(string _path)
        {
            return RootReference.Child(_path);
        }
    }
}
