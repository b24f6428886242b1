/*
 * Light-theme resource dictionary; InitializeComponent loads its styles from the paired XAML.
 */
using Xamarin.Forms;


namespace AltaTix.Core.Forms.Styles
{
    public partial class StylesLight : ResourceDictionary
    {
        public StylesLight()
        {
            InitializeComponent();
        }
    }
}
