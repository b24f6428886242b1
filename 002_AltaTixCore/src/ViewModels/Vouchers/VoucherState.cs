namespace AltaTix.Core.ViewModels.Vouchers
{
    /// <summary>
    ///     Used to detect state of voucher.
    /// </summary>
    public enum VoucherState
    {
        /// <summary>
        /// The expired
        /// </summary>
        Expired,

        /// <summary>
        /// The active
        /// </summary>
        Active,

        /// <summary>
        /// The future
        /// </summary>
        Future
    }
}
