// Stands in for the maker's UMS.Data.Api.Resources.Options.PayloadData and UrlParameter: a call's arguments.
// Parameters not marked secret go in the query string; secret ones and Body go in the JSON body.
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace UMS.Data.Api.Resources.Options
{
    public class PayloadData
    {
        public List<UrlParameter> UrlParameters { get; } = new List<UrlParameter>();
        public JObject Body { get; set; } = new JObject();

        public JObject Arguments()
        {
            var args = (JObject) Body.DeepClone();
            foreach (var p in UrlParameters) args[p.Name] = p.Value;
            return args;
        }
    }

    public class UrlParameter
    {
        public UrlParameter(string name, string value, bool secret)
        {
            Name = name;
            Value = value;
            Secret = secret;
        }

        public string Name { get; }
        public string Value { get; }
        public bool Secret { get; }
    }
}
