/*
 * Checks the app's first screen and how the login view model classifies failed sign-ins, calling
 * TryLogin directly on the app's main loop.
 */
using AltaTix.Core.Forms.Pages.Login;
using AltaTix.Core.ViewModels;
using Xunit;

namespace AltaTix.Tests.Start
{
    public class StartTests
    {
        [Fact]
        public void TheStartThroughMainActivityShowsTheLoginPage()
        {
            var phone = TestApp.Start();

            Assert.IsType<LoginPage>(phone.Page);
            var screen = phone.Screen();
            // The screen dump names each login field with a leading #.
            Assert.Contains("#LoginTxtUsername", screen);
            Assert.Contains("#LoginTxtPassword", screen);
            Assert.Contains("#LoginBtnLogin", screen);
        }

        [Theory]
        [InlineData("", "student123", LoginViewModel.LoginResult.InvalidUsername)]
        [InlineData("student", "", LoginViewModel.LoginResult.InvalidPassword)]
        [InlineData("student", "wrong", LoginViewModel.LoginResult.InvalidCredentials)]
        [InlineData("newuser", "newuser123", LoginViewModel.LoginResult.ChangePassword)]
        public void FailedSignInsMapToTheirLoginResult(string user, string password, LoginViewModel.LoginResult expected)
        {
            var phone = TestApp.Start();
            var vm = ((LoginPage) phone.Page).ViewModel;
            vm.Username = user;
            vm.Password = password;

            // Running TryLogin through MainLoop hands its result back to the test.
            var result = Android.Headless.MainLoop.Current.Run(() => vm.TryLogin(false));

            Assert.Equal(expected, result);
            // No case leaves a signed-in user, not even the one that asks for a password change.
            Assert.Null(TestApp.Resolve<AltaTix.Core.Interfaces.Services.IAuthService>().CurrentUser);
        }
    }
}
