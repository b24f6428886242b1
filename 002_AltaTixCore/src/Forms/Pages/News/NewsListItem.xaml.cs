namespace AltaTix.Core.Forms.Pages.News
{
    /// <summary>
    /// One row of the news list; its BindingContext is a NewsItemWrap.
    /// </summary>
    public partial class NewsListItem
    {
        public NewsListItem()
        {
            InitializeComponent();
        }
    }
}
