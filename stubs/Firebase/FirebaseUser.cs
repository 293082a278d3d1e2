// Stands in for Firebase.Auth.FirebaseUser: an anonymous user with a random id and no providers.
using System.Collections.Generic;

namespace Firebase.Auth
{
    public sealed class FirebaseUser : IUserInfo
    {
        readonly string userId;

        internal FirebaseUser(string _userId)
        {
            userId = _userId;
        }

        public string UserId { get { return userId; } }
        public string DisplayName { get { return string.Empty; } }
        public bool IsAnonymous { get { return true; } }
        public bool IsEmailVerified { get { return false; } }
        public IEnumerable<IUserInfo> ProviderData { get { return new IUserInfo[0]; } }
    }
}
