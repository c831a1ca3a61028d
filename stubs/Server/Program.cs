// Stand-in for the app's web service (getid.php, uri.php, icon.php), written from the app's calls.
// Start: dotnet run --project stubs/Server -- --urls http://127.0.0.1:5080 [--records FILE]
// It keeps its records in a JSON file that survives its restart and prints a line per request.
using System.Text.Json;

WebApplication app = WebApplication.Create(args);
string file = app.Configuration["records"] ?? "records.json";
Dictionary<string, Device> devices = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, Device>>(File.ReadAllText(file)) : new();

// Runs a change of the records under their lock and saves them.
string Change(Func<string> change)
{
    lock (devices)
    {
        string answer = change();
        File.WriteAllText(file, JsonSerializer.Serialize(devices));
        return answer;
    }
}

app.Use(async (context, next) =>
{
    await next();
    Console.WriteLine($"{context.Request.Method} {context.Request.Path} {context.Response.StatusCode}");
});

// u device id, v version, t trial 0/1: the device's ID, the same one again for a known device
app.MapPost("/getid.php", (HttpRequest request) => Change(() =>
{
    IFormCollection form = request.Form;
    KeyValuePair<string, Device> known = devices.FirstOrDefault(d => d.Value.DeviceId == form["u"]);
    string id = known.Key ?? Guid.NewGuid().ToString("N");
    devices[id] = (known.Value ?? new Device { DeviceId = form["u"] }) with { Version = form["v"], Trial = form["t"] == "1" };
    return id;
}));

// u ID, c channel URI, n name, t theme, trial
app.MapPost("/uri.php", (HttpRequest request) => Change(() =>
{
    IFormCollection form = request.Form;
    if (!devices.TryGetValue(form["u"].ToString(), out Device device))
    {
        return "UNKNOWN ID";
    }
    devices[form["u"]] = device with { ChannelUri = form["c"], Name = form["n"], Theme = int.Parse(form["t"]), Trial = form["trial"] == "True" };
    return "OK";
}));

// u ID, d base64 of the photo (PNG or JPEG)
app.MapPost("/icon.php", (HttpRequest request) => Change(() =>
{
    IFormCollection form = request.Form;
    byte[] image = new byte[form["d"].ToString().Length];
    if (!devices.TryGetValue(form["u"].ToString(), out Device device))
    {
        return "UNKNOWN ID";
    }
    if (!Convert.TryFromBase64String(form["d"], image, out int length) || !(image.AsSpan().StartsWith(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }) || image.AsSpan().StartsWith(new byte[] { 0xFF, 0xD8, 0xFF })))
    {
        return "NO IMAGE";
    }
    devices[form["u"]] = device with { Icon = Convert.ToBase64String(image, 0, length) };
    return "OK";
}));

app.Run();

record Device
{
    public string DeviceId { get; init; }
    public string Version { get; init; }
    public bool Trial { get; init; }
    public string ChannelUri { get; init; }
    public string Name { get; init; }
    public int Theme { get; init; }
    public string Icon { get; init; }
}
