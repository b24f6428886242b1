/*
 * Android renderer for every Forms SwitchCell that tints the switch thumb: ColorPrimary when it is
 * on and ColorSecondary when it is off, using a Multiply filter. On a new native view it also adds
 * a CheckedChange handler. That handler writes the new state back to the Forms cell and tints the
 * thumb again.
 */
using AltaTix.Core.ViewModels.Base;
using Xamarin.Forms.Platform.Android;
using Android.Graphics;
using Android.Widget;
using Android.Views;
using Android.Content;
using Xamarin.Forms;


[assembly: ExportCell(typeof(SwitchCell), typeof(AltaTix.Droid.Renderers.CustomSwitchCellRenderer))]

namespace AltaTix.Droid.Renderers
{
    public class CustomSwitchCellRenderer : SwitchCellRenderer
    {
        protected override global::Android.Views.View GetCellCore(Cell item, global::Android.Views.View convertView, 
            ViewGroup parent, Context context)
        {
            SwitchCellView view = (SwitchCellView)base.GetCellCore(item, convertView, parent, context);
            // The cell's accessory view is cast straight to an Android Switch, so the tint code
            // depends on that layout.
            global::Android.Widget.Switch switchView = (global::Android.Widget.Switch)view.AccessoryView;
            // The first tint follows the native switch's current Checked state, which is set when
            // the base renderer builds or rebinds the view.
            var checkColor = switchView.Checked ? BaseViewModel.ColorPrimary : BaseViewModel.ColorSecondary;
            switchView.ThumbDrawable.SetColorFilter(checkColor.ToAndroid(), PorterDuff.Mode.Multiply);

            // The handler is added once per native view; a recycled convertView already has it,
            // and it reads the view's current cell.
            if (view != convertView)
            {
                switchView.CheckedChange += async (s, e) =>
                {
                    // Pushes the native toggle into the Forms cell, so a binding on On sees the
                    // change.
                    view.Cell.On = e.IsChecked;

                    var colorCheck = e.IsChecked ? BaseViewModel.ColorPrimary : BaseViewModel.ColorSecondary;
                    switchView.ThumbDrawable.SetColorFilter(colorCheck.ToAndroid(), PorterDuff.Mode.Multiply);
                    // The same filter is set immediately and then once more 100 ms later.
                    await System.Threading.Tasks.Task.Delay(100);
                    switchView.ThumbDrawable.SetColorFilter(colorCheck.ToAndroid(), PorterDuff.Mode.Multiply);
                };
            }

            return view;
        }
    }
}
