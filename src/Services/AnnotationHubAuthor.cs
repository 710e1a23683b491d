/*
 * Carries an author's name and Base64 avatar, mapped to the JSON keys name and avatar_base64.
 */
using System.Text.Json.Serialization;

namespace WOMapper.Services
{
    public sealed class AnnotationHubAuthor
    {
        [JsonPropertyName("name")]
        public string Name { get; set; } = string.Empty;

        [JsonPropertyName("avatar_base64")]
        public string AvatarBase64 { get; set; }
    }
}
