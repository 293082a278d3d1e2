// Stands in for Firebase.Auth.FirebaseAuth: anonymous sign-in that completes at once with a new
// user (random id) and raises StateChanged.
using System;
using System.Threading.Tasks;

namespace Firebase.Auth
{
    public sealed class FirebaseAuth
    {
        static FirebaseAuth defaultInstance = new FirebaseAuth();

        public static FirebaseAuth DefaultInstance { get { return defaultInstance; } }

        public FirebaseUser CurrentUser { get; private set; }

        public event EventHandler StateChanged;

        public Task<FirebaseUser> SignInAnonymouslyAsync()
        {
            if (CurrentUser == null)
            {
                CurrentUser = new FirebaseUser(Guid.NewGuid().ToString("N").Substring(0, 28));
                if (StateChanged != null)
                {
                    StateChanged(this, EventArgs.Empty);
                }
            }
            return Task.FromResult(CurrentUser);
        }
    }
}
