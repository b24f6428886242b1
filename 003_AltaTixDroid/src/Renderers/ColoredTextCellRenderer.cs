/*
 * Android cell renderer that paints a ColoredTextCell's row in its BackgroundColor and picks black
 * or white text for contrast. GetCellCore stores the native row and its cell in the two fields and
 * colors them at once. Later BackgroundColor changes recolor the row through the same UpdateUi
 * path, so it must follow at least one GetCellCore call.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using System.ComponentModel;
using AltaTix.Core.Forms.Controls;
using AltaTix.Core.Forms.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportCell(typeof(ColoredTextCell), typeof(AltaTix.Droid.Renderers.ColoredTextCellRenderer))]

namespace AltaTix.Droid.Renderers
{
   public class ColoredTextCellRenderer : TextCellRenderer
    {
        /// <summary>
        /// The most recently created native row and its cell. Both are overwritten on each
        /// GetCellCore call, and UpdateUi only ever colors this stored row.
        /// </summary>
        private LinearLayout lastUiCell;
        private ColoredTextCell lastColoredCell;

        protected override void OnCellPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            base.OnCellPropertyChanged(sender, args);
            if (args.PropertyName == ColoredTextCell.BackgroundColorProperty.PropertyName)
            {
                // Until GetCellCore has produced a row there is nothing to recolor, so the change
                // is ignored.
                if (lastUiCell != null)
                {
                    // If the sender is not a ColoredTextCell, the stored cell is kept.
                    lastColoredCell = sender as ColoredTextCell ?? lastColoredCell;
                    UpdateUi();
                }
            }
        }

        private void UpdateUi()
        {
            if (lastUiCell == null)
            {
                return;
            }

            // A Default background leaves the row and its text in the platform's own colors.
            if (lastColoredCell == null || lastColoredCell.BackgroundColor == Xamarin.Forms.Color.Default)
            {
                return;
            }

            lastUiCell.SetBackgroundColor(lastColoredCell.BackgroundColor.ToAndroid());
            // For example, a bright background such as yellow gets black text, and a dark one such
            // as navy gets white text.
            Xamarin.Forms.Color textColor =
                ContrastColorConverter.IsBrightColor(lastColoredCell.BackgroundColor) ? Xamarin.Forms.Color.Black : Xamarin.Forms.Color.White;

            // Child 1 of the row is expected to be a LinearLayout whose children 0 and 1 hold the
            // primary and secondary text. If the layout differs, the casts give null and that text
            // keeps its color.
            var textLayout = lastUiCell.GetChildAt(1) as LinearLayout;
            var primary = textLayout?.GetChildAt(0) as TextView;
            var secondary = textLayout?.GetChildAt(1) as TextView;

            if (primary != null)
            {
                primary.SetTextColor(textColor.ToAndroid());
            }

            if (secondary == null)
            {
                return;
            }    
           
            secondary.SetTextColor(textColor.ToAndroid());
        }

        protected override global::Android.Views.View GetCellCore(Xamarin.Forms.Cell item, 
            global::Android.Views.View convertView, ViewGroup parent, Context context)
        {
            // The cast assumes that the base TextCellRenderer returns a LinearLayout.
            lastUiCell = (LinearLayout)base.GetCellCore(item, convertView, parent, context);
            lastColoredCell = item as ColoredTextCell;
            UpdateUi();

            return lastUiCell;
        }
    }
}
