using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Tile;

// Fills a C1TileControl with two groups of tiles: text tiles on the default template and image
// tiles on a template with an image and a caption. Once shown, it clicks a tile, checks another
// and scrolls to the last one. With an argument the form is drawn into that PNG file and closed.
static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        var form = new Form { Text = "C1TileControl", ClientSize = new Size(640, 420) };
        C1TileControl tiles;
        try { tiles = new C1TileControl(); }
        catch (System.ComponentModel.LicenseException ex)
        {
            // The first control of a process reports the missing licence; later ones run unlicensed.
            Console.WriteLine("Licence: " + ex.Message);
            tiles = new C1TileControl();
        }
        tiles.Dock = DockStyle.Fill;
        tiles.BackColor = Color.FromArgb(32, 32, 48);
        tiles.ForeColor = Color.White;
        tiles.AllowChecking = true;

        var imageTemplate = new Template { Name = "Picture" };
        imageTemplate.Elements.Add(new ImageElement());
        imageTemplate.Elements.Add(new TextElement { Alignment = ContentAlignment.BottomCenter });
        tiles.Templates.Add(imageTemplate);

        var apps = new Group { Text = "Apps" };
        foreach (var name in new[] { "Mail", "Calendar", "People", "Photos", "Music", "Maps" })
            apps.Tiles.Add(new Tile { Name = name, Text = name, HorizontalSize = name == "Mail" ? 2 : 1 });
        var colors = new Group { Text = "Colors" };
        foreach (var c in new[] { Color.OrangeRed, Color.Gold, Color.SteelBlue, Color.MediumPurple, Color.Teal, Color.Crimson })
            colors.Tiles.Add(new Tile { Name = c.Name, Text = c.Name, Template = imageTemplate, Image = Swatch(c) });
        tiles.Groups.Add(apps);
        tiles.Groups.Add(colors);
        tiles.TileClicked += (s, e) => Console.WriteLine("Clicked: " + e.Tile.Text);
        tiles.TileChecked += (s, e) => Console.WriteLine("Checked: " + e.Tile.Text);
        form.Controls.Add(tiles);

        form.Shown += (s, e) =>
        {
            apps.Tiles[1].PerformClick();
            colors.Tiles[2].Checked = true;
            tiles.ScrollToTile(colors.Tiles[colors.Tiles.Count - 1], false);
            foreach (Group g in tiles.Groups)
                Console.WriteLine($"Group {g.Text}: at {g.X}, {g.Width}x{g.Height}, {g.Tiles.Count} tiles");
            var last = colors.Tiles[colors.Tiles.Count - 1];
            Console.WriteLine($"Last tile {last.Text} at cell ({last.X}, {last.Y}) of its group");
            if (args.Length > 0)
            {
                Application.DoEvents();
                using (var bmp = new Bitmap(form.ClientSize.Width, form.ClientSize.Height))
                {
                    tiles.DrawToBitmap(bmp, tiles.Bounds);
                    bmp.Save(args[0]);
                }
                form.Close();
            }
        };
        Application.Run(form);
    }

    static Image Swatch(Color c)
    {
        var bmp = new Bitmap(48, 48);
        bmp.SetResolution(96, 96); // Mono gives new bitmaps 0 dpi; the elements scale images by their dpi
        using (var g = Graphics.FromImage(bmp))
        using (var b = new SolidBrush(c))
            g.FillEllipse(b, 2, 2, 44, 44);
        return bmp;
    }
}
