// Stands in for Telerik.XamarinForms.Chart (RadPieChart, PieSeries, ChartPalette, data point bindings): Forms views that keep what is set on them, no drawing.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace Telerik.XamarinForms.Chart
{
    /// <summary>
    /// Keeps the palette, series, items source and value bindings without drawing anything. The
    /// chart passes its binding context on as inherited to each series when it is added and to all
    /// series whenever the chart's context changes.
    /// </summary>
    public class PaletteEntry
    {
        public PaletteEntry(Color fillColor, Color strokeColor) { FillColor = fillColor; StrokeColor = strokeColor; }
        public Color FillColor { get; set; }
        public Color StrokeColor { get; set; }
    }

    public class ChartPalette
    {
        public IList<PaletteEntry> Entries { get; } = new List<PaletteEntry>();
    }

    [TypeConverter(typeof(DataPointBindingTypeConverter))]
    public abstract class DataPointBinding
    {
        public abstract object GetValue(object item);
    }

    /// <summary>Reads the named property of a data item ("Value" in XAML becomes one of these).</summary>
    public class PropertyNameDataPointBinding : DataPointBinding
    {
        public PropertyNameDataPointBinding(string propertyName) { PropertyName = propertyName; }
        public string PropertyName { get; }
        public override object GetValue(object item) => item?.GetType().GetProperty(PropertyName)?.GetValue(item);
    }

    public class DataPointBindingTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value) => new PropertyNameDataPointBinding(value);
    }

    public class PieSeries : BindableObject
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(PieSeries));

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataPointBinding ValueBinding { get; set; }
    }

    public class RadPieChart : View
    {
        public static readonly BindableProperty PaletteProperty =
            BindableProperty.Create(nameof(Palette), typeof(ChartPalette), typeof(RadPieChart));

        public RadPieChart()
        {
            Series.CollectionChanged += (s, e) =>
            {
                foreach (PieSeries series in e.NewItems ?? new PieSeries[0]) SetInheritedBindingContext(series, BindingContext);
            };
        }

        public ChartPalette Palette
        {
            get => (ChartPalette)GetValue(PaletteProperty);
            set => SetValue(PaletteProperty, value);
        }

        public ObservableCollection<PieSeries> Series { get; } = new ObservableCollection<PieSeries>();

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            foreach (var series in Series) SetInheritedBindingContext(series, BindingContext);
        }
    }
}
