// Stands in for a user account of the school server. Partial: an area may add the user's own state.
using System.Collections.Generic;
using Newtonsoft.Json;
using UMS.Common;
using UMS.Data.Models.App;

namespace UMS.SchoolLogic
{
    [JsonObject(MemberSerialization.OptIn)]
    public partial class User
    {
        [JsonProperty] public string Name;
        [JsonProperty] public string Password;
        [JsonProperty] public bool MustChangePassword;
        [JsonProperty] public List<UserTypes> Roles = new List<UserTypes>();
        [JsonProperty] public UserVariablesApp UserVariables = new UserVariablesApp();
        [JsonProperty] public List<AppTokenItem> AppTokens = new List<AppTokenItem>();

        public bool IsEmployee => Roles.Contains(UserTypes.Employee);
    }
}
