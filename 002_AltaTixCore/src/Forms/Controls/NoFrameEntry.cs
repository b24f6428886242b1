namespace AltaTix.Core.Forms.Controls
{
    using Xamarin.Forms;

    /// <summary>
    /// No frame <see cref="Entry"/> control.
    /// </summary>
    public class NoFrameEntry : Entry
    {
    }
}
