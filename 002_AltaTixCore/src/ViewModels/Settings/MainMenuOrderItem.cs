/*
 * Wraps one menu entry for the reorder list, deriving whether it can move up or down from its
 * position in the owner's Items and re-announcing both whenever that collection changes.
 */
namespace AltaTix.Core.ViewModels.Settings
{
    using UMS.Common.App;

    public class MainMenuOrderItem : ViewModel
    {
        private readonly SettingsMenuOrderViewModel viewModel;

        public MainMenuOrderItem(SettingsMenuOrderViewModel viewModel, MenuType item)
        {
            this.viewModel = viewModel;
            this.Item = item;
            this.viewModel.Items.CollectionChanged += (s, e) =>
            {
                this.OnPropertyChanged(nameof(this.CanMoveUp));
                this.OnPropertyChanged(nameof(this.CanMoveDown));
            };
        }

        public MenuType Item { get; }

        public string Text => this.viewModel.TextSource.GetText($"Menu{this.Item:G}");

        public bool CanMoveUp => this.viewModel.Items.IndexOf(this) > 0;

        /// <summary>
        /// With three items, the last one sits at index 2, and 2 &lt; 2 is false, so it cannot move
        /// down.
        /// </summary>
        public bool CanMoveDown => this.viewModel.Items.IndexOf(this) < this.viewModel.Items.Count - 1;
    }
}
