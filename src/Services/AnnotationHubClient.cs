/*
 * Talks to the annotation hub over HTTP to list maps and authors, download exports, upload
 * annotations, register authors and log in. Every call uses one shared static HttpClient whose
 * base address comes from the HubBaseUrl setting, so each request path is relative. Each public
 * method sends through SendAsyncWithHandling, which turns timeouts and transport failures into
 * InvalidOperationException naming the path. The response then goes to EnsureHubSuccessAsync,
 * which returns the body text on success or throws with the hub's error message, and the matching
 * response type's FromJson parses that text.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.Json;
using System.Text;
using System.Threading.Tasks;

namespace WOMapper.Services
{
    internal sealed class AnnotationHubClient : IAnnotationHubClient
    {
        /// <summary>
        /// Built once, when the type is initialized. A later change to HubBaseUrl shows in BaseUrl
        /// but does not move the requests.
        /// </summary>
        private static readonly HttpClient HubHttpClient = CreateHubHttpClient();

        /// <summary>
        /// The class has no instance fields, so this one shared instance serves every caller.
        /// </summary>
        public static IAnnotationHubClient Default { get; } = new AnnotationHubClient();

        public string BaseUrl => Properties.Settings.Default.HubBaseUrl;

        public Task<AnnotationHubStringListResponse> GetMapsAsync()
        {
            return GetStringListAsync("maps");
        }

        public Task<AnnotationHubAuthorsResponse> GetAuthorsAsync()
        {
            return GetAuthorsResponseAsync("authors");
        }

        public async Task<AnnotationHubExportResponse> GetExportAsync(string mapName, string author)
        {
            var requestUri = BuildExportRequestUri(mapName, author);
            using var response = await SendAsyncWithHandling(() => HubHttpClient.GetAsync(requestUri), requestUri);
            return AnnotationHubExportResponse.FromJson(await EnsureHubSuccessAsync(response));
        }

        public async Task UploadAnnotationsAsync(AnnotationHubImportRequest request, string accessToken)
        {
            // A null request is sent as a default one: empty author, password and data, with
            // persist set to true.
            var requestJson = JsonSerializer.Serialize(request ?? new AnnotationHubImportRequest());
            // A per-request message is built so the Authorization header goes only on this request
            // and not on the shared client's default headers.
            using var message = new HttpRequestMessage(HttpMethod.Post, "import");
            using var content = new StringContent(requestJson, Encoding.UTF8, "application/json");
            message.Content = content;
            // A blank token sends the request without any Authorization header.
            if (!string.IsNullOrWhiteSpace(accessToken))
            {
                message.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
            }

            // An HttpRequestMessage can be sent only once; SendAsyncWithHandling calls the lambda
            // exactly once.
            using var response = await SendAsyncWithHandling(() => HubHttpClient.SendAsync(message), "import");
            // The body is discarded; this call is made only so that a failure status throws.
            await EnsureHubSuccessAsync(response);
        }

        public async Task<AnnotationHubRegisterResponse> RegisterAuthorAsync(AnnotationHubRegisterRequest request)
        {
            var requestJson = JsonSerializer.Serialize(request ?? new AnnotationHubRegisterRequest());
            using var content = new StringContent(requestJson, Encoding.UTF8, "application/json");
            using var response = await SendAsyncWithHandling(() => HubHttpClient.PostAsync("register", content), "register");
            return AnnotationHubRegisterResponse.FromJson(await EnsureHubSuccessAsync(response));
        }

        public async Task<AnnotationHubLoginResponse> LoginAsync(AnnotationHubLoginRequest request)
        {
            var requestJson = JsonSerializer.Serialize(request ?? new AnnotationHubLoginRequest());
            using var content = new StringContent(requestJson, Encoding.UTF8, "application/json");
            using var response = await SendAsyncWithHandling(() => HubHttpClient.PostAsync("login", content), "login");
            return AnnotationHubLoginResponse.FromJson(await EnsureHubSuccessAsync(response));
        }

        private static HttpClient CreateHubHttpClient()
        {
            // The 15-second timeout applies to every request. The setting must be an absolute URI,
            // or the Uri constructor throws during type initialization. Relative paths resolve
            // against this base, so without a trailing slash the base's last segment is replaced:
            // a base ending in api would have api replaced by maps.
            return new HttpClient
            {
                BaseAddress = new Uri(Properties.Settings.Default.HubBaseUrl, UriKind.Absolute),
                Timeout = TimeSpan.FromSeconds(15)
            };
        }

        /// <summary>
        /// Taking a factory means the send starts inside the try, so its exceptions are caught
        /// here.
        /// </summary>
        private static async Task<HttpResponseMessage> SendAsyncWithHandling(Func<Task<HttpResponseMessage>> sendFunc, string requestPath)
        {
            try
            {
                return await sendFunc();
            }
            catch (TaskCanceledException ex)
            {
                // No caller passes a cancellation token, so a cancellation here is taken to be the
                // client timeout.
                throw new InvalidOperationException($"Request to hub timed out while accessing '{requestPath}'. Consider increasing the hub client timeout or verifying network connectivity.", ex);
            }
            catch (HttpRequestException ex)
            {
                // Only transport failures land here; an HTTP error status does not throw until
                // EnsureHubSuccessAsync.
                throw new InvalidOperationException($"Request to hub failed for '{requestPath}': {ex.Message}", ex);
            }
        }

        private static async Task<AnnotationHubStringListResponse> GetStringListAsync(string requestUri)
        {
            using var response = await SendAsyncWithHandling(() => HubHttpClient.GetAsync(requestUri), requestUri);
            return AnnotationHubStringListResponse.FromJson(await EnsureHubSuccessAsync(response));
        }

        private static async Task<AnnotationHubAuthorsResponse> GetAuthorsResponseAsync(string requestUri)
        {
            using var response = await SendAsyncWithHandling(() => HubHttpClient.GetAsync(requestUri), requestUri);
            return AnnotationHubAuthorsResponse.FromJson(await EnsureHubSuccessAsync(response));
        }

        private static async Task<string> EnsureHubSuccessAsync(HttpResponseMessage response)
        {
            // The body is read before the status check so that an error response can supply its
            // own message.
            var json = response.Content == null
                ? string.Empty
                : await response.Content.ReadAsStringAsync();

            if (response.IsSuccessStatusCode)
            {
                return json;
            }

            // For example, a 404 with no JSON error body throws with the reason phrase, such as
            // "Not Found".
            throw new InvalidOperationException(GetHubErrorMessage(json, response.ReasonPhrase));
        }

        private static string GetHubErrorMessage(string json, string fallbackMessage)
        {
            // Only a body shaped as an object "error" with a non-blank string "message" is used;
            // any other shape falls through to the fallback.
            if (!string.IsNullOrWhiteSpace(json))
            {
                // Parse failures are swallowed, so a non-JSON error body still yields the reason
                // phrase.
                try
                {
                    using var document = JsonDocument.Parse(json);
                    var root = document.RootElement;
                    if (root.TryGetProperty("error", out var errorElement) && errorElement.ValueKind == JsonValueKind.Object &&
                        errorElement.TryGetProperty("message", out var messageElement) && messageElement.ValueKind == JsonValueKind.String)
                    {
                        var message = messageElement.GetString();
                        if (!string.IsNullOrWhiteSpace(message))
                        {
                            return message;
                        }
                    }
                }
                catch
                {
                }
            }

            // If there is no reason phrase either, a fixed generic message is used.
            return string.IsNullOrWhiteSpace(fallbackMessage) ? "Hub request failed." : fallbackMessage;
        }

        private static string BuildExportRequestUri(string mapName, string author)
        {
            var queryParts = new List<string>();
            if (!string.IsNullOrWhiteSpace(mapName))
            {
                queryParts.Add($"mapName={Uri.EscapeDataString(mapName)}");
            }

            if (!string.IsNullOrWhiteSpace(author))
            {
                queryParts.Add($"author={Uri.EscapeDataString(author)}");
            }

            // Blank arguments are left out. A map name of "A B" with a blank author gives
            // export?mapName=A%20B, and both blank give plain export.
            return queryParts.Count == 0 ? "export" : $"export?{string.Join("&", queryParts)}";
        }
    }
}
