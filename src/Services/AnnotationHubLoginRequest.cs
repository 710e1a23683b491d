/*
 * Body posted to the login path with author and password, both empty by default.
 */
using System.Text.Json.Serialization;

namespace WOMapper.Services
{
    public sealed partial class AnnotationHubLoginRequest
    {
        [JsonPropertyName("author")]
        public string Author { get; set; } = string.Empty;

        [JsonPropertyName("password")]
        public string Password { get; set; } = string.Empty;
    }
}
