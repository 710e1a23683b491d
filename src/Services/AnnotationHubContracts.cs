/*
 * Declares the request and response shapes exchanged with an annotation hub service, plus the
 * client interface that carries them. The records are plain property bags for System.Text.Json.
 * Only the authors response has parsing logic, which accepts either a bare array or an object
 * wrapping one.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;

namespace WOMapper.Services
{
	public sealed partial class AnnotationHubStringListResponse
	{
		public bool Ok { get; set; }
		public string? Error { get; set; }
		public string? RawJson { get; set; }
	}

	public sealed class AnnotationHubAuthorsResponse
	{
		public bool Ok { get; set; }
		public List<AnnotationHubAuthor> Authors { get; set; } = new List<AnnotationHubAuthor>();
		public List<string> RegisteredAuthors { get; set; } = new List<string>();
		public string? Error { get; set; }

		/// <summary>
		/// Reads the authors from a bare JSON array or from the first object property holding a
		/// non-empty array, as AnnotationHubStringListResponse does. Blank input gives an empty
		/// response.
		/// </summary>
		public static AnnotationHubAuthorsResponse FromJson(string? json)
		{
			var response = new AnnotationHubAuthorsResponse();
			if (string.IsNullOrWhiteSpace(json))
			{
				return response;
			}

			// Malformed JSON makes Parse throw rather than return an empty response. The document
			// is disposed on return, after GetRawText has copied the chosen array.
			using var document = JsonDocument.Parse(json);
			// Example: {"ok":true,"authors":[...]} yields the authors array. A root [] or an
			// object whose arrays are all empty yields a default element of kind Undefined, so
			// Authors stays empty. Ok and RegisteredAuthors are never set here.
			var arrays = document.RootElement.ValueKind == JsonValueKind.Object
				? document.RootElement.EnumerateObject().Select(p => p.Value)
				: new[] { document.RootElement };
			var authors = arrays.FirstOrDefault(a => a.ValueKind == JsonValueKind.Array && a.GetArrayLength() > 0);
			if (authors.ValueKind == JsonValueKind.Array)
			{
				// Default serializer options are used, so JSON property names must match
				// AnnotationHubAuthor's property names exactly, including case.
				response.Authors = JsonSerializer.Deserialize<List<AnnotationHubAuthor>>(authors.GetRawText()) ?? response.Authors;
			}

			return response;
		}
	}

	public sealed class AnnotationHubRegisteredAuthor
	{
		public string Id { get; set; } = string.Empty;
		public string Username { get; set; } = string.Empty;
		/// <summary>
		/// Kept as the string the service sends, not parsed into a date.
		/// </summary>
		public string CreatedAt { get; set; } = string.Empty;
	}

	public sealed partial class AnnotationHubExportResponse
	{
		public bool Ok { get; set; }
		public string? RawJson { get; set; }
		public string? Error { get; set; }
	}

	public sealed partial class AnnotationHubImportRequest
	{
		public string Version { get; set; } = "women-map-sync-v1";
		public List<string> Maps { get; set; } = new List<string>();
		public List<AnnotationHubPayloadItem> Payload { get; set; } = new List<AnnotationHubPayloadItem>();
		public bool Overwrite { get; set; }
	}

	public sealed class AnnotationHubPayloadItem
	{
		public string Id { get; set; } = string.Empty;
		public string Author { get; set; } = string.Empty;
		public string MapName { get; set; } = string.Empty;
		public string ShardName { get; set; } = string.Empty;
		public string AnnotationTypeLabel { get; set; } = string.Empty;
		/// <summary>
		/// Under default serializer options, these null defaults are written out as JSON null
		/// rather than omitted.
		/// </summary>
		public string? LocationLabel { get; set; } = null;
		public string? Comments { get; set; } = null;
		public string? Date { get; set; } = null;
	}

	public sealed partial class AnnotationHubRegisterRequest
	{
		public string Username { get; set; } = string.Empty;
	}

	public sealed partial class AnnotationHubRegisterResponse
	{
		public bool Ok { get; set; }
		public string? Error { get; set; }
	}

	public sealed partial class AnnotationHubLoginRequest
	{
		public string Username { get; set; } = string.Empty;
	}

	public sealed partial class AnnotationHubLoginResponse
	{
		public bool Ok { get; set; }
		public string? Error { get; set; }
	}

	public interface IAnnotationHubClient
	{
		string BaseUrl { get; }
		Task<AnnotationHubStringListResponse> GetMapsAsync();
		Task<AnnotationHubAuthorsResponse> GetAuthorsAsync();
		Task<AnnotationHubExportResponse> GetExportAsync(string mapName, string author);
		/// <summary>
		/// Unlike the other calls, this one yields no response object, and it is the only one that
		/// takes an access token.
		/// </summary>
		Task UploadAnnotationsAsync(AnnotationHubImportRequest request, string accessToken);
		Task<AnnotationHubRegisterResponse> RegisterAuthorAsync(AnnotationHubRegisterRequest request);
		Task<AnnotationHubLoginResponse> LoginAsync(AnnotationHubLoginRequest request);
	}
}
