/*
 * Body posted to the import path, carrying author, password and data; Persist defaults to true.
 */
using System.Text.Json.Serialization;

namespace WOMapper.Services
{
    public sealed partial class AnnotationHubImportRequest
    {
        [JsonPropertyName("author")]
        public string Author { get; set; } = string.Empty;

        [JsonPropertyName("password")]
        public string Password { get; set; } = string.Empty;

        [JsonPropertyName("persist")]
        public bool Persist { get; set; } = true;

        [JsonPropertyName("data")]
        public string Data { get; set; } = string.Empty;
    }
}
