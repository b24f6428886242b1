using System.Collections.Generic;
using UMS.Data.Models;
using Xamarin.Forms;

namespace AltaTix.Core.ViewModels.SchoolInfo
{
    /// <summary>
    /// One node of the school information tree: a heading (no text) or an entry whose text can be opened.
    /// </summary>
    public class SchoolInfoItemWrap : ISchoolInfoItem
    {
        private readonly SchoolInformationItem model;

        public SchoolInfoItemWrap(SchoolInformationItem model, int level)
        {
            this.model = model;
            Indent = new Thickness(16 + 20 * level, 12, 16, 12);
        }

        public int Id => model.Id;

        public int ParentId => model.ParentId;

        public string Title => model.Title;

        public string Text => model.Text;

        public Thickness Indent { get; }

        public FontAttributes TitleFont => CanBeSelected() ? FontAttributes.None : FontAttributes.Bold;

        /// <summary>
        /// On a tab (a top-level item): every item below it, depth first, each after its parent.
        /// </summary>
        public List<SchoolInfoItemWrap> Items { get; } = new List<SchoolInfoItemWrap>();

        public bool CanBeSelected() => !string.IsNullOrEmpty(Text);
    }
}
