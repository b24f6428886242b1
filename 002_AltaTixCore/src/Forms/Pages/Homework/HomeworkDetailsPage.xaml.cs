/*
 * Shows one homework item through a view model taken from the resolver. When that model allows
 * changes, the page adds an edit toolbar button. Links tapped in its web view open outside the
 * page. The edit button pushes an update page that starts from the selected timetable item.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using AltaTix.Core.Interfaces;
using AltaTix.Core.ViewModels.Homework;

namespace AltaTix.Core.Forms.Pages.Homework
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class HomeworkDetailsPage
  {
    private readonly IResolver resolver;

    public HomeworkDetailsPage(IResolver resolver)
    {
      this.resolver = resolver;
      // Must run before the binding context is set, because setting it calls
      // OnBindingContextChanged, which uses the BtnEditHomework control this creates.
      InitializeComponent();
      BindingContext = resolver.Get<HomeworkItemViewModel>();
    }

    protected override void OnBindingContextChanged()
    {
      base.OnBindingContextChanged();

      if (!ViewModel.CanChangeHomework)
      {
        return;
      }

      // Guards against adding the button twice when the binding context changes more than once.
      if (!ToolbarItems.Contains(BtnEditHomework))
      {
        ToolbarItems.Add(BtnEditHomework);
      }
    }

    public HomeworkItemViewModel ViewModel => BindingContext as HomeworkItemViewModel;

    private void WebView_OnNavigating(object sender, WebNavigatingEventArgs e)
    {
      AltaTix.LogAnalytic("HomeworkDetail Opening link", new System.Collections.Generic.Dictionary<string, string>());

      // The "http" prefix also matches "https"; other schemes keep loading in the web view.
      if (e.Url.StartsWith("http"))
      {
        try
        {
          Device.OpenUri(new Uri(e.Url));
        }
        catch (System.Exception)
        {
        }

        // Navigation is cancelled even when opening the URI throws.
        e.Cancel = true;
      }
      else if (e.Url.StartsWith("mailto:"))
      {
        try
        {
          Device.OpenUri(new Uri(e.Url));
        }
        catch (System.Exception)
        {
        }

        e.Cancel = true;
      }
    }

    private async void BtnEditHomework_OnClicked(object sender, EventArgs e)
    {
      // Checks the permission again before opening the edit page.
      if (!ViewModel.CanChangeHomework)
      {
        return;
      }

      AltaTix.LogAnalytic("HomeworkDetail EditButton clicked", new System.Collections.Generic.Dictionary<string, string>());

      var page = resolver.Get<HomeworkUpdatePage>();
      page.ViewModel.Init(ViewModel.SelectedTimetableItem);
      await Navigation.PushAsync(page);
    }
  }
}
