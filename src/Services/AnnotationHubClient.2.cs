using System.Collections.Generic;
using System.Text.Json;
using System.Threading.Tasks;

namespace WOMapper.Services
{
	/// <summary>
	/// Values starts empty, so callers can iterate it when nothing fills it.
	/// </summary>
	public sealed class AnnotationHubStringListResponse
	{
		public bool Ok { get; set; }
		public List<string> Values { get; set; } = new List<string>();
		public string? Error { get; set; }
		public string? RawJson { get; set; }
	}

	public sealed class AnnotationHubAuthorsResponse
	{
		public bool Ok { get; set; }
		public List<AnnotationHubRegisteredAuthor> Authors { get; set; } = new List<AnnotationHubRegisteredAuthor>();
		/// <summary>
		/// Holds plain names alongside the fuller Authors records. Both lists start empty.
		/// </summary>
		public List<string> RegisteredAuthors { get; set; } = new List<string>();
		public string? Error { get; set; }
	}

	public sealed class AnnotationHubRegisteredAuthor
	{
		public string Id { get; set; } = string.Empty;
		public string Username { get; set; } = string.Empty;
		public string CreatedAt { get; set; } = string.Empty;
	}

	public sealed class AnnotationHubExportResponse
	{
		public bool Ok { get; set; }
		public string? RawJson { get; set; }
		public string? Error { get; set; }
	}

	public sealed class AnnotationHubImportRequest
	{
		/// <summary>
		/// Format tag sent with every upload unless it is replaced.
		/// </summary>
		public string Version { get; set; } = "women-map-sync-v1";
		public string Author { get; set; } = string.Empty;
		public List<string> Maps { get; set; } = new List<string>();
		public List<AnnotationHubPayloadItem> Payload { get; set; } = new List<AnnotationHubPayloadItem>();
		/// <summary>
		/// False unless set explicitly.
		/// </summary>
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
		/// Optional fields stay null when not supplied.
		/// </summary>
		public string? LocationLabel { get; set; } = null;
		public string? Comments { get; set; } = null;
		public string? Date { get; set; } = null;
	}

	public sealed class AnnotationHubRegisterRequest
	{
		public string Username { get; set; } = string.Empty;
		public string Password { get; set; } = string.Empty;
	}

	public sealed class AnnotationHubRegisterResponse
	{
		public bool Ok { get; set; }
		public string? Error { get; set; }
	}

	public sealed class AnnotationHubLoginRequest
	{
		public string Username { get; set; } = string.Empty;
		public string Password { get; set; } = string.Empty;
	}

	public sealed class AnnotationHubLoginResponse
	{
		public bool Ok { get; set; }
		public string? AccessToken { get; set; }
		public string? Error { get; set; }
	}

	/// <summary>
	/// Client for the annotation hub at BaseUrl. Every call except the upload returns a response
	/// object with Ok and Error.
	/// </summary>
	public interface IAnnotationHubClient
	{
		string BaseUrl { get; }
		Task<AnnotationHubStringListResponse> GetMapsAsync();
		Task<AnnotationHubAuthorsResponse> GetAuthorsAsync();
		Task<AnnotationHubExportResponse> GetExportAsync(string mapName, string author);
		/// <summary>
		/// Returns no response object, so any failure can reach the caller only as an exception.
		/// </summary>
		Task UploadAnnotationsAsync(AnnotationHubImportRequest request, string accessToken);
		Task<AnnotationHubRegisterResponse> RegisterAuthorAsync(AnnotationHubRegisterRequest request);
		Task<AnnotationHubLoginResponse> LoginAsync(AnnotationHubLoginRequest request);
	}
}
