using AltaTix.Core.Forms.Controls;
using Xamarin.Forms;

namespace AltaTix.Core.Forms.Pages.AbsenceStatistic
{
    /// <summary>
    /// One legend entry of the absence chart: a status dot, the status label (Title) and its share (Text).
    /// </summary>
    public abstract class AbsenceStatusItem : ContentView
    {
        private readonly CircleView circle = new CircleView { VerticalOptions = LayoutOptions.Center };
        private readonly Label title = new Label();
        private readonly Label text = new Label { FontAttributes = FontAttributes.Bold };

        protected AbsenceStatusItem(bool circleOnRight)
        {
            var labels = new StackLayout
            {
                Children = { title, text },
                HorizontalOptions = circleOnRight ? LayoutOptions.EndAndExpand : LayoutOptions.StartAndExpand
            };
            title.HorizontalTextAlignment = text.HorizontalTextAlignment = circleOnRight ? TextAlignment.End : TextAlignment.Start;
            var row = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 8 };
            if (circleOnRight) row.Children.Add(labels);
            row.Children.Add(circle);
            if (!circleOnRight) row.Children.Add(labels);
            Content = row;
        }

        public string Title
        {
            get => title.Text;
            set => title.Text = value;
        }

        public string Text
        {
            get => text.Text;
            set => text.Text = value;
        }

        public Color CircleColor
        {
            get => circle.Color;
            set => circle.Color = value;
        }
    }

    /// <summary>A legend entry for the left column: dot, then text.</summary>
    public class AbsenceStatusItemLeft : AbsenceStatusItem
    {
        public AbsenceStatusItemLeft() : base(false)
        {
        }
    }

    /// <summary>A legend entry for the right column: text, then dot.</summary>
    public class AbsenceStatusItemRight : AbsenceStatusItem
    {
        public AbsenceStatusItemRight() : base(true)
        {
        }
    }
}
