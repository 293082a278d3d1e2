// Stands in for Firebase.Unity.Editor's FirebaseEditorExtensions: SetEditorDatabaseUrl drops the
// address; the database stand-in never dials it.
namespace Firebase.Unity.Editor
{
    public static class FirebaseEditorExtensions
    {
        public static void SetEditorDatabaseUrl(this FirebaseApp _app, string _url)
        {
        }
    }
}
