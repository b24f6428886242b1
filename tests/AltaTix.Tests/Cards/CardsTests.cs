/*
 * Tests the student and employee cards, barcodes, editing of user info, password changes and
 * parking registrations against seeded accounts. Most tests run the app in process through TestApp
 * and reach their page with an On helper, which waits until seeded data is on screen. The test
 * that changes the seeded newuser's password for good instead starts the server and the Device as
 * separate dotnet processes. Dates are built with Day in the app's own culture, so they match what
 * the pages format. Alert waits for the newest alert dialog and returns it for the message checks.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Android.Headless;
using AltaTix.Core.Forms.Controls;
using AltaTix.Core.Forms.Pages.ChangePassword;
using AltaTix.Core.Forms.Pages.Login;
using AltaTix.Core.Forms.Pages.StudentCard;
using AltaTix.Core.Forms.Pages.UserInfo;
using AltaTix.Core.Helpers;
using AltaTix.Core.Interfaces.Services;
using AltaTix.Core.Resources;
using AltaTix.Core.Services;
using AltaTix.Core.ViewModels.Parking;
using Device;
using SkiaSharp;
using Xamarin.Forms;
using Xunit;
using ZXing;

namespace AltaTix.Tests.Cards
{
    public class CardsTests
    {
        [Fact]
        public void TheStudentCardShowsTheSeedAndConfirmingShowsTheValidatedBanner()
        {
            var phone = OnStudentCard();

            var screen = phone.Screen();
            // Day(-6950) and Day(300) are the dates 6950 days before and 300 days after today in
            // the app's short date format; carriage returns are removed so each label ends with a
            // bare newline.
            foreach (var text in new[] { "Sara Student", "S104233", "104233", Day(-6950), Day(300), "Sample Trade School, main campus" })
                Assert.Contains("label " + text + "\n", screen.Replace("\r", ""));
            phone.Tap("Confirm");

            // The banner may appear some time after the tap, so the test waits for it; confirming
            // also removes the validate button.
            Assert.True(phone.WaitFor(() => phone.Find("StudentCardBannerView", false) is BannerView b && b.Text == Text("StudentCardValidated")));
            Assert.DoesNotContain("#BtnValidate", phone.Screen());
        }

        [Fact]
        public void ATappedBarcodeFormatDrawsTheIdAsAPng()
        {
            var phone = OnStudentCard();

            // Dismissed with the back key, the format sheet only closes.
            phone.Tap("ImgBarCode");
            phone.Run("back");
            Assert.Empty(phone.Errors);
            Assert.IsType<StudentCardPage>(phone.Page);

            phone.Tap("ImgBarCode");
            phone.Answer("CODE_128");

            // Choosing CODE_128 opens BarcodePage, whose image is filled in later.
            var page = Assert.IsType<BarcodePage>(phone.Page);
            var image = page.FindByName<Image>("ImgBarcode");
            Assert.True(phone.WaitFor(() => image.Source is StreamImageSource));
            // The image stream is opened on the main loop; decoding the PNG and copying it to
            // Bgra8888 gives the byte layout that RGBLuminanceSource reads as BGRA32.
            var png = MainLoop.Current.Run(() => ((StreamImageSource)image.Source).Stream(CancellationToken.None));
            using var bitmap = SKBitmap.Decode(png).Copy(SKColorType.Bgra8888);
            var read = new BarcodeReaderGeneric().Decode(new RGBLuminanceSource(bitmap.Bytes, bitmap.Width, bitmap.Height, RGBLuminanceSource.BitmapFormat.BGRA32));
            Assert.Equal(BarcodeFormat.CODE_128, read.BarcodeFormat);
            // Reading the image back with ZXing proves that the drawing holds the ID in the chosen
            // format.
            Assert.Equal("104233", read.Text);
        }

        [Fact]
        public void AFormatThatCannotDrawTheIdSaysSoAndCloses()
        {
            var phone = OnStudentCard();

            phone.Tap("ImgBarCode");
            // EAN-13 holds 12 or 13 digits, so the six-digit ID 104233 cannot be drawn; the page
            // shows the invalid-format message, and Back returns to the card.
            phone.Answer("EAN_13");

            Assert.Equal(Text("InvalidSelectedBarcodeFormat"), Alert(phone).Message);
            phone.Answer("Back");
            Assert.IsType<StudentCardPage>(phone.Page);
        }

        [Fact]
        public void TheEmployeeCardShowsTheTeachersCard()
        {
            var phone = TestApp.Start("teacher");
            phone.Open("EmployeeCardPage");

            // The card loads after the page opens, so the test waits for the date 15000 days
            // before today before it reads the screen.
            Assert.True(phone.WaitFor(() => phone.Screen().Contains("label " + Day(-15000))));
            var screen = phone.Screen();
            Assert.Contains("label Tom Teacher", screen);
            Assert.Contains("label teacher", screen);
        }

        [Fact]
        public void UserInfoShowsTheCardsOfTheSeed()
        {
            var phone = OnUserInfo();

            var screen = phone.Screen();
            foreach (var text in new[] { "Sara Student", "Schoolstreet 12, 1234 Sampletown", "87654321", "Carpentry, main course", "Mathematics C", "People at the school" })
                Assert.Contains("label " + text, screen);
        }

        [Fact]
        public void AnEditedPhoneNumberIsSavedAndShown()
        {
            var phone = OnUserInfo();
            // The number has eight digits: "9", then the tick count modulo 10,000,000 padded to
            // seven digits (42 gives 90000042). It changes from run to run, so the label checked
            // below must come from this save.
            var number = "9" + (DateTime.Now.Ticks % 10000000).ToString("D7");

            phone.Tap("Edit");
            Enter(phone, "Phone number", number);
            phone.Tap("Save");

            // After saving, the app returns to UserInfoPage, where the new number must be shown.
            Assert.True(phone.WaitFor(() => phone.Page is UserInfoPage && phone.Screen().Contains("label " + number)));
        }

        /// <summary>
        /// Three digits and sixteen digits are both refused as phone numbers; a null field means
        /// Save is tapped without an edit, which gives NoChangesMade.
        /// </summary>
        [Theory]
        [InlineData("Work e-mail", "not-an-e-mail", "InvalidEmail")]
        [InlineData("Phone number", "123", "InvalidPhoneNumber")]
        [InlineData("Phone number", "1234567890123456", "InvalidPhoneNumber")]
        [InlineData(null, null, "NoChangesMade")]
        public void AnInvalidEditIsRefusedWithItsMessage(string field, string text, string key)
        {
            var phone = OnUserInfo();

            phone.Tap("Edit");
            if (field != null)
                Enter(phone, field, text);
            phone.Tap("Save");

            Assert.Equal(Text(key), Alert(phone).Message);
            phone.Answer("OK");
            // A refused edit keeps the edit page open.
            Assert.IsType<UserInfoEditPage>(phone.Page);
        }

        [Fact]
        public void AUserWhoMustChangePasswordChangesItFromLoginAndSignsInWithTheNewOne()
        {
            // The change is for good and other tests sign in as the seeded newuser, so this one runs the app as users
            // do: the Device against a server stand-in of its own (in this process every call reaches the shared one).
            var listener = new TcpListener(IPAddress.Loopback, 0);
            // Binding to port 0 lets the system pick a free port; the listener is stopped at once
            // so the server can take that port.
            listener.Start();
            var url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            using var server = Run("UmsServer.dll", "--urls " + url);
            try
            {
                // Reading the first line of output waits until the server reports that it is
                // listening, before the device starts.
                Assert.Contains("listening", server.StandardOutput.ReadLine());
                // A fresh storage folder under the temp path gives the device no saved login.
                using var device = Run("Device.dll", $"--server {url}/ --storage {Path.Combine(Path.GetTempPath(), "AltaTixTests", Guid.NewGuid().ToString("N"))}");
                // Each script line is one command to the device: sign in, fill in the change form,
                // confirm the alert, then try the old password and after it the new one.
                device.StandardInput.Write("type LoginTxtUsername newuser\ntype LoginTxtPassword newuser123\ntype OldPassword newuser123\n" +
                    "type NewPassword fresh-456\ntype RepeatPassword fresh-456\nanswer OK\ntype LoginTxtPassword newuser123\ntype LoginTxtPassword fresh-456\n");
                // Closing standard input marks the end of the script; ReadToEnd then collects all
                // the output the device writes.
                device.StandardInput.Close();
                // Each printed screen begins with "== ", so splitting there gives one entry per
                // screen.
                var screens = device.StandardOutput.ReadToEnd().Replace("\r", "").Split("\n== ");

                // No line of the output may begin with "! ".
                Assert.DoesNotContain("\n! ", string.Join("", screens));
                // With screens[0] as the start screen, screen k follows the k-th script line: the
                // change page after the old password, the success alert after the repeated new
                // one, the login page after the old password is tried again, and News after the
                // new one.
                Assert.StartsWith("Change password (ChangePasswordPage)", screens[3]);
                Assert.Contains("-- alert Success: Your password has been changed.", screens[5]);
                Assert.StartsWith("Log in (LoginPage)", screens[7]);
                Assert.StartsWith("News (NewsPage)", screens[8]);
            }
            finally
            {
                // The server is killed even when an assertion fails, so no process stays on the
                // port.
                server.Kill();
            }
        }

        /// <summary>
        /// Each row fills the three fields and expects the alert for its key: an empty current
        /// password, a repeat that differs, a wrong current password, and a new password equal to
        /// the old one.
        /// </summary>
        [Theory]
        [InlineData("", "abc-123", "abc-123", "PasswordMissing")]
        [InlineData("student123", "abc-123", "abc-124", "PasswordsDoNotMatch")]
        [InlineData("wrong", "abc-123", "abc-123", "CurrentPasswordWrong")]
        [InlineData("student123", "student123", "student123", "NewPasswordInvalid")]
        public void ARefusedPasswordChangeSaysWhy(string old, string next, string repeat, string key)
        {
            var phone = TestApp.Start("student");
            phone.Open("ChangePasswordPage");

            phone.Type("OldPassword", old);
            phone.Type("NewPassword", next);
            phone.Type("RepeatPassword", repeat);

            Assert.Equal(Text(key), Alert(phone).Message);
            phone.Answer("OK");
        }

        [Fact]
        public void AParkingRegistrationIsAddedEditedAndDeletedUpToTheSystemsLimit()
        {
            var phone = OnParking("APCOA: visitor car park");
            // "ZZ " followed by six digits from the clock gives a plate that changes from run to
            // run.
            var plate = "ZZ " + (DateTime.Now.Ticks % 1000000).ToString("D6");

            phone.Tap("Add");
            // The plate is typed in lower case with a trailing space; the row checked next shows
            // it in upper case and trimmed.
            phone.Type("InputDialogEntry", plate.ToLowerInvariant() + " ");
            phone.Answer("Save");
            Assert.True(phone.WaitFor(() => phone.Screen().Contains("row " + plate + " |")));
            // With one registration in this system the Add toolbar item is gone; it comes back
            // after the delete below.
            Assert.DoesNotContain("[toolbar] Add", phone.Screen());

            // Tapping the row offers Edit and Delete.
            phone.Tap(plate);
            phone.Answer("Edit");
            phone.Type("InputDialogEntry", plate + "E");
            phone.Answer("Save");
            Assert.True(phone.WaitFor(() => phone.Screen().Contains("row " + plate + "E |")));
            // Editing replaces the row instead of adding a second one.
            Assert.DoesNotContain("row " + plate + " |", phone.Screen());

            phone.Tap(plate + "E");
            phone.Answer("Delete");
            Assert.True(phone.WaitFor(() => !phone.Screen().Contains(plate)));
            Assert.Contains("[toolbar] Add", phone.Screen());
        }

        [Theory]
        [InlineData("ParkZone: staff and student car park", true)]
        [InlineData("APCOA: visitor car park", false)]
        public void EachParkingSystemListsItsOwnRegistrations(string system, bool hasSeeded)
        {
            var phone = OnParking(system);

            // Only the ParkZone system lists the seeded plate.
            Assert.Equal(hasSeeded, phone.Screen().Contains("row AB 12 345 |"));
        }

        private static Phone OnStudentCard()
        {
            var phone = TestApp.Start("student");
            phone.Open("StudentCardPage");
            // Waits for the student number, so the card's seeded data is loaded before the tests
            // read the screen.
            Assert.True(phone.WaitFor(() => phone.Screen().Contains("label S104233")));
            return phone;
        }

        private static Phone OnUserInfo()
        {
            var phone = TestApp.Start("student");
            // User info is reached from the side menu; the Edit toolbar item shows that the page
            // has loaded.
            phone.Run("menu");
            phone.Tap("User info");
            Assert.True(phone.WaitFor(() => phone.Screen().Contains("[toolbar] Edit")));
            return phone;
        }

        private static Phone OnParking(string system)
        {
            var phone = TestApp.Start("teacher");
            phone.Open("ParkingPage");
            phone.Tap(system);
            // Waits until the chosen system's page is on top and its view model has loaded, so its
            // rows are on screen.
            Assert.True(phone.WaitFor(() => phone.Page.Title == system && ((BaseParkingViewModel)phone.Page.BindingContext).HasInitialized));
            return phone;
        }

        /// <summary>Types into the edit page's entry that shows the field's name as its placeholder.</summary>
        private static void Enter(Phone phone, string placeholder, string text)
        {
            Entry entry = null;
            // The entry must also have a non-null Text, which holds the test back until the edit
            // page has set its values.
            Assert.True(phone.WaitFor(() => (entry = HeadlessPlatform.Descendants(phone.Page).OfType<Entry>().FirstOrDefault(e => e.Placeholder == placeholder && e.Text != null)) != null));
            phone.Do(() => entry.Text = text);
        }

        private static PendingDialog Alert(Phone phone)
        {
            // Waits for any alert, then takes the most recent one, so older dialogs do not hide
            // it.
            Assert.True(phone.WaitFor(() => HeadlessPlatform.Dialogs.Any(d => d.Alert != null)));
            return HeadlessPlatform.Dialogs.Last(d => d.Alert != null);
        }

        /// <summary>
        /// Keys are translated with the app's translator, so tests compare against the same texts
        /// the app shows.
        /// </summary>
        private static string Text(string key) => Translator.Instance.GetText(key);

        private static string Day(int offset) => DateTime.Today.AddDays(offset).ToString("d", CultureInfoHelper.GetCultureInfo());

        private static Process Run(string dll, string arguments)
        {
            var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, dll) + " " + arguments)
            {
                RedirectStandardInput = true, RedirectStandardOutput = true, WorkingDirectory = AppContext.BaseDirectory
            };
            // Removing http_proxy keeps the child process from sending its loopback calls through
            // a proxy set in the test environment.
            start.Environment.Remove("http_proxy");
            return Process.Start(start);
        }
    }
}
