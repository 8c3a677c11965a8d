using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Tile;
using Xunit;

public class TileTests
{
    // Routes mouse and keys through the control's own handlers.
    class TestTileControl : C1TileControl
    {
        public void Click(Point p, MouseButtons button)
        {
            var e = new MouseEventArgs(button, 1, p.X, p.Y, 0);
            OnMouseDown(e);
            OnMouseUp(e);
        }

        public void Key(Keys key) => OnKeyDown(new KeyEventArgs(key));
    }

    static TestTileControl Create()
    {
        TestTileControl tc;
        try { tc = new TestTileControl(); }
        catch (LicenseException) { tc = new TestTileControl(); }
        tc.Size = new Size(640, 420);
        tc.CreateControl();
        return tc;
    }

    // Two groups of six 100x100 tiles; the first tile of "Apps" is two cells wide.
    static TestTileControl WithTiles(Template template = null)
    {
        var tc = Create();
        foreach (var name in new[] { "Apps", "More" })
        {
            var g = new Group { Text = name };
            for (int i = 0; i < 6; i++)
                g.Tiles.Add(new Tile { Text = name + i, HorizontalSize = name == "Apps" && i == 0 ? 2 : 1, Template = template });
            tc.Groups.Add(g);
        }
        return tc;
    }

    static Bitmap Draw(Control c)
    {
        var bmp = new Bitmap(c.Width, c.Height);
        c.DrawToBitmap(bmp, new Rectangle(0, 0, c.Width, c.Height));
        return bmp;
    }

    // The centre of a tile in client coordinates (padding 0,60; no scrolling).
    static Point Centre(Tile t) => new Point(t.Group.X + t.X + t.Width / 2, 60 + t.Group.Y + t.Y + t.Height / 2);

    [Fact]
    public void LaysOutGroupsAndDrawsTilesThroughTheirTemplates()
    {
        var template = new Template();
        template.Elements.Add(new ImageElement());
        var tc = WithTiles(template);
        tc.Templates.Add(template);
        var swatch = new Bitmap(40, 40);
        swatch.SetResolution(96, 96);
        using (var g = Graphics.FromImage(swatch))
            g.Clear(Color.Gold);
        Tile apps1 = tc.Groups[0].Tiles[1];
        apps1.Image = swatch;
        Draw(tc).Dispose();

        // The wide tile fills two cells of row one, so the next tiles go down the column beside it.
        Tile wide = tc.Groups[0].Tiles[0];
        Assert.Equal(new Rectangle(20, 40, 210, 100), new Rectangle(wide.X, wide.Y, wide.Width, wide.Height));
        Assert.Equal(new Point(20, 150), new Point(apps1.X, apps1.Y));
        Assert.True(tc.Groups[1].X >= tc.Groups[0].X + tc.Groups[0].Width);
        Assert.Same(apps1, tc.GetTileAt(Centre(apps1)));

        using (var bmp = Draw(tc))
        {
            Assert.Equal(Color.Gold.ToArgb(), bmp.GetPixel(Centre(apps1).X, Centre(apps1).Y).ToArgb());
            Point other = Centre(tc.Groups[0].Tiles[2]);
            Assert.Equal(tc.TileBackColor.ToArgb(), bmp.GetPixel(other.X, other.Y).ToArgb());
        }
    }

    [Fact]
    public void ClickingATileRaisesItsEventsAndRightClickChecksIt()
    {
        var tc = WithTiles();
        tc.AllowChecking = true;
        Draw(tc).Dispose();
        Tile tile = tc.Groups[0].Tiles[3];
        var log = new List<string>();
        tile.Click += (s, e) => log.Add("tile");
        tc.TileClicked += (s, e) => log.Add("clicked " + e.Tile.Text);
        tc.TileChecked += (s, e) => log.Add("checked " + e.Tile.Text);
        tc.TileUnchecked += (s, e) => log.Add("unchecked " + e.Tile.Text);

        tc.Click(Centre(tile), MouseButtons.Left);
        tc.Click(Centre(tile), MouseButtons.Right);
        Assert.Equal(new[] { tile }, tc.CheckedTiles);
        tc.Click(Centre(tile), MouseButtons.Right);

        Assert.Equal(new[] { "tile", "clicked Apps3", "checked Apps3", "unchecked Apps3" }, log);
        Assert.Same(tile, tc.FocusedTile);
        Assert.Empty(tc.CheckedTiles);

        // A disabled control's tiles do not click.
        tc.Enabled = false;
        tc.Click(Centre(tile), MouseButtons.Left);
        Assert.Equal(4, log.Count);
    }

    [Fact]
    public void ScrollsToTilesAndNavigatesWithKeys()
    {
        var tc = WithTiles();
        Draw(tc).Dispose();
        Tile last = tc.Groups[1].Tiles[5];
        Point lastCentre = Centre(last);
        Assert.True(lastCentre.X > tc.Width); // out of view before scrolling

        tc.ScrollToTile(last, false);
        Point shifted = new Point(tc.Width - 5 - 20 - last.Width / 2, lastCentre.Y); // margin 5, group padding 20
        Assert.Same(last, tc.GetTileAt(shifted));
        Assert.Null(tc.GetTileAt(lastCentre));

        // Tiles 1 and 2 fill the row under the wide tile, so Right from it goes to tile 3, which
        // has tile 4 below it; End goes to the last tile.
        tc.FocusedTile = tc.Groups[0].Tiles[0];
        tc.Key(Keys.Right);
        Assert.Same(tc.Groups[0].Tiles[3], tc.FocusedTile);
        tc.Key(Keys.Down);
        Assert.Same(tc.Groups[0].Tiles[4], tc.FocusedTile);
        tc.Key(Keys.End);
        Assert.Same(last, tc.FocusedTile);
    }

    [Fact]
    public void VerticalOrientationStacksGroups()
    {
        var tc = WithTiles();
        tc.Orientation = LayoutOrientation.Vertical;
        Draw(tc).Dispose();
        Group apps = tc.Groups[0], more = tc.Groups[1];
        Assert.Equal(0, more.X);
        Assert.Equal(apps.Y + apps.Height, more.Y);
        // Cells run across: 640 wide fits five columns, so the sixth tile of "More" starts row two.
        Assert.Equal(more.Tiles[0].X, more.Tiles[5].X);
        Assert.True(more.Tiles[5].Y > more.Tiles[0].Y);
    }

    // A group taken out of one control, by index or by name, can be added to another.
    [Fact]
    public void RemovedGroupMovesToAnotherControl()
    {
        var tc = WithTiles();
        var other = Create();
        Group apps = tc.Groups[0], more = tc.Groups[1];
        more.Name = "More";
        tc.Groups.RemoveAt(0);
        tc.Groups.Remove("More");
        other.Groups.Add(apps);
        other.Groups.Add(more);
        Assert.Same(other, apps.TileControl);
        Assert.Equal(2, other.Groups.Count);
        Assert.Empty(tc.Groups);
    }

    // A mapping or template owned by one control is refused by another and is not left in its collection.
    [Fact]
    public void MappingOrTemplateOfAnotherControlIsNotAdded()
    {
        MappingCollection Mappings(C1TileControl c) => (MappingCollection)System.Activator.CreateInstance(typeof(MappingCollection),
            System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, new object[] { c }, null);
        var tc = Create();
        var mappings = Mappings(tc);
        var other = Mappings(Create());
        var pm = new PropertyMapping();
        mappings.Add(pm);
        Assert.Throws<System.ApplicationException>(() => other.Add(pm));
        Assert.Empty(other);
        var kept = new PropertyMapping();
        other.Add(kept);
        Assert.Throws<System.ApplicationException>(() => other[other.IndexOf(kept)] = pm);
        Assert.Equal(new[] { kept }, other);
        Assert.Same(tc, pm.TileControl);
        // A template of another control is refused the same way.
        var template = new Template();
        tc.Templates.Add(template);
        var otherControl = Create();
        Assert.Throws<System.ApplicationException>(() => otherControl.Templates.Add(template));
        Assert.Empty(otherControl.Templates);
    }

    [Fact]
    public void SavesAndLoadsGroupsTilesAndTemplatesAsXml()
    {
        var template = new Template { Name = "Picture" };
        template.Elements.Add(new TextElement());
        var tc = WithTiles(template);
        tc.Templates.Add(template);
        tc.Groups[1].Tiles[2].Template = null;
        string file = System.IO.Path.GetTempFileName();
        tc.SaveXml(file);

        var loaded = Create();
        loaded.LoadXml(file);
        Assert.Equal(new[] { "Apps", "More" }, new[] { loaded.Groups[0].Text, loaded.Groups[1].Text });
        Assert.Equal("More5", loaded.Groups[1].Tiles[5].Text);
        Assert.Equal(2, loaded.Groups[0].Tiles[0].HorizontalSize);
        Assert.Same(loaded.Templates[0], loaded.Groups[0].Tiles[1].Template);
        Assert.Null(loaded.Groups[1].Tiles[2].Template);

        System.IO.File.WriteAllText(file, "<other/>");
        Assert.Throws<System.ArgumentException>(() => loaded.LoadXml(file));
    }
}
