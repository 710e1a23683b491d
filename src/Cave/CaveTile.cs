/*
 * Maps cave tile kinds to fixed RGB colors and back, so a tile grid can be drawn as an image and
 * read back from one. GetColorFromTileType picks a color for each kind, and GetTileTypeFromColor
 * reverses that by matching exact red, green and blue values. Both methods read the same static
 * color fields, so changing one field changes both directions at once. For a round trip to return
 * the same kind, each color must differ from every other in RGB; if two were equal, the earlier
 * check in GetTileTypeFromColor would always win.
 */
using System.Drawing;

namespace WOMapper.Cave
{
    public static class CaveTile
    {
        private static readonly Color COLOR_ROCK = Color.FromArgb(128, 128, 128);
        private static readonly Color COLOR_REINFORCED = Color.FromArgb(100, 100, 100);
        private static readonly Color COLOR_COPPER = Color.FromArgb(184, 115, 51);
        private static readonly Color COLOR_IRON = Color.FromArgb(70, 70, 70);
        private static readonly Color COLOR_SANDSTONE = Color.FromArgb(194, 178, 128);
        private static readonly Color COLOR_ENTRANCE = Color.FromArgb(255, 255, 0);
        private static readonly Color COLOR_TIN = Color.FromArgb(192, 192, 192);
        private static readonly Color COLOR_ZINC = Color.FromArgb(150, 150, 140);
        private static readonly Color COLOR_SILVER = Color.FromArgb(220, 220, 230);
        private static readonly Color COLOR_GOLD = Color.FromArgb(255, 215, 0);
        private static readonly Color COLOR_SLATE = Color.FromArgb(80, 80, 90);
        private static readonly Color COLOR_LEAD = Color.FromArgb(60, 60, 70);
        private static readonly Color COLOR_MARBLE = Color.FromArgb(240, 240, 245);
        private static readonly Color COLOR_FLOOR = Color.FromArgb(150, 150, 150);
        /// <summary>
        /// Alpha is zero here, so this color falls under the alpha threshold in
        /// GetTileTypeFromColor and reads back as Empty.
        /// </summary>
        private static readonly Color COLOR_EMPTY = Color.FromArgb(0, 0, 0, 0);

        public static Color GetColorFromTileType(CaveTileEnum type)
        {
            // Any kind without its own arm, Empty included, gets the fully transparent color.
            return type switch
            {
                CaveTileEnum.Rock => COLOR_ROCK,
                CaveTileEnum.Reinforced => COLOR_REINFORCED,
                CaveTileEnum.Copper => COLOR_COPPER,
                CaveTileEnum.Iron => COLOR_IRON,
                CaveTileEnum.Sandstone => COLOR_SANDSTONE,
                CaveTileEnum.Entrance => COLOR_ENTRANCE,
                CaveTileEnum.Tin => COLOR_TIN,
                CaveTileEnum.Zinc => COLOR_ZINC,
                CaveTileEnum.Silver => COLOR_SILVER,
                CaveTileEnum.Gold => COLOR_GOLD,
                CaveTileEnum.Slate => COLOR_SLATE,
                CaveTileEnum.Lead => COLOR_LEAD,
                CaveTileEnum.Marble => COLOR_MARBLE,
                CaveTileEnum.Floor => COLOR_FLOOR,
                _ => COLOR_EMPTY
            };
        }

        public static CaveTileEnum GetTileTypeFromColor(Color color)
        {
            // Pixels with alpha below 128 count as Empty whatever their RGB, so a gold pixel with
            // alpha 100 reads as Empty. At 128 or above, alpha is ignored and only RGB is matched.
            if (color.A < 128)
            {
                return CaveTileEnum.Empty;
            }

            var r = color.R;
            var g = color.G;
            var b = color.B;

            // The checks run in order and the first exact match returns. No tolerance is allowed,
            // so a color slightly off any listed value matches nothing.
            if (r == COLOR_ROCK.R && g == COLOR_ROCK.G && b == COLOR_ROCK.B)
            {
                return CaveTileEnum.Rock;
            }
            if (r == COLOR_REINFORCED.R && g == COLOR_REINFORCED.G && b == COLOR_REINFORCED.B)
            {
                return CaveTileEnum.Reinforced;
            }
            if (r == COLOR_COPPER.R && g == COLOR_COPPER.G && b == COLOR_COPPER.B)
            {
                return CaveTileEnum.Copper;
            }
            if (r == COLOR_IRON.R && g == COLOR_IRON.G && b == COLOR_IRON.B)
            {
                return CaveTileEnum.Iron;
            }
            if (r == COLOR_SANDSTONE.R && g == COLOR_SANDSTONE.G && b == COLOR_SANDSTONE.B)
            {
                return CaveTileEnum.Sandstone;
            }
            if (r == COLOR_ENTRANCE.R && g == COLOR_ENTRANCE.G && b == COLOR_ENTRANCE.B)
            {
                return CaveTileEnum.Entrance;
            }
            if (r == COLOR_TIN.R && g == COLOR_TIN.G && b == COLOR_TIN.B)
            {
                return CaveTileEnum.Tin;
            }
            if (r == COLOR_ZINC.R && g == COLOR_ZINC.G && b == COLOR_ZINC.B)
            {
                return CaveTileEnum.Zinc;
            }
            if (r == COLOR_SILVER.R && g == COLOR_SILVER.G && b == COLOR_SILVER.B)
            {
                return CaveTileEnum.Silver;
            }
            if (r == COLOR_GOLD.R && g == COLOR_GOLD.G && b == COLOR_GOLD.B)
            {
                return CaveTileEnum.Gold;
            }
            if (r == COLOR_SLATE.R && g == COLOR_SLATE.G && b == COLOR_SLATE.B)
            {
                return CaveTileEnum.Slate;
            }
            if (r == COLOR_LEAD.R && g == COLOR_LEAD.G && b == COLOR_LEAD.B)
            {
                return CaveTileEnum.Lead;
            }
            if (r == COLOR_MARBLE.R && g == COLOR_MARBLE.G && b == COLOR_MARBLE.B)
            {
                return CaveTileEnum.Marble;
            }
            // Floor (150,150,150) and Zinc (150,150,140) differ only in blue, so exact matching is
            // what keeps them apart.
            if (r == COLOR_FLOOR.R && g == COLOR_FLOOR.G && b == COLOR_FLOOR.B)
            {
                return CaveTileEnum.Floor;
            }

            // An opaque color that matches no tile, such as 150,150,141, falls through to Empty.
            return CaveTileEnum.Empty;
        }
    }
}
