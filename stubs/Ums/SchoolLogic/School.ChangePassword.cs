// Stands in for the school server's password change. It needs no token (a user who must change password has none):
// the old password is checked, and afterwards only the new one signs in.

namespace UMS.SchoolLogic
{
    public partial class School
    {
        public Reply ChangePassword(string username, string oldPassword, string newPassword)
        {
            var user = FindUser(username);
            if (user == null || user.Password != oldPassword) return Reply.Fail(UMSExceptionCode.InvalidCredentials);
            if (string.IsNullOrEmpty(newPassword) || newPassword == oldPassword) return Reply.Fail(UMSExceptionCode.InvalidRequest);
            user.Password = newPassword;
            user.MustChangePassword = false;
            return Reply.Ok(null);
        }
    }
}
