/*
 * Keeps track of the signed-in user. It can restore a saved login from "Login.JSON", log in
 * through the web service, and write the result back to that file. Both login response handlers
 * pass the token to ParseLogin, which sets Username, IsEmployee and IsStudent from its claims;
 * each handler then stores CurrentUser, saves it and raises AuthChanged. Token and HasLicense read
 * CurrentUser, and Logout clears it, saves the cleared state and raises AuthChanged.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UMS;
using UMS.Common;
using UMS.Data.Api;
using UMS.Data.Api.Exceptions;
using UMS.Data.Api.Helpers;
using UMS.Data.Api.Interfaces;
using UMS.Data.Api.Resources;
using UMS.Data.Api.Resources.Options;
using UMS.Data.Api.Services;
using UMS.Data.Api.Transactions;
using UMS.Data.Models;
using UMS.Data.Models.App;
using AltaTix.Core.Forms;
using AltaTix.Core.Helpers;
using AltaTix.Core.Interfaces.Services;
using AltaTix.Core.Models;
using AltaTix.Core.Resources;
using AltaTix.Core.Resources.JsonParse;
using Xamarin.Forms;


namespace AltaTix.Core.Services
{
	public class AuthService : IAuthService
	{
		
		#region Private Variables

		/// <summary>
		/// Not readonly because the demo branch of Authenticate and TriggerDemo both replace it.
		/// </summary>
		private IWebService webService;
		private readonly IDeviceInfoService deviceInfo;
		private readonly IFileManager fileManager;

		#endregion

		#region Public Properties



		public bool IsEmployee { get; private set; }
		public bool IsStudent { get; private set; }
		public string Username { get; private set; }
		public Login CurrentUser { get; private set; }
		public string Token => CurrentUser?.Token;

		#endregion

		#region Events

		public event EventHandler AuthChanged; 

		#endregion

		#region Construct
		public AuthService(IWebService webService, IDeviceInfoService deviceInfo, IFileManager fileManager)
		{
			this.webService = webService;
			this.deviceInfo = deviceInfo;
			this.fileManager = fileManager;
		}
		#endregion
		#region  Public Methods

		public async Task Initialize()
		{
			// A user already held is kept, so calling Initialize again never overwrites a fresh
			// login with the file's contents.
			if(CurrentUser != null)
				return;

			string fileContent;

			try
			{
				// A NullReferenceException from reading the file is treated as having no saved
				// login, and CurrentUser stays null.
				fileContent = await fileManager.ReadFromFile("Login.JSON");
			}
			catch (NullReferenceException)
			{
				return;
			}

			try
			{
				if(!string.IsNullOrEmpty(fileContent))
				{
					Login savedLogin = JsonHandler.DeserializeObject<Login>(fileContent);

					CurrentUser = savedLogin;

					// The returned Login is discarded; the call is made only to set Username and
					// the role flags, while the deserialized login stays as CurrentUser.
					ParseLogin(savedLogin.Token);

					// A restored employee login with no UserVariables gets a default one with
					// AbsenceRegisterGroup set to true.
					if (IsEmployee && savedLogin.AppSettings.UserVariables == null)
						savedLogin.AppSettings.UserVariables = new UserVariablesApp {AbsenceRegisterGroup = true};

					AuthChanged?.Invoke(this, EventArgs.Empty);
				}
			}
			catch (Exception) 
			{
				// A saved login that cannot be read counts as no saved login.
				CurrentUser = null;
			}
		}
		#region Private Methods
		/// <summary>
		/// A null or empty token gives an empty Login and leaves the flags untouched. Otherwise the
		/// second dot-separated segment is base64url-decoded and read first as a JwtSecurityToken,
		/// whose aud is matched against enum names as strings, then as a Token, whose aud is
		/// matched against enum values. If both reads fail, the exception propagates. LastUpdated
		/// is set one day back.
		/// </summary>
		private Login ParseLogin(string token)
		{
			if(string.IsNullOrEmpty(token))
				return new Login();

			string claimsJson = Base64UrlEncoder.Decode(token.Split(".".ToCharArray())[1]);
			// Licenses are read from the user held before the caller replaces CurrentUser. A
			// non-empty list carries over to the new Login; otherwise the new Login gets an empty
			// list.
			var licenses = CurrentUser?.AppSettings?.Licenses;
			try
			{
				var tokenOld = JsonHandler.DeserializeObject<JwtSecurityToken>(claimsJson);
				Username = tokenOld.name;
				IsEmployee = tokenOld.aud.Contains(UserTypes.Employee.ToString());
				IsStudent = tokenOld.aud.Contains(UserTypes.Student.ToString());
				var thisLogin = new Login
				{Token = token, LastUpdated = Time.Now.AddDays(-1), AppSettings = new AppSettings {Licenses = new List<int>()}};
				if (licenses != null && licenses.Count > 0)
				{
					thisLogin.AppSettings.Licenses = licenses;
				}
				return thisLogin;

			}
			catch
			{
				try
				{
					var tokenNew = JsonHandler.DeserializeObject<Token>(claimsJson);
					Username = tokenNew.name;
					IsEmployee = tokenNew.aud.Contains(UserTypes.Employee);
					IsStudent = tokenNew.aud.Contains(UserTypes.Student);
					var thisLogin = new Login { Token = token, LastUpdated = Time.Now.AddDays(-1), AppSettings = new AppSettings { Licenses = new List<int>() } };
					if (licenses != null && licenses.Count > 0)
					{
						thisLogin.AppSettings.Licenses = licenses;
					}
					return thisLogin;

				}
				catch (Exception)
				{
					throw;
				}
			}
		}

		public async Task<UMSExceptionCode> Authenticate(string username, string password, string deviceId, string deviceName)
		{
			// A null or empty username or password returns InvalidCredentials without any network
			// call.
			if(!(username?.Length > 0) || !(password?.Length > 0))
				return UMSExceptionCode.InvalidCredentials;

			// The fixed demo pairs switch config and web service to demo data; only the second
			// pair's username ignores case.
			if((username.Equals("DEMO_ID") && password.Equals("DEMO_PIN")) ||
			   (username.ToLower().Equals("demo_user") && password.Equals("DEMO_PASSWORD")))
			{
				Application.Current.Resources["CustomerId"] = "138";
				GlobalConfig.Config.SetDemo();
				webService = ((Forms.AltaTix) Application.Current).TriggerDemoData();
			}

			PhoneType phoneType = PhoneType.Unspecified;

			try
			{
				// Platforms other than the three listed, or an InvalidOperationException here,
				// leave phoneType as Unspecified.
				switch (Device.RuntimePlatform)
				{
					case Device.Android:
						phoneType = PhoneType.Android;
						break;
					case Device.iOS:
						phoneType = PhoneType.Iphone;
						break;
					case Device.UWP:
						phoneType = PhoneType.WindowsPhone;
						break;
				}
			}
			catch (InvalidOperationException) { }

			var loginPayload = new PayloadData
			{
				UrlParameters =
				{
					new UrlParameter("password", password, true),
					new UrlParameter("deviceId", deviceInfo.DeviceId, true),
					new UrlParameter("deviceName", deviceInfo.DeviceName, true),
					new UrlParameter("phoneType", ((int) phoneType).ToString(), false)
				}
			};

			// Username is set before the request and reset to null only when no supported version
			// answers.
			Username = username;
			try
			{
				UMSExceptionCode statusCode = UMSExceptionCode.Success;
				// GetLogin receives one handler per server version. The Version2 handler gets an
				// AppLoginItem. The default handler gets an ErrorCode whose Message carries the
				// token and records its Code in statusCode, which then takes precedence over
				// response.StatusCode.
				UmsRawResponse response = await webService.GetLogin(

					#region Versions
					new ResponseHandler<AppLoginItem>((int) UmsVersion.Version2, Version2Login) {Payload = loginPayload},
					new ResponseHandler<ErrorCode>((int) UmsVersion.DefaultVersion, (sc, ec) =>
					{
						if(ec != null) statusCode = (UMSExceptionCode) ec.Code;
						return DefaultVersionLogin(sc, ec);
					}) {Payload = loginPayload}
					#endregion
				);
				// Check for a failed login, if that happens return that status.
				// If we have an exception code that isn't successful we want to return that exception code instead, as it has probably caused it to go bad.
				return statusCode == UMSExceptionCode.Success ? response.StatusCode : statusCode;
			}
			catch (VersionNotSupportedException)
			{
				Username = null;
				return UMSExceptionCode.InvalidVersion;
			}
		}

		private Task Version2Login(UMSExceptionCode statusCode, AppLoginItem appLoginItem)
		{
			// A failed status or missing item leaves CurrentUser unchanged and just completes.
			if(statusCode != UMSExceptionCode.Success || appLoginItem == null)
				return Task.FromResult<object>(null);

			CurrentUser = ParseLogin(appLoginItem.Token);

			// Server settings replace the placeholder AppSettings that ParseLogin built, so any
			// carried-over licenses are overwritten here.
			CurrentUser.AppSettings = appLoginItem.AppSettings;
			CurrentUser.LastUpdated = Time.Now;

			SaveLogin();

			AuthChanged?.Invoke(this, EventArgs.Empty);

			return Task.FromResult<object>(null);
		}

		private Task DefaultVersionLogin(UMSExceptionCode statusCode, ErrorCode errorCode)
		{
			if(statusCode != UMSExceptionCode.Success || errorCode == null)
				return Task.FromResult<object>(null);

			string token = errorCode.Message;

			CurrentUser = ParseLogin(token);
			// This path keeps the day-old LastUpdated that ParseLogin sets, unlike Version2Login,
			// which sets it to now.
			CurrentUser.LastUpdated = Time.Now.AddDays(-1);

			SaveLogin();

			AuthChanged?.Invoke(this, EventArgs.Empty);

			return Task.FromResult<object>(null);
		}

		#endregion

		public bool HasLicense(License license)
		{
			// False when there is no user, no settings or no license list.
			return CurrentUser?.AppSettings?.Licenses?.Contains((int) license) ?? false;
		}

		public void Logout()
		{
			Username = string.Empty;
			IsEmployee = false;
			IsStudent = false;
			CurrentUser = null;

			// Writes the now-null CurrentUser to the same file that Initialize reads.
			SaveLogin();

			AuthChanged?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Being async void, this cannot be awaited, so callers continue before the write finishes.
		/// </summary>
		public async void SaveLogin()
		{
			await fileManager.SaveFile(CurrentUser, "Login.JSON");
		}

		public void TriggerDemo(IWebService newWebService)
		{
			webService = newWebService;
		}

		/// <summary>
		/// CurrentUser is set from the token before settings are fetched. A failed fetch throws
		/// with the response text and keeps that parsed user; a successful one goes through
		/// Version2Login, which saves and raises AuthChanged.
		/// </summary>
		internal async Task LoginFetchAndJump(string token)
		{
			CurrentUser = ParseLogin(token);

			// Fetch the current settings.
			var response = await webService.GetAppSettings();

			if(!response.StatusCode.IsSuccessful())
			{
				throw new InvalidOperationException(response.ToString());
			}

			await Version2Login(UMSExceptionCode.Success, new AppLoginItem
			{
				Token = token,
				AppSettings = response.GetModel<AppSettings>()
			});
		}

		#endregion
	}
}
