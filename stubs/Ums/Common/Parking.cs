// Stands in for the maker's UMS.Common.Parking: the parking systems a school can use.
namespace UMS.Common
{
    public enum Parking
    {
        NationalParkings,
        Apcoa
    }
}
