// Stands in for the maker's token claim shapes (UMS.Data.Models): audiences as role names, or as UserTypes.
using System.Collections.Generic;
using UMS.Common;

namespace UMS.Data.Models
{
    public class JwtSecurityToken
    {
        public string name { get; set; }
        public List<string> aud { get; set; }
    }

    public class Token
    {
        public string name { get; set; }
        public List<UserTypes> aud { get; set; }
    }
}
