namespace AltaTix.Core.Resources
{
    /// <summary>
    ///     Provides supported phone types.
    /// </summary>
    public enum PhoneType
    {
        /// <summary>
        ///     The unspecified
        /// </summary>
        Unspecified = 0,

        /// <summary>
        ///     The iPhone
        /// </summary>
        Iphone = 1,

        /// <summary>
        ///     The android
        /// </summary>
        Android = 2,

        /// <summary>
        ///     The windows phone
        /// </summary>
        WindowsPhone = 3
    }
}
