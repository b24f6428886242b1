// Stands in for the maker's UMS.Data.Models.LstItem: a text/value pair of a list.
namespace UMS.Data.Models
{
    public class LstItem
    {
        public string Text { get; set; }
        public string Value { get; set; }
    }
}
