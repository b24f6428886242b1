namespace AltaTix.Core.ViewModels.Base
{
    /// <summary>
    ///     Message informational levels.
    /// </summary>
    public enum ToastLevel
    {
        /// <summary>
        /// The information
        /// </summary>
        Info = 0,

        /// <summary>
        /// The success
        /// </summary>
        Success = 1,

        /// <summary>
        /// The warning
        /// </summary>
        Warning = 2,

        /// <summary>
        /// The error
        /// </summary>
        Error = 3
    }
}
