// Stands in for the maker's school server: POST /api/{Method} runs that call of the school logic (UMS.SchoolLogic) for
// the bearer token's user; GET /api/log is the changelog feed, also reached as an HTTP proxy (absolute-form request
// line). Binds loopback only: dotnet run --project stubs/UmsServer -- --urls http://127.0.0.1:5080
using System.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UMS.SchoolLogic;

var builder = WebApplication.CreateBuilder(args);
builder.Logging.SetMinimumLevel(LogLevel.Warning);
var urls = builder.Configuration["urls"];
if (string.IsNullOrEmpty(urls)) builder.WebHost.UseUrls(urls = "http://127.0.0.1:5080");
if (!AllLoopback(urls.Split(';'))) return Refuse(urls);

var app = builder.Build();
var school = School.Load("school");

app.MapGet("/api/log", () => Results.Text(JsonConvert.SerializeObject(school.Changelog), "application/json"));
app.MapPost("/api/{method}", async (HttpContext context, string method) =>
{
    var request = context.Request;
    var text = await new StreamReader(request.Body).ReadToEndAsync();
    var arguments = text.Trim().Length == 0 ? new JObject()
        : JObject.Load(new JsonTextReader(new StringReader(text)) { DateParseHandling = DateParseHandling.None });
    foreach (var (name, value) in request.Query) arguments[name] = value.ToString();
    var auth = request.Headers.Authorization.ToString();

    var reply = School.Invoke(school, method, auth.StartsWith("Bearer ") ? auth[7..] : null, request.Headers["X-Ums-Username"].FirstOrDefault(), arguments);
    context.Response.StatusCode = (int) reply.HttpStatus;
    context.Response.Headers["X-Ums-Status"] = ((int) reply.Status).ToString();
    context.Response.Headers["X-Ums-Version"] = reply.Version.ToString();
    context.Response.Headers["X-Ums-Frontend"] = reply.Frontend;
    context.Response.ContentType = "application/json";
    await context.Response.WriteAsync(reply.Body);
});

await app.StartAsync();
if (!AllLoopback(app.Urls))
{
    await app.StopAsync();
    return Refuse(string.Join(";", app.Urls));
}
Console.WriteLine("UMS server stand-in listening on " + string.Join(", ", app.Urls));
await app.WaitForShutdownAsync();
return 0;

static bool AllLoopback(IEnumerable<string> addresses) => addresses.All(a =>
    Uri.TryCreate(a.Trim(), UriKind.Absolute, out var uri) &&
    (uri.Host == "localhost" || (IPAddress.TryParse(uri.Host.Trim('[', ']'), out var ip) && IPAddress.IsLoopback(ip))));

static int Refuse(string urls)
{
    Console.Error.WriteLine($"Refusing to listen on {urls}: only loopback addresses (127.0.0.1, [::1], localhost) are allowed.");
    return 1;
}
