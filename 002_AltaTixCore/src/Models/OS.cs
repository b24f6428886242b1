namespace AltaTix.Core.Models
{
    /// <summary>
    /// Values of IDeviceInfoService.OperatingSystem (the same numbers as PhoneType).
    /// </summary>
    public static class OS
    {
        public const int Android = 2;
        public const int Windows10 = 3;
    }
}
