/*
 * Holds the hub's export reply: an entry count and the exported data as one string. FromJson turns
 * null, blank text or a JSON null literal into an empty instance rather than null.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace WOMapper.Services
{
    public sealed partial class AnnotationHubExportResponse
    {
        [JsonPropertyName("count")]
        public int Count { get; set; }

        [JsonPropertyName("data")]
        public string Data { get; set; } = string.Empty;

        public static AnnotationHubExportResponse FromJson(string? json)
        {
            if (string.IsNullOrWhiteSpace(json))
            {
                return new AnnotationHubExportResponse();
            }

            return JsonSerializer.Deserialize<AnnotationHubExportResponse>(json) ?? new AnnotationHubExportResponse();
        }
    }
}
