/*
 * Holds a cave tile map as a 32-bit ARGB bitmap in which each pixel's colour encodes one tile
 * kind, converted through CaveTile on every read and write. SetTile and GetTile address single
 * pixels and ignore coordinates outside the map. Render copies the visible slice and draws it
 * scaled and offset during a PictureBox paint. The map is saved and loaded as PNG, and loading
 * adopts the file's dimensions, so width and height can change after construction.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace WOMapper.Cave
{
	public class CaveTileList
	{
		private Bitmap _caveMap;
		private int _mapWidth;
		private int _mapHeight;
		/// <summary>
		/// Render uses this as an alpha multiplier: 1.0 takes the plain opaque path, and any lower
		/// value goes through a colour matrix.
		/// </summary>
		public float CaveTransparency = 1.0f;
		public CaveTileList(int width = 4096, int height = 4096)
		{
			_mapWidth = width;
			_mapHeight = height;
			_caveMap = new Bitmap(width, height, PixelFormat.Format32bppArgb);
			ClearAll();
		}
		public void ClearAll()
		{
			if (_caveMap != null)
			{
				using (Graphics g = Graphics.FromImage(_caveMap))
				using (Brush emptyBrush = new SolidBrush(CaveTile.GetColorFromTileType(CaveTileEnum.Empty)))
				{
					// Copies the transparent Empty colour over every pixel. Mono's libgdiplus skips
					// a bitmap cleared with Graphics.Clear to a transparent colour in later
					// DrawImage calls, so painted tiles would never render or save.
					g.CompositingMode = CompositingMode.SourceCopy;
					g.FillRectangle(emptyBrush, 0, 0, _mapWidth, _mapHeight);
				}
			}
		}
		public CaveTileEnum GetTile(int x, int y)
		{
			if (x < 0 || x >= _mapWidth || y < 0 || y >= _mapHeight) return CaveTileEnum.Empty; // Outside bounds
			return CaveTile.GetTileTypeFromColor(_caveMap.GetPixel(x, y));
		}
		public void SetTile(int x, int y, CaveTileEnum type)
		{
			if(x < 0 || x >= _mapWidth || y < 0 || y >= _mapHeight) return; // Outside bounds
			_caveMap.SetPixel(x, y, CaveTile.GetColorFromTileType(type));
		}
		public void AddTile(int x, int y, CaveTileEnum type)
		{
			SetTile(x, y, type);
		}
		/// <summary>
		/// Returns the number of map pixels in the drawn slice, or 0 when none is visible. Because
		/// ResetTransform is called on e.Graphics, any transform the caller had set is gone for
		/// later drawing in the same paint handler.
		/// </summary>
		public int Render(PictureBox pb, PaintEventArgs e, Point offset, float zoom)
		{
			int rendered = 0;
			if (_caveMap == null) return rendered; // Nothing to render
			RectangleF visible = new RectangleF(0, 0, pb.Width, pb.Height);
			// Transformation
			int xStart = (int)Math.Max(0, (0 - offset.X) / zoom);
			int yStart = (int)Math.Max(0, (0 - offset.Y) / zoom);
			int xEnd = (int)Math.Min(_mapWidth, (pb.Width - offset.X) / zoom + 1);
			int yEnd = (int)Math.Min(_mapHeight, (pb.Height - offset.Y) / zoom + 1);
			if (xEnd > xStart && yEnd > yStart)
			{
				int drawWidth = xEnd - xStart;
				int drawHeight = yEnd - yStart;
				// Extract the bitmap portion to draw
				using (Bitmap portion = new Bitmap(drawWidth, drawHeight))
				{
					using (Graphics gPortion = Graphics.FromImage(portion))
					{
						gPortion.DrawImage(
							_caveMap,
							new Rectangle(0, 0, drawWidth, drawHeight),
							new Rectangle(xStart, yStart, drawWidth, drawHeight),
							GraphicsUnit.Pixel
						);
					}
					// Draw the portion to the PictureBox's graphics
					if (CaveTransparency < 1.0f)
					{
						// Matrix33 scales each pixel's alpha, so 0.08 leaves 8% of the original
						// opacity.
						ColorMatrix colorMatrix = new ColorMatrix() { Matrix33 = CaveTransparency };
						using (ImageAttributes imageAttributes = new ImageAttributes())
						{
							imageAttributes.SetColorMatrix(colorMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
							int drawXWithOffset = (int)(offset.X + xStart * zoom);
							int drawYWithOffset = (int)(offset.Y + yStart * zoom);
							int scaledWidth = (int)(drawWidth * zoom);
							int scaledHeight = (int)(drawHeight * zoom);
							// The destination is already in control coordinates, so a leftover
							// transform would apply the offset and zoom a second time.
							e.Graphics.ResetTransform();
							e.Graphics.DrawImage(
								portion,
								new Rectangle(drawXWithOffset, drawYWithOffset, scaledWidth, scaledHeight),
								0, 0, drawWidth, drawHeight, // Source rectangle from the portion bitmap
								GraphicsUnit.Pixel, imageAttributes
							);
						}
					}
					else
					{
						int drawXWithOffset = (int)(offset.X + xStart * zoom);
						int drawYWithOffset = (int)(offset.Y + yStart * zoom);
						int scaledWidth = (int)(drawWidth * zoom);
						int scaledHeight = (int)(drawHeight * zoom);
						e.Graphics.ResetTransform();
						e.Graphics.DrawImage(
							portion,
							drawXWithOffset, drawYWithOffset,
							scaledWidth, scaledHeight
						);
					}
					rendered = drawWidth * drawHeight;
				}
			}
			return rendered;
		}
		/// <summary>
		/// Returns the live bitmap, not a copy. LoadFromFile disposes it when replacing it, so
		/// references held elsewhere stop being usable.
		/// </summary>
		public Bitmap GetCaveMapImage()
		{
			return _caveMap;
		}
		public int GetMapWidth()
		{
			return _mapWidth;
		}
		public int GetMapHeight()
		{
			return _mapHeight;
		}
		public void ToggleCaveTransparency()
		{
			// This is an exact float comparison: any value other than 1.0, including one set
			// directly on the field, switches back to opaque.
			if(CaveTransparency == 1.00f) CaveTransparency = 0.08f;
			else CaveTransparency = 1.0f;
		}
		/// <summary>
		/// The extension is always replaced with .png. Exceptions are caught and only written to
		/// the console, so callers cannot tell whether the save succeeded.
		/// </summary>
		public void SaveToFile(string filePath)
		{
			try
			{
				if(_caveMap != null)
				{
					// Change extension to .png
					string pngPath = Path.ChangeExtension(filePath, ".png");
					string? directory = Path.GetDirectoryName(pngPath);
					// Ensure directory exists
					if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
					{
						Directory.CreateDirectory(directory);
					}
					// Delete the old file if it exists
					if (File.Exists(pngPath))
					{
						try { File.Delete(pngPath); } 
						catch (IOException) { }		// Ignore file deletion errors
					}
					using (Bitmap copy = new Bitmap(_caveMap))
					{
						copy.Save(pngPath, ImageFormat.Png);
					}
					Console.WriteLine($"Cave map saved to {pngPath}");
				}
			}
			catch (Exception ex)
			{
				Console.WriteLine($"Error saving cave map: {ex.Message}");
			}
		}
		public void LoadFromFile(string filePath)
		{
			// A missing file keeps the current map as it is; only an exception clears it, and it
			// stays at its current size.
			try
			{
				// Look for the PNG file
				string pngPath = Path.ChangeExtension(filePath, ".png");
				// Try to load the cave map
				if (File.Exists(pngPath))
				{
					Bitmap loaded;
					// GDI+ keeps a file open for a bitmap loaded from disk. Copying it and
					// disposing the file-backed one releases the file, so later saves can delete
					// or overwrite it.
					using (Bitmap bitmap = new Bitmap(pngPath))
					{
						loaded = new Bitmap(bitmap);
					}
					_caveMap?.Dispose();
					_caveMap = loaded;
					_mapWidth = _caveMap.Width;
					_mapHeight = _caveMap.Height;
					Console.WriteLine($"Cave map loaded from {pngPath}");
				}
				else Console.WriteLine($"Cave map file not found: {pngPath}. Using default empty map.");
			}
			catch (Exception ex)
			{
				Console.WriteLine($"Error loading cave map: {ex.Message}");
				// Create a default empty cave map
				ClearAll();
			}
		}
	}
}
