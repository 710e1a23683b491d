/*
 * Turns a hub reply into a flat list of non-blank strings. It accepts either a bare JSON array or
 * an object whose first useful array-valued property holds the list. Values is filled only by
 * FromJson through ReadStringArray.
 */
using System.Collections.Generic;
using System.Text.Json;

namespace WOMapper.Services
{
    public sealed partial class AnnotationHubStringListResponse
    {
        public List<string> Values { get; } = new List<string>();

        public static AnnotationHubStringListResponse FromJson(string? json)
        {
            var response = new AnnotationHubStringListResponse();
            if (string.IsNullOrWhiteSpace(json))
            {
                return response;
            }

            // Malformed JSON throws here instead of returning an empty list.
            using var document = JsonDocument.Parse(json);
            if (document.RootElement.ValueKind == JsonValueKind.Array)
            {
                ReadStringArray(document.RootElement, response.Values);
                return response;
            }

            if (document.RootElement.ValueKind == JsonValueKind.Object)
            {
                // Properties are scanned in document order, and the first array that adds at least
                // one string wins. For example, {"x":[],"maps":["A"]} gives ["A"]. An array
                // holding only non-strings adds nothing, so the scan goes on.
                foreach (var property in document.RootElement.EnumerateObject())
                {
                    if (property.Value.ValueKind == JsonValueKind.Array)
                    {
                        ReadStringArray(property.Value, response.Values);
                        if (response.Values.Count > 0)
                        {
                            return response;
                        }
                    }
                }
            }

            // Other root kinds, such as a bare string or number, and objects with no useful array
            // give an empty list.
            return response;
        }

        private static void ReadStringArray(JsonElement arrayElement, List<string> values)
        {
            foreach (var item in arrayElement.EnumerateArray())
            {
                // Non-string items and blank strings are skipped, so ["A", 3, " "] yields just
                // "A".
                if (item.ValueKind == JsonValueKind.String)
                {
                    var value = item.GetString();
                    if (!string.IsNullOrWhiteSpace(value))
                    {
                        values.Add(value!);
                    }
                }
            }
        }
    }
}
