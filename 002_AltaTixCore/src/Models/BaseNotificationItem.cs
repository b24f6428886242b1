namespace AltaTix.Core.Models
{
    /// <summary>
    /// A notification waiting for the app to show it.
    /// </summary>
    public abstract class BaseNotificationItem
    {
    }
}
