// Stands in for the school behind the maker's server: the school state in memory, loaded from the embedded seed
// (Seed/<layer>/*.json, merged in order; dates as day offsets from today), and the one dispatch that the server
// stand-in (over HTTP) and FakeWebService (in-process) both use. Partial: each area adds its state and calls in
// School.<Area>.cs; a call is a public instance method returning Reply, bound by name from the request arguments,
// and a parameter of type User makes it need a valid token.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UMS.Data.Api.Helpers;
using UMS.Data.Api.Resources;

namespace UMS.SchoolLogic
{
    [JsonObject(MemberSerialization.OptIn)]
    public partial class School
    {
        [JsonProperty] public string TokenSecret;
        [JsonProperty] public DateTime FrontendBuildDate;
        [JsonProperty] public int FrontendBuildNo;
        [JsonProperty] public List<User> Users = new List<User>();
        [JsonProperty] public List<ChangelogEntry> Changelog = new List<ChangelogEntry>();

        public static School Load(params string[] layers)
        {
            var assembly = typeof(School).GetTypeInfo().Assembly;
            var seed = new JObject();
            foreach (var layer in layers)
            foreach (var name in assembly.GetManifestResourceNames().Where(n => n.StartsWith("UMS.Seed." + layer + ".")).OrderBy(n => n))
                using (var reader = new StreamReader(assembly.GetManifestResourceStream(name)))
                    seed.Merge(JObject.Parse(reader.ReadToEnd()), new JsonMergeSettings { MergeArrayHandling = MergeArrayHandling.Replace });

            var school = new School();
            JsonSerializer.Create(new JsonSerializerSettings
            {
                ObjectCreationHandling = ObjectCreationHandling.Replace,
                Converters = { new SeedDateConverter() }
            }).Populate(seed.CreateReader(), school);
            return school;
        }

        /// <summary>Runs the call named <paramref name="method"/> for the token's user.</summary>
        public static Reply Invoke(School school, string method, string token, string username, JObject args)
        {
            Reply reply;
            lock (school) reply = Run(school, method, token, username, args);
            reply.Version = (int) UmsVersion.Version2;
            reply.Frontend = school.FrontendBuildDate.ToString("yyyy-MM-dd") + "." + school.FrontendBuildNo;
            return reply;
        }

        private static Reply Run(School school, string method, string token, string username, JObject args)
        {
            var call = typeof(School).GetMethod(method, BindingFlags.Public | BindingFlags.Instance);
            if (call == null || call.ReturnType != typeof(Reply)) return Reply.Fail(UMSExceptionCode.InvalidRequest);
            if (username != null && args["username"] == null) args["username"] = username;

            var user = school.UserFromToken(token);
            var parameters = call.GetParameters();
            var values = new object[parameters.Length];
            for (var i = 0; i < parameters.Length; i++)
            {
                var p = parameters[i];
                if (p.ParameterType == typeof(User))
                {
                    if (user == null) return Reply.Fail(UMSExceptionCode.Unauthorized);
                    values[i] = user;
                    continue;
                }

                var arg = args.GetValue(p.Name, StringComparison.OrdinalIgnoreCase);
                try
                {
                    values[i] = arg == null || arg.Type == JTokenType.Null
                        ? (p.ParameterType.GetTypeInfo().IsValueType ? Activator.CreateInstance(p.ParameterType) : null)
                        : arg.ToObject(p.ParameterType);
                }
                catch (Exception e) when (e is JsonException || e is FormatException || e is InvalidCastException || e is OverflowException)
                {
                    return Reply.Fail(UMSExceptionCode.InvalidRequest);
                }
            }

            try
            {
                return (Reply) call.Invoke(school, values);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        /// <summary>The value kept under key, made and kept when there is none yet.</summary>
        private static T Of<T>(Dictionary<string, T> map, string key) where T : new()
        {
            if (!map.TryGetValue(key, out var value)) map[key] = value = new T();
            return value;
        }

        public User FindUser(string username) =>
            Users.FirstOrDefault(u => string.Equals(u.Name, username, StringComparison.OrdinalIgnoreCase));

        /// <summary>header.payload.signature; the payload is base64url JSON {name, aud}, the signature HMAC-SHA256 with TokenSecret.</summary>
        public string IssueToken(User user)
        {
            var head = Base64UrlEncoder.Encode("{\"alg\":\"HS256\",\"typ\":\"JWT\"}") + "." +
                       Base64UrlEncoder.Encode(JsonConvert.SerializeObject(new { name = user.Name, aud = user.Roles.Select(r => r.ToString()) }));
            return head + "." + Sign(head);
        }

        private User UserFromToken(string token)
        {
            var parts = token?.Split('.');
            if (parts?.Length != 3 || parts[2] != Sign(parts[0] + "." + parts[1])) return null;
            return FindUser(JObject.Parse(Base64UrlEncoder.Decode(parts[1])).Value<string>("name"));
        }

        private string Sign(string text)
        {
            using (var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(TokenSecret)))
                return Base64UrlEncoder.Encode(hmac.ComputeHash(Encoding.UTF8.GetBytes(text)));
        }
    }

    public class ChangelogEntry
    {
        public int Id { get; set; }
        public string BuildVersion { get; set; }
        public DateTime ReleaseDate { get; set; }
        public string LogText { get; set; }
    }

    /// <summary>Reads seed dates: a number is days from today (fractions allowed), "N HH:mm" is that time N days from today.</summary>
    internal class SeedDateConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType) => objectType == typeof(DateTime) || objectType == typeof(DateTime?);

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            switch (reader.TokenType)
            {
                case JsonToken.Null: return null;
                case JsonToken.Integer:
                case JsonToken.Float: return DateTime.Today.AddDays(Convert.ToDouble(reader.Value));
                case JsonToken.Date: return (DateTime) reader.Value;
            }

            var parts = ((string) reader.Value).Split(' ');
            return DateTime.Today.AddDays(int.Parse(parts[0])) + (parts.Length > 1 ? TimeSpan.Parse(parts[1]) : TimeSpan.Zero);
        }

        public override bool CanWrite => false;

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => throw new NotSupportedException();
    }
}
