// Stands in for Firebase.Auth.IUserInfo: what a sign-in provider tells about the user.
namespace Firebase.Auth
{
    public interface IUserInfo
    {
        string DisplayName { get; }
    }
}
