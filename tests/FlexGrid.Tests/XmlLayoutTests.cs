using System.Drawing;
using System.IO;
using C1.Win.FlexGrid;
using Xunit;

public class XmlLayoutTests
{
    [Fact]
    public void CellImagesAreSavedInTheXmlLayoutAndReadBack()
    {
        var grid = Controls.Create(() => new C1FlexGrid());
        grid.Rows.Count = 3;
        grid.Cols.Count = 3;
        using (var image = new Bitmap(4, 3))
        using (var xml = new MemoryStream())
        {
            image.SetPixel(1, 1, Color.Red);
            grid.SetCellImage(1, 1, image);
            grid.WriteXml(xml);

            xml.Position = 0;
            var other = Controls.Create(() => new C1FlexGrid());
            other.ReadXml(xml);
            var read = (Bitmap)other.GetCellImage(1, 1);
            Assert.Equal(new Size(4, 3), read.Size);
            Assert.Equal(Color.Red.ToArgb(), read.GetPixel(1, 1).ToArgb());
        }
    }
}
