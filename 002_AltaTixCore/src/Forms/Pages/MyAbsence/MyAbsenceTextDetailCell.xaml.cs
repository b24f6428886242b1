/*
 * Shows a title and a detail string as one view. Each is a one-way bindable string property, and
 * each setter returns without storing when the new value is ordinal-equal to the current one.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AltaTix.Core.Forms.Pages.MyAbsence
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyAbsenceTextDetailCell : ContentView
	{
		/// <summary>
		/// Registered under the name "Title" with a null default.
		/// </summary>
		public static readonly BindableProperty TitleProperty = BindableProperty.Create(
			propertyName: "Title",
			returnType: typeof(string),
			declaringType: typeof(MyAbsenceTextDetailCell),
			defaultValue: default(string),
			defaultBindingMode: BindingMode.OneWay);

		public static readonly BindableProperty DetailProperty = BindableProperty.Create(
			propertyName: "Detail",
			returnType: typeof(string),
			declaringType: typeof(MyAbsenceTextDetailCell),
			defaultValue: default(string),
			defaultBindingMode: BindingMode.OneWay);

		public MyAbsenceTextDetailCell ()
        {
			InitializeComponent();
		}

		public string Title 
		{ 
			get { return (string)GetValue(TitleProperty); } 
			set 
			{ 
				// The ordinal comparison treats two nulls as equal, so assigning null to an unset
				// Title does nothing.
				if (string.Equals(Title, value, System.StringComparison.Ordinal))
					return;	
				
				SetValue(TitleProperty, value); 
				OnPropertyChanged();
			} 
		}

		public string Detail 
		{ 
			get { return (string)GetValue(DetailProperty); } 
			set 
			{ 
				if (string.Equals(Detail, value, System.StringComparison.Ordinal))
					return;	
				
				SetValue(DetailProperty, value); 
				// Because it is called from the setter, the caller's member name makes this raise
				// the change for "Detail".
				OnPropertyChanged();
			} 
		}
    }
}
