using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AltaTix.Core.Interfaces;
using AltaTix.Core.Interfaces.Services;
using AltaTix.Core.ViewModels.Base;
using UMS.Data.Api.Interfaces;
using UMS.Data.Models;

namespace AltaTix.Core.ViewModels.Vouchers
{
    /// <summary>
    /// The user's vouchers: active first, then future, then expired. The page never calls Initialize, so loading starts
    /// when the view model is resolved.
    /// </summary>
    public class VouchersViewModel : BaseViewModel
    {
        private List<VoucherWrap> vouchers = new List<VoucherWrap>();

        public VouchersViewModel(IDeviceInfoService deviceInfo, IWebService webService, IDialogManager dialogs, IFileManager fileManager, IAuthService authService, IDataCache cache)
            : base(deviceInfo, webService, dialogs, fileManager, authService, cache)
        {
        }

        public List<VoucherWrap> Vouchers
        {
            get => vouchers;
            private set
            {
                vouchers = value;
                OnPropertyChanged();
            }
        }

        public override void OnResolved() => _ = Initialize();

        protected override async Task Init()
        {
            var response = await WebService.GetVouchers();
            var items = (LoadFirstStage(response.StatusCode) ? response.GetModel<List<VoucherItem>>() : null) ?? new List<VoucherItem>();
            // (State + 2) % 3 orders Active (1), Future (2), Expired (0) as 0, 1, 2.
            Vouchers = items.Select(v => new VoucherWrap(v)).OrderBy(v => ((int)v.State + 2) % 3).ToList();
        }
    }
}
