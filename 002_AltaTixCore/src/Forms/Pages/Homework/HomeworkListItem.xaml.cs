/*
 * Shows homework in a web view as a list item and exposes a two-way bindable HasMore flag that
 * tells whether the rendered content is taller than the visible area. The flag is computed when
 * the binding context changes and again whenever the web view reports a new ContentHeight. Tapped
 * http and mailto links are handed to the system instead of loading inside the item.
 */
using System;
using System.ComponentModel;
using AltaTix.Core.Models.Timetable;
using Xamarin.Forms;

namespace AltaTix.Core.Forms.Pages.Homework
{
    public partial class HomeworkListItem : ContentView
    {
        #region Bindable properties

        public static readonly BindableProperty HasMoreProperty = BindableProperty.Create(
            "HasMore", typeof(bool), typeof(HomeworkListItem),
            false, BindingMode.TwoWay);

        #endregion Bindable properties

        public HomeworkListItem()
        {
            InitializeComponent();
        }
        
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // The content height is truncated to int and one unit of slack absorbs rounding. For
            // example, content of 201.7 becomes 201, which is not greater than a height of 200 +
            // 1.
            HasMore = (int)WebHomework.ContentHeight > WebHomework.Height + 1;

            // Unsubscribing first keeps the handler attached only once, even though the binding
            // context can change many times.
            WebHomework.PropertyChanged -= WebHomeworkOnPropertyChanged;
            WebHomework.PropertyChanged += WebHomeworkOnPropertyChanged;
        }

        private void WebHomeworkOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(WebHomework.ContentHeight))
            {
                return;
            }

            HasMore = (int)WebHomework.ContentHeight > WebHomework.Height + 1;

            if (Device.RuntimePlatform == Device.iOS)
            {
                // Setting the tint to transparent and back makes a real change, so the same colour
                // is applied again on iOS.
                var c = ImgMoreIcon.TintColor;
                ImgMoreIcon.TintColor = Color.Transparent;
                ImgMoreIcon.TintColor = c;
            }
        }

        public IHomeworkTimetable ViewModel => BindingContext as IHomeworkTimetable;
        
        public bool HasMore
        {
            get { return (bool)GetValue(HasMoreProperty); }
            set
            {
                // Equal values return early, so OnPropertyChanged fires only on an actual change.
                if (HasMore == value)
                {
                    return;
                }

                SetValue(HasMoreProperty, value);
                OnPropertyChanged();
            }
        }

        private void WebView_OnNavigating(object sender, WebNavigatingEventArgs e)
        {
            // iOS <10 Links are automatically opened on the default browser so cancel all but the special HTML content loading utility
            if (e.Url.StartsWith("http"))
            {
                try
                {
                    Device.OpenUri(new Uri(e.Url));
                }
                catch (Exception)
                {
                    //on some platforms this always seems to fail, although this part seems not to be necessary to begin with
                }
                // Cancelling keeps the homework content in place even when opening the link
                // failed.
                e.Cancel = true;
                return;
            }

            // iOS <10 hack: The default web browser is replaced with a call to Xamarin.Forms.Device.OpenUri(new Uri(link))
            if (e.Url.StartsWith("mailto:"))
            {
                try
                {
                    Device.OpenUri(new Uri(e.Url));
                }
                catch (Exception)
                {
                }
                // Mailto links are also cancelled, and any other scheme falls through and loads
                // normally.
                e.Cancel = true;
            }
        }
    }
}
