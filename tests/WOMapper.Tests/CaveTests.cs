/*
 * Tests for the cave layer: the mapping between tile types and colours, bounds checks on tile
 * access, and saving and loading the tile grid as an image file. Each test builds a CaveTileList
 * directly, and the file test writes into the shared fixture's data folder.
 */
using System;
using System.IO;
using WOMapper.Cave;
using Xunit;

namespace WOMapper.Tests
{
    [Collection("App")]
    public class CaveTests
    {
        private readonly AppFixture _app;

        public CaveTests(AppFixture app)
        {
            _app = app;
        }

        [Fact]
        public void EveryTileTypeRoundTripsThroughItsColour()
        {
            // Each enum value is sent through colour and back, so any two tile types sharing a
            // colour, or a type with no colour, fails here.
            foreach (CaveTileEnum type in Enum.GetValues(typeof(CaveTileEnum)))
            {
                Assert.Equal(type, CaveTile.GetTileTypeFromColor(CaveTile.GetColorFromTileType(type)));
            }

            // Near misses must not match a tile: one colour differs only in alpha and the other
            // only in blue, by one step, and both must read back as Empty.
            Assert.Equal(CaveTileEnum.Empty, CaveTile.GetTileTypeFromColor(System.Drawing.Color.FromArgb(100, 128, 128, 128)));
            Assert.Equal(CaveTileEnum.Empty, CaveTile.GetTileTypeFromColor(System.Drawing.Color.FromArgb(128, 128, 129)));
        }

        [Fact]
        public void ReadsAndWritesOutsideTheMapAreIgnored()
        {
            // The grid is 4 wide and 3 high, so valid x is 0 to 3 and valid y is 0 to 2.
            var tiles = new CaveTileList(4, 3);
            // x = 4 is one past the right edge, and the next call uses x = -1, so neither may
            // change the grid or throw.
            tiles.SetTile(4, 0, CaveTileEnum.Gold);
            tiles.SetTile(-1, 2, CaveTileEnum.Gold);
            tiles.AddTile(3, 2, CaveTileEnum.Gold);
            // y = 3 is one past the bottom edge, so the read must come back Empty rather than
            // fail.
            Assert.Equal(CaveTileEnum.Empty, tiles.GetTile(0, 3));
            Assert.Equal(CaveTileEnum.Gold, tiles.GetTile(3, 2));
            Assert.Equal(CaveTileEnum.Empty, tiles.GetTile(3, 1));
        }

        [Fact]
        public void SavedTilesLoadBackAtTheSavedSizeAndAMissingFileKeepsTheMap()
        {
            string path = Path.Combine(_app.DataHome, "Tiles_cave.png");
            var tiles = new CaveTileList(5, 4);
            tiles.SetTile(2, 3, CaveTileEnum.Zinc);
            tiles.SetTile(0, 0, CaveTileEnum.Floor);
            tiles.SaveToFile(path);

            // The list starts at 2 by 2 on purpose, to show that loading takes the file's 5 by 4
            // size instead of keeping the old one.
            var loaded = new CaveTileList(2, 2);
            loaded.LoadFromFile(path);
            Assert.Equal(5, loaded.GetMapWidth());
            Assert.Equal(4, loaded.GetMapHeight());
            Assert.Equal(CaveTileEnum.Zinc, loaded.GetTile(2, 3));
            Assert.Equal(CaveTileEnum.Floor, loaded.GetTile(0, 0));

            // Loading a path that does not exist must leave the tiles already in memory untouched.
            loaded.LoadFromFile(Path.Combine(_app.DataHome, "missing_cave.png"));
            Assert.Equal(CaveTileEnum.Zinc, loaded.GetTile(2, 3));
        }
    }
}
