// Stands in for the maker's UMS.Common.UserTypes: the roles a token's "aud" claim names.
namespace UMS.Common
{
    public enum UserTypes
    {
        Student,
        Employee
    }
}
