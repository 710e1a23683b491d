/*
 * Body posted to the register path. AvatarBase64 is the only nullable field and stays null unless
 * set; the other three default to empty strings.
 */
using System.Text.Json.Serialization;

namespace WOMapper.Services
{
    public sealed partial class AnnotationHubRegisterRequest
    {
        [JsonPropertyName("author")]
        public string Author { get; set; } = string.Empty;

        [JsonPropertyName("password")]
        public string Password { get; set; } = string.Empty;

        [JsonPropertyName("email")]
        public string Email { get; set; } = string.Empty;

        [JsonPropertyName("avatar_base64")]
        public string? AvatarBase64 { get; set; }
    }
}
