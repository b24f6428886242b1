// A small filled circle in Color (e.g. a status dot).
using Xamarin.Forms;

namespace AltaTix.Core.Forms.Controls
{
    public class CircleView : BoxView
    {
        public CircleView()
        {
            WidthRequest = HeightRequest = 12;
            CornerRadius = 6;
        }
    }
}
