/*
 * Dark-theme resource dictionary; InitializeComponent loads its styles from the paired XAML.
 */
using Xamarin.Forms;


namespace AltaTix.Core.Forms.Styles
{
    public partial class StylesDark : ResourceDictionary
    {
        public StylesDark()
        {
            InitializeComponent();
        }
    }
}
