// Stand-in for the annotation hub web service that WOMapper's AnnotationHubClient talks to, which
// can't be had here. A small in-memory service on ASP.NET Core's own web server, started with
// `dotnet run --project stubs/AnnotationHub -- --urls http://127.0.0.1:5287`. It does the hub's
// work in the shapes the client sends and reads: register with a confirmation URL, confirm, login
// with a bearer token, maps, authors, export and import of Base64 GZip annotation lists. Every
// error is a non-success status with {"error":{"message":"…"}}. Nothing is kept after it stops.
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

var builder = WebApplication.CreateBuilder(args);
var app = builder.Build();

var authors = new Dictionary<string, HubAuthor>(StringComparer.OrdinalIgnoreCase);
var tokens = new Dictionary<string, string>();
var annotations = new Dictionary<string, JsonObject>();
var gate = new object();

IResult Error(int status, string message) =>
    Results.Json(new { error = new { message } }, statusCode: status);

string Hash(string password) => Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes(password)));

string Text(JsonObject body, string name) => body[name]?.GetValue<string>() ?? string.Empty;

app.MapPost("/register", (JsonObject body, HttpRequest request) =>
{
    string author = Text(body, "author"), password = Text(body, "password"), email = Text(body, "email");
    if (string.IsNullOrWhiteSpace(author) || string.IsNullOrWhiteSpace(password) || string.IsNullOrWhiteSpace(email))
    {
        return Error(400, "author, password and email are required.");
    }

    lock (gate)
    {
        string status = "pending_confirmation";
        if (!authors.TryGetValue(author, out var existing))
        {
            existing = new HubAuthor(author, Hash(password), email, Text(body, "avatar_base64"), Convert.ToHexString(RandomNumberGenerator.GetBytes(16)));
            authors[author] = existing;
            status = "registered";
        }
        else if (existing.PasswordHash != Hash(password))
        {
            return Error(401, "Wrong password for this author.");
        }
        else if (existing.Confirmed)
        {
            return Results.Json(new { author = existing.Name, status = "matched", confirmation_url = string.Empty });
        }

        string url = $"{request.Scheme}://{request.Host}{request.PathBase}/confirm?token={existing.ConfirmationToken}";
        return Results.Json(new { author = existing.Name, status, confirmation_url = url });
    }
});

app.MapGet("/confirm", (string token) =>
{
    lock (gate)
    {
        var author = authors.Values.FirstOrDefault(a => a.ConfirmationToken == token);
        if (author == null)
        {
            return Error(404, "Unknown confirmation token.");
        }

        author.Confirmed = true;
        return Results.Text($"Email confirmed for '{author.Name}'. You can log in now.");
    }
});

app.MapPost("/login", (JsonObject body) =>
{
    lock (gate)
    {
        if (!authors.TryGetValue(Text(body, "author"), out var author) || author.PasswordHash != Hash(Text(body, "password")))
        {
            return Error(401, "Unknown author or wrong password.");
        }

        if (!author.Confirmed)
        {
            return Error(403, "Confirm your email before logging in.");
        }

        string token = Convert.ToHexString(RandomNumberGenerator.GetBytes(32));
        tokens[token] = author.Name;
        return Results.Json(new { status = "ok", author = author.Name, access_token = token, expires_at = DateTime.UtcNow.AddHours(12).ToString("o") });
    }
});

app.MapGet("/maps", () =>
{
    lock (gate)
    {
        var maps = annotations.Values.Select(a => a["MapName"]?.GetValue<string>() ?? string.Empty)
            .Where(m => m.Length > 0).Distinct(StringComparer.OrdinalIgnoreCase).OrderBy(m => m).ToList();
        return Results.Json(new { maps });
    }
});

app.MapGet("/authors", () =>
{
    lock (gate)
    {
        return Results.Json(new { authors = authors.Values.OrderBy(a => a.Name).Select(a => new { name = a.Name, avatar_base64 = a.AvatarBase64 }).ToList() });
    }
});

app.MapGet("/export", (string? mapName, string? author) =>
{
    lock (gate)
    {
        var selected = annotations.Values
            .Where(a => string.IsNullOrWhiteSpace(mapName) || string.Equals(a["MapName"]?.GetValue<string>(), mapName, StringComparison.OrdinalIgnoreCase))
            .Where(a => string.IsNullOrWhiteSpace(author) || string.Equals(a["Author"]?.GetValue<string>(), author, StringComparison.OrdinalIgnoreCase))
            .Select(a => a.DeepClone()).ToArray();
        using var buffer = new MemoryStream();
        using (var gzip = new GZipStream(buffer, CompressionMode.Compress))
        {
            gzip.Write(Encoding.UTF8.GetBytes(new JsonArray(selected).ToJsonString()));
        }

        return Results.Json(new { count = selected.Length, data = Convert.ToBase64String(buffer.ToArray()) });
    }
});

app.MapPost("/import", (JsonObject body, HttpRequest request) =>
{
    string header = request.Headers.Authorization.ToString();
    string token = header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? header.Substring(7).Trim() : string.Empty;
    lock (gate)
    {
        if (!tokens.TryGetValue(token, out var tokenAuthor) || !string.Equals(tokenAuthor, Text(body, "author"), StringComparison.OrdinalIgnoreCase))
        {
            return Error(401, "Log in as this author before importing.");
        }

        JsonArray incoming;
        try
        {
            using var gzip = new GZipStream(new MemoryStream(Convert.FromBase64String(Text(body, "data"))), CompressionMode.Decompress);
            incoming = JsonNode.Parse(gzip)?.AsArray() ?? new JsonArray();
        }
        catch (Exception ex) when (ex is FormatException or InvalidDataException or JsonException)
        {
            return Error(400, "data is not a Base64 GZip annotation list.");
        }

        bool persist = body["persist"]?.GetValue<bool>() ?? false;
        int stored = 0;
        foreach (var annotation in incoming.OfType<JsonObject>())
        {
            string id = annotation["id"]?.GetValue<string>() ?? string.Empty;
            if (persist && id.Length > 0)
            {
                annotations[id] = (JsonObject)annotation.DeepClone();
                stored++;
            }
        }

        return Results.Json(new { received = incoming.Count, stored });
    }
});

app.Run();

class HubAuthor(string name, string passwordHash, string email, string avatarBase64, string confirmationToken)
{
    public string Name { get; } = name;
    public string PasswordHash { get; } = passwordHash;
    public string Email { get; } = email;
    public string AvatarBase64 { get; } = avatarBase64;
    public string ConfirmationToken { get; } = confirmationToken;
    public bool Confirmed { get; set; }
}
