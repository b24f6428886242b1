// Stands in for the maker's UMS.Data.Models of links, library loans, vouchers and school information.
using System;

namespace UMS.Data.Models
{
    public class LinkItem
    {
        public int Id { get; set; }
        public string LinkText { get; set; }
        public string Url { get; set; }
        public string PicturePath { get; set; }
        public bool Picture => !string.IsNullOrEmpty(PicturePath);
    }

    /// <summary>A borrowed item of the school library; Recalled when the library wants it back early.</summary>
    public class LendingItem
    {
        public string Title { get; set; }
        public string SubTitle { get; set; }
        public string Edition { get; set; }
        public string Author { get; set; }
        public string Publisher { get; set; }
        public bool Recalled { get; set; }
    }

    public class VoucherItem
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public DateTime ValidFrom { get; set; }
        public DateTime ValidTo { get; set; }
    }

    /// <summary>One node of the school information tree (ParentId 0 = top level); Text is empty on a heading.</summary>
    public class SchoolInformationItem
    {
        public int Id { get; set; }
        public int ParentId { get; set; }
        public string Title { get; set; }
        public string Text { get; set; }
    }
}
