// Stands in for the cloud service's Firebase.FirebaseApp: the default app; the database address
// it is given (see FirebaseEditorExtensions) is not kept, as nothing is ever dialled.
namespace Firebase
{
    public sealed class FirebaseApp
    {
        static FirebaseApp defaultInstance = new FirebaseApp();

        public static FirebaseApp DefaultInstance { get { return defaultInstance; } }
    }
}
