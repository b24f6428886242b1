/*
 * Any value that is not a sequence of points gives an empty palette rather than null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using AltaTix.Core.ViewModels.AbsenceStudent;
using Telerik.XamarinForms.Chart;

namespace AltaTix.Core.Forms.Converters
{
    /// <summary>The chart's points to its palette: one entry per point, in the point's colour.</summary>
    public class PieChartToChartPaletteConverter : BaseConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var palette = new ChartPalette();
            // Entries are added in point order, so the nth entry carries the nth point's colour,
            // and that colour is passed for both colour arguments.
            foreach (var point in value as IEnumerable<AbsencePieChartDataPoint> ?? Enumerable.Empty<AbsencePieChartDataPoint>())
                palette.Entries.Add(new PaletteEntry(point.Color, point.Color));
            return palette;
        }
    }
}
