/*
 * Holds the hub's reply to registration: the author, a status and a confirmation URL, all kept as
 * plain text.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace WOMapper.Services
{
    public sealed partial class AnnotationHubRegisterResponse
    {
        [JsonPropertyName("author")]
        public string Author { get; set; } = string.Empty;

        [JsonPropertyName("status")]
        public string Status { get; set; } = string.Empty;

        [JsonPropertyName("confirmation_url")]
        public string ConfirmationUrl { get; set; } = string.Empty;

        /// <summary>
        /// Blank input or a JSON null literal gives an all-empty instance, so callers get a
        /// non-null object even for an empty success body.
        /// </summary>
        public static AnnotationHubRegisterResponse FromJson(string? json)
        {
            if (string.IsNullOrWhiteSpace(json))
            {
                return new AnnotationHubRegisterResponse();
            }

            return JsonSerializer.Deserialize<AnnotationHubRegisterResponse>(json) ?? new AnnotationHubRegisterResponse();
        }
    }
}
