/*
 * Defines the map annotation record, a list of annotations that filters, serializes and merges
 * them as JSON (optionally gzip-compressed into Base64), and the enums for annotation kinds and
 * cave tile types. The display image is excluded from JSON, so every path that rebuilds
 * annotations from JSON calls SetImage to restore it. MergeFromCompressedBase64 unwraps its input
 * into MergeFromJson, and SaveToFile writes the unfiltered output of ToJson.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using WOMapper.Cave;

namespace WOMapper.Annotations
{
	[Serializable]
	public class Annotation
	{
		/// <summary>
		/// MergeFromJson uses this identity to decide whether an incoming annotation is already
		/// present; a fresh one is generated unless JSON supplies it.
		/// </summary>
		public Guid id { get; set; } = Guid.NewGuid();
		public string Author { get; set; } = "Unknown";
		public string MapName { get; set; } = string.Empty;
		public DateTime Updated { get; set; } = DateTime.Now;
		public AnnotationEnum Type { get; set; }
		public Point Position { get; set; }
		public string Label { get; set; }
		public string Tag { get; set; } = string.Empty;
		public string Comments { get; set; } = string.Empty;
		public bool ShowInCave { get; set; }
		public bool ShowOnSurface { get; set; } = true;
		[System.Text.Json.Serialization.JsonIgnore]
		public Image Image { get; set; } // Ignored for JSON serialization
		/// <summary>
		/// System.Text.Json can build instances through this single public constructor by matching
		/// its parameters to the same-named properties. Type is assigned before SetImage because
		/// the image is chosen from it.
		/// </summary>
		public Annotation(string author, string mapName, AnnotationEnum type, Point position, string label)
		{
			Author = author;
			MapName = mapName ?? string.Empty;
			Type = type;
			SetImage();
			Position = position;
			Label = label;
		}
		/// <summary>
		/// A Type outside the named members, such as 0 from default(AnnotationEnum), falls through
		/// to the generic image.
		/// </summary>
		public void SetImage()
		{
			// Load corresponding image
			switch (Type)
			{
			case AnnotationEnum.Deed: Image = Properties.Resources.deedi; break;
			case AnnotationEnum.Ruin: Image = Properties.Resources.raunio; break;
			case AnnotationEnum.Mission: Image = Properties.Resources.tolppa; break;
			case AnnotationEnum.Tower: Image = Properties.Resources.torni; break;
			case AnnotationEnum.Vein: Image = Properties.Resources.veini; break;
			case AnnotationEnum.Misc: Image = Properties.Resources.kysymys; break;
			default: Image = Properties.Resources.annotation; break;
			}
		}
		public void Update()
		{
			Updated = DateTime.Now;
		}
	}
	internal class AnnotationList : List<Annotation>
	{
		public AnnotationList()
		{
		}
		public string ToJson(DateTime from, string author)
		{
			// An empty author selects all authors; otherwise the match is exact and
			// case-sensitive, unlike RemoveByAuthor. Passing DateTime.MinValue as from keeps every
			// annotation.
			var filtered = this.Where(s => s.Updated >= from && (s.Author == author || author == "")).ToList();
			return System.Text.Json.JsonSerializer.Serialize(filtered, new System.Text.Json.JsonSerializerOptions { WriteIndented = true });
		}

		public void SaveToFile(string filePath)
		{
			File.WriteAllText(filePath, this.ToJson(DateTime.MinValue, ""));
		}

		public string ToCompressedBase64(DateTime from, string author)
		{
			string json = this.ToJson(from, author);
			byte[] bytes = System.Text.Encoding.UTF8.GetBytes(json);
			using (var ms = new System.IO.MemoryStream())
			{
				// leaveOpen is true so the memory stream outlives the gzip stream, which must be
				// disposed first to flush the final compressed block before ToArray reads it.
				using (var gzip = new System.IO.Compression.GZipStream(ms, System.IO.Compression.CompressionMode.Compress, true))
				{
					gzip.Write(bytes, 0, bytes.Length);
				}
				return Convert.ToBase64String(ms.ToArray());
			}
		}

		public int MergeFromCompressedBase64(string base64, string mapName = "")
		{
			byte[] bytes = Convert.FromBase64String(base64);
			using (var ms = new System.IO.MemoryStream(bytes))
			using (var gzip = new System.IO.Compression.GZipStream(ms, System.IO.Compression.CompressionMode.Decompress))
			using (var reader = new System.IO.StreamReader(gzip, System.Text.Encoding.UTF8))
			{
				string json = reader.ReadToEnd();
				return this.MergeFromJson(json, mapName);
			}
		}
		/// <summary>
		/// Only annotations whose id is not yet in the list are added and counted. An incoming
		/// annotation with a known id is skipped and the local copy is left untouched, even if the
		/// incoming one is newer. A JSON null literal returns 0.
		/// </summary>
		public int MergeFromJson(string json, string mapName = "")
		{
			var incoming = System.Text.Json.JsonSerializer.Deserialize<List<Annotation>>(json);
			if (incoming == null) return 0;
			int addedOrUpdated = 0;
			foreach (var ann in incoming)
			{
				var existing = this.FirstOrDefault(s => s.id == ann.id);
				if (existing == null)
				{
					// Assign map if missing
					if (string.IsNullOrWhiteSpace(ann.MapName)) ann.MapName = mapName ?? string.Empty;
					ann.SetImage();
					this.Add(ann);
					addedOrUpdated++;
				}
			}
			return addedOrUpdated;
		}

		public int RemoveByAuthor(string author)
		{
			// The match ignores case, and a null Author and a null argument both count as the
			// empty string.
			return RemoveAll(a => string.Equals(a.Author ?? string.Empty, author ?? string.Empty, StringComparison.OrdinalIgnoreCase));
		}
		public List<string> GetDistinctAuthors()
		{
			// Distinct keeps the first spelling seen for each name regardless of case, so "ABC"
			// and "abc" yield one entry.
			return this.Select(a => a.Author ?? string.Empty).Distinct(StringComparer.OrdinalIgnoreCase).OrderBy(a => a).ToList();
		}
		/// <summary>
		/// A missing file or a JSON null leaves the list unchanged. Clear runs only after parsing
		/// succeeds, so a parse exception also keeps the existing annotations.
		/// </summary>
		public void LoadFromFile(string filePath, string mapName = "")
		{
			if (!File.Exists(filePath)) return;
			var loaded = System.Text.Json.JsonSerializer.Deserialize<List<Annotation>>(File.ReadAllText(filePath));
			if (loaded == null) return;
			foreach (var ann in loaded)
			{
				// Assign map if missing
				if (string.IsNullOrWhiteSpace(ann.MapName)) ann.MapName = mapName ?? string.Empty;
				ann.SetImage();
			}
			Clear();
			AddRange(loaded);
		}
	}

	// Encountered-but-unresolved deed waiting to be matched to an in-game deed name.
	[Serializable]
	public sealed class UnmatchedEncounteredDeed
	{
		public string DeedName { get; set; } = string.Empty;
		public Point PinLocation { get; set; } = Point.Empty;
		public AnnotationEnum AnnotationType { get; set; } = AnnotationEnum.Deed;
		public DateTime EncounteredAt { get; set; } = DateTime.Now;
		public string MapName { get; set; } = string.Empty;

		public UnmatchedEncounteredDeed() { }
	}

	public enum AnnotationEnum
	{
		Deed = 1,
		Ruin = 2,
		Mission = 3,
		Tower = 4,
		Vein = 5,
		Misc = 6,
	}
}

namespace WOMapper.Cave
{
	/// <summary>
	/// CaveTileList stores these kinds as pixel colours and converts them through CaveTile in both
	/// directions; Empty is also what out-of-bounds reads return.
	/// </summary>
	public enum CaveTileEnum
	{
		Empty = 0,
		Rock = 1,
		Floor = 2,
		Reinforced = 3,
		Copper = 4,
		Iron = 5,
		Sandstone = 6,
		Entrance = 7,
		Tin = 8,
		Zinc = 9,
		Silver = 10,
		Gold = 11,
		Slate = 12,
		Lead = 13,
		Marble = 14,
	}
}
