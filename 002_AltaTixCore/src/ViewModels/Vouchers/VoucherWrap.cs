using System;
using AltaTix.Core.Helpers;
using UMS.Data.Models;

namespace AltaTix.Core.ViewModels.Vouchers
{
    /// <summary>
    /// A voucher and its state, which follows its validity dates against <see cref="Time.Now"/>.
    /// </summary>
    public class VoucherWrap
    {
        private readonly VoucherItem model;

        public VoucherWrap(VoucherItem model)
        {
            this.model = model;
        }

        public string Title => model.Title;

        public string Description => model.Description;

        public string ValidityText => $"{model.ValidFrom.GetUmsShortDateString()} - {model.ValidTo.GetUmsShortDateString()}";

        public VoucherState State =>
            Time.Now < model.ValidFrom ? VoucherState.Future : Time.Now > model.ValidTo ? VoucherState.Expired : VoucherState.Active;
    }
}
