using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AltaTix.Core.Forms.Controls
{
	[ContentProperty(nameof(Title))]
	public partial class CardHeader : ContentView
	{
		public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(Element), typeof(CardHeader), null, BindingMode.TwoWay);

		public static readonly BindableProperty HasShadowProperty = BindableProperty.Create(nameof(HasShadow), typeof(bool), typeof(CardHeader), false, BindingMode.TwoWay);

		public CardHeader ()
		{
			InitializeComponent ();

			// Content is replaced on the title view when Title changes, so a newly shown title
			// would otherwise keep its old binding context; it is pushed here on each swap.
			ContentTitle.PropertyChanged += (s, e) => 
			{
				if (e.PropertyName == nameof(Content) && ContentTitle?.Content != null)
					ContentTitle.Content.BindingContext = BindingContext;
			};
		}

		/// <summary>
		/// Title content sits outside the normal inheritance path through the title view, so the
		/// header's context is copied down explicitly.
		/// </summary>
		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();

			if (ContentTitle.Content != null)
				ContentTitle.Content.BindingContext = BindingContext;
		}

		public Element Title
		{
			get { return (Element)GetValue(TitleProperty); }
			set
			{
				// Skips SetValue and the extra change notification when the same element is
				// assigned again.
				if (Element.Equals(Title, value))
					return;
				SetValue(TitleProperty, value);
				OnPropertyChanged(nameof(Title));
			}
		}

		public bool HasShadow
		{
			get { return (bool)GetValue(HasShadowProperty); }
			set
			{
				if (HasShadow == value)
					return;
				SetValue(HasShadowProperty, value);
				OnPropertyChanged(nameof(HasShadow));
			}
		}
    }
}
