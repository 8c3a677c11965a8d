using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using C1.Chart;
using C1.Win.Chart;
using Xunit;

public class TreeMapTests
{
    public class Node
    {
        public string Name { get; set; }
        public string Kind { get; set; }
        public double Size { get; set; }
        public List<Node> Items { get; set; }
    }

    class Map : TreeMap
    {
        // The tooltip's text for the item under pt.
        public string NameAt(Point pt)
        {
            return GetContent(HitTest(pt), "{name}");
        }
    }

    static Map Draw(object data, string bindingName, string childItemsPath)
    {
        Map map;
        // The first control of a process reports the missing licence; later ones run unlicensed.
        try { map = new Map(); }
        catch (LicenseException) { map = new Map(); }
        map.Size = new Size(400, 300);
        map.Binding = "Size";
        map.BindingName = bindingName;
        map.ChildItemsPath = childItemsPath;
        map.DataSource = data;
        using (var bmp = new Bitmap(map.Width, map.Height))
            map.DrawToBitmap(bmp, new Rectangle(0, 0, map.Width, map.Height));
        return map;
    }

    [Fact]
    public void NameBindingsAreReadWithoutTheirSpaces()
    {
        // Nested items named by "Kind, Name": the leaf fills the whole map and carries its name.
        var data = new List<Node> { new Node { Kind = "Fruit", Items = new List<Node> { new Node { Name = "Apple", Size = 5 } } } };
        Assert.Equal("Apple", Draw(data, "Kind, Name", "Items").NameAt(new Point(200, 150)));

        // Flat records with no name binding draw nothing rather than fail.
        Draw(new List<Node> { new Node { Size = 5 } }, null, null);
    }
}
