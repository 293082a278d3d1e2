// Stands in for Firebase.Unity.Editor's FirebaseEditorExtensions: SetEditorDatabaseUrl keeps the
// address on the app; the database stand-in never dials it.
namespace Firebase.Unity.Editor
{
    public static class FirebaseEditorExtensions
    {
        public static void SetEditorDatabaseUrl(this FirebaseApp _app, string _url)
        {
            _app.databaseUrl = _url;
        }
    }
}
