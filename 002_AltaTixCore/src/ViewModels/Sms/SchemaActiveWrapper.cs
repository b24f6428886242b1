namespace AltaTix.Core.ViewModels.Sms
{
    using UMS.Data.Models.App;

    /// <summary>
    /// The schema active wrapper.
    /// </summary>
    public class SchemaActiveWrapper : ViewModel
    {
        /// <summary>
        /// The _item.
        /// </summary>
        private SchemaActive _item;

        /// <summary>
        /// The _checked.
        /// </summary>
        private bool _checked;

        /// <summary>
        /// Initializes a new instance of the <see cref="SchemaActiveWrapper"/> class.
        /// </summary>
        /// <param name="item">
        /// The item.
        /// </param>
        public SchemaActiveWrapper(SchemaActive item)
        {
            this.Item = item;
        }

        /// <summary>
        /// Gets the display name.
        /// </summary>
        public string DisplayName => this.Item?.DisplayName;

        /// <summary>
        /// Gets or sets the item.
        /// </summary>
        public SchemaActive Item
        {
            get
            {
                return this._item;
            }

            set
            {
                // Equals skips the notifications when the same item is set again; a null item
                // gives a null DisplayName rather than an exception.
                if (Equals(this._item, value))
                {
                    return;
                }

                this._item = value;
                // DisplayName is derived from Item, so a change to Item also has to notify
                // DisplayName or bound views keep showing the old name.
                this.OnPropertyChanged(nameof(this.DisplayName));
                this.OnPropertyChanged(nameof(Item));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether checked.
        /// </summary>
        public bool Checked
        {
            get
            {
                return this._checked;
            }

            set
            {
                // A repeated value raises nothing, so bindings that set Checked back to its
                // current value do not loop.
                if (this._checked == value)
                {
                    return;
                }

                this._checked = value;
                this.OnPropertyChanged(nameof(Checked));
            }
        }
    }
}
