/*
 * Backs the SMS alert screen: Init loads active alerts, the current user's alert departments and
 * the alert templates, taking templates from local storage when present and otherwise from the web
 * service. Choosing a department narrows AllAlertMessages to AvailableAlertMessages. SendAlert
 * converts the chosen SelectedMessage back into a template item, sends it and logs the response
 * when sending fails. Init must finish before a department selection can offer templates.
 * SelectedMessage must be set before SendAlert runs, since its fields are read without a null
 * check.
 */
namespace AltaTix.Core.ViewModels.Sms
{
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using Base;
    using Forms;
    using Helpers;
    using Interfaces;
    using Interfaces.Services;
    using LocalizationResources;
    using Newtonsoft.Json;
    using UMS.Data.Api.Helpers;
    using UMS.Data.Api.Interfaces;
    using UMS.Data.Models;
    using UMS.Data.Models.Sms.Alert;
    
    public class SmsAlertViewModel : BaseViewModel
    {
        private readonly IStorage<SmsAlertSettings> smsAlertStorage;
        /// <summary>
        /// Starts empty rather than null, so bindings have a list before Init runs or when Init
        /// exits early.
        /// </summary>
        private LstItem[] departments = new LstItem[0];
        private LstItem selectedDepartment;
        /// <summary>
        /// Stays null until a department is first selected.
        /// </summary>
        private SmsAlertMessage[] availableAlertMessages;
        private SmsAlertMessage selectedMessage;
        /// <summary>
        /// True until Init reads AllowCustomTextInSmsAlert, so custom text is allowed by default,
        /// including when Init returns early.
        /// </summary>
        private bool canEnterCustomMessage = true;
        /// <summary>
        /// Null until Init runs; after that it is an array, empty when no templates are available.
        /// </summary>
        private SmsAlertMessage[] allAlertMessages;
        private SmsAlertLogItem[] alerts;
        
        
        public SmsAlertViewModel(IDeviceInfoService deviceInfo, IWebService webService, IDialogManager dialogs, IFileManager fileManager, IAuthService authService, IDataCache cache, IStorage<SmsAlertSettings> smsAlertStorage) 
            : base(deviceInfo, webService, dialogs, fileManager, authService, cache)
        {
            this.smsAlertStorage = smsAlertStorage;
        }

        public LstItem[] Departments
        {
            get => this.departments;
            set
            {
                // Arrays are compared by reference here, so assigning a new array with identical
                // contents still raises PropertyChanged.
                if (Equals(this.departments, value)) return;
                this.departments = value;
                OnPropertyChanged();
            }
        }

        public LstItem SelectedDepartment
        {
            get => this.selectedDepartment;
            set
            {
                if (Equals(this.selectedDepartment, value)) return;
                this.selectedDepartment = value;
                OnPropertyChanged();
                // Matches templates whose LocationId, as text, equals the department's Value; a
                // cleared selection matches none, and before Init has loaded the templates there are
                // none to offer.
                this.AvailableAlertMessages = this.AllAlertMessages?.Where(alert => alert.LocationId.ToString() == this.SelectedDepartment?.Value).ToArray();
            }
        }

        /// <summary>
        /// Set only by the SelectedDepartment setter, which recomputes it on each change.
        /// </summary>
        public SmsAlertMessage[] AvailableAlertMessages
        {
            get => this.availableAlertMessages;
            private set
            {
                if (Equals(this.availableAlertMessages, value)) return;
                this.availableAlertMessages = value;
                OnPropertyChanged();
            }
        }

        public SmsAlertMessage SelectedMessage
        {
            get => this.selectedMessage;
            set
            {
                if (Equals(this.selectedMessage, value)) return;
                this.selectedMessage = value;
                OnPropertyChanged();
            }
        }

        public bool CanEnterCustomMessage
        {
            get => this.canEnterCustomMessage;
            private set
            {
                if (this.canEnterCustomMessage == value) return;
                this.canEnterCustomMessage = value;
                OnPropertyChanged();
            }
        }

        public SmsAlertMessage[] AllAlertMessages
        {
            get => this.allAlertMessages;
            set
            {
                if (Equals(this.allAlertMessages, value)) return;
                this.allAlertMessages = value;
                OnPropertyChanged();
            }
        }

        
        protected override async Task Init()
        {
            // When the web service is not ready, nothing loads and every property keeps its
            // initial value.
            if (!this.ReadyToRunWebservice()) return;

            var alertsResponse = await this.WebService.GetActiveAlerts();
            // A null model becomes an empty array, so Alerts is non-null once this line runs.
            this.Alerts = alertsResponse.GetModel<SmsAlertLogItem[]>() ?? new SmsAlertLogItem[0];

            // Fails Init with an InvalidOperationException whose message says whether the user or
            // the location list is missing.
            var smsLocations = this.AuthService.CurrentUser?.AppSettings?.UserVariables?.SmsAlertLocations ?? throw new InvalidOperationException(this.AuthService.CurrentUser == null ? "Missing user" : "Missing SmsAlertLocations");
            this.Departments = smsLocations.ToArray();
            
            // Stored settings take precedence; the web service is asked only when storage returns
            // null.
            var storedSettings = await this.smsAlertStorage.Load();
            if (storedSettings == null)
            {
                var smsSettingsResponse = await this.WebService.GetSmsAlertSettings();
                if (!smsSettingsResponse.StatusCode.IsSuccessful())
                {
                    // A failed request falls back to no templates while still allowing custom
                    // text.
                    storedSettings = new SmsAlertSettings { AllowCustomTextInSmsAlert = true, SmsAlertTemplateItems = new System.Collections.Generic.List<SmsAlertTemplateItem>() };
                }
                else
                {
                    storedSettings = JsonConvert.DeserializeObject<SmsAlertSettings>(smsSettingsResponse.Result);
                }
            }

            // Maps each template item field by field; a null template list yields an empty array
            // rather than null.
            this.AllAlertMessages = storedSettings.SmsAlertTemplateItems?.Select(alert => new SmsAlertMessage
            {
                Id = alert.SmsTemplateId,
                LocationId = alert.LocationSettingsId,
                Title = alert.Description,
                Message = alert.TemplateText,
            }).ToArray() ?? new SmsAlertMessage[0];
            
            this.CanEnterCustomMessage = storedSettings.AllowCustomTextInSmsAlert;
        }
        
        public SmsAlertLogItem[] Alerts
        {
            get => this.alerts;
            private set
            {
                if (Equals(this.alerts, value)) return;
                this.alerts = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Returns true when LoadFirstStage accepts the response status and false otherwise; the
        /// whole send runs inside ShowLoadingFor with the given 300 and the loading text key.
        /// </summary>
        public async Task<bool> SendAlert()
        {
            return await this.ShowLoadingFor(async () =>
                {
                    var alertItem = new SmsAlertTemplateItem
                    {
                        SmsTemplateId = SelectedMessage.Id,
                        LocationSettingsId = SelectedMessage.LocationId,
                        Description = SelectedMessage.Title,
                        TemplateText = SelectedMessage.Message
                    };
                    
                    var response = await this.WebService.SendSmsAlert(alertItem);
                    if (LoadFirstStage(response.StatusCode))
                    {
                        return true;
                    }

                    // The anomaly record holds the response body (or the text NULL when it is
                    // empty), both status codes formatted with "G", and only the type name of the
                    // item sent, not its contents.
                    AltaTix.LogAnomaly(new System.Collections.Generic.Dictionary<string, string>
                    {
                        { "Response_Content", string.IsNullOrEmpty(response.Result) ? "NULL" : response.Result},
                        { "Response_HttpStatus", response.HttpStatusCode.ToString("G")},
                        { "Response_EldanorStatus", response.StatusCode.ToString("G")},
                        { "AlertItem", alertItem.GetType().Name}
                    });
                    return false;
                }, 
                300, 
                "SmsAlert_SendLoading");
        }

        /// <summary>
        /// Passes the result of the confirmation dialog straight back to the caller.
        /// </summary>
        public async Task<bool> ConfirmAlert() => 
            await this.ShowDialogBox("SmsAlert_SendConfirmDescription", "SmsAlert_SendConfirmTitle", "SmsAlert_SendConfirmOk", "Cancel");
    }
}
