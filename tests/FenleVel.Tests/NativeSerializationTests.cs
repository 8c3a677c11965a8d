using System.IO;
using System.Linq;
using C1.FenleVel;
using Xunit;

namespace FenleVel.Tests
{
    /// <summary>The binary (.c1db) form of a document: saved and read back.</summary>
    public class NativeSerializationTests
    {
        [Fact]
        public void DocumentSavedAsC1dbLoadsWithTheSamePages()
        {
            var doc = new C1PrintDocument();
            doc.Body.Children.Add(new RenderText("Orders"));
            var table = new RenderTable(doc);
            table.Cells[0, 0].Text = "No";
            table.Cells[0, 1].Text = "Item";
            for (int r = 1; r <= 120; r++)
            {
                table.Cells[r, 0].Text = r.ToString();
                table.Cells[r, 1].Text = "item " + r;
            }
            table.RowGroups[0, 1].Header = TableHeaderEnum.All;
            doc.Body.Children.Add(table);
            int pageCount = doc.Pages.Count;
            Assert.True(pageCount > 1);

            var stream = new MemoryStream();
            doc.Save(stream, C1DocumentFormatEnum.C1db);
            stream.Position = 0;
            var loaded = new C1PrintDocument();
            loaded.Load(stream, C1DocumentFormatEnum.C1db);

            Assert.Equal(pageCount, loaded.Pages.Count);
            Assert.Equal(doc.Pages.Last().GetText(), loaded.Pages.Last().GetText());
        }

        [Fact]
        public void HyperlinkOfATextReadsBackWithItsTargetAndUserData()
        {
            var doc = new C1PrintDocument();
            var text = new RenderText("see page 2");
            text.Hyperlink = new C1Hyperlink(new C1LinkTargetPage(PageJumpTypeEnum.Absolute, 2), "to page 2", System.DBNull.Value);
            doc.Body.Children.Add(text);
            var stream = new MemoryStream();
            doc.Save(stream, C1DocumentFormatEnum.C1db);
            stream.Position = 0;

            var loaded = new C1PrintDocument();
            loaded.Load(stream, C1DocumentFormatEnum.C1db);

            var link = loaded.Body.Children[0].Hyperlink;
            Assert.Equal("to page 2", link.StatusText);
            Assert.Equal(2, Assert.IsType<C1LinkTargetPage>(link.LinkTarget).PageNo);
            Assert.Same(System.DBNull.Value, link.UserData);
        }

        [Fact]
        public void InputCheckBoxAndComboBoxReadBackFromC1db()
        {
            var doc = new C1PrintDocument();
            doc.Body.Children.Add(new RenderInputCheckBox("Paid") { Checked = true });
            var combo = new RenderInputComboBox { Text = "Air" };
            combo.Items.Add("Air");
            combo.Items.Add("Sea");
            doc.Body.Children.Add(combo);
            var stream = new MemoryStream();
            doc.Save(stream, C1DocumentFormatEnum.C1db);
            stream.Position = 0;

            var loaded = new C1PrintDocument();
            loaded.Load(stream, C1DocumentFormatEnum.C1db);

            var checkBox = Assert.IsType<RenderInputCheckBox>(loaded.Body.Children[0]);
            Assert.True(checkBox.Checked);
            Assert.Equal("Paid", checkBox.Text);
            var loadedCombo = Assert.IsType<RenderInputComboBox>(loaded.Body.Children[1]);
            Assert.Equal("Air", loadedCombo.Text);
            Assert.Equal(new[] { "Air", "Sea" }, loadedCombo.Items.Select(item => item.Text).ToArray());
        }

        [Fact]
        public void TruncatedC1dbFailsAndLeavesTheDocumentEmpty()
        {
            var doc = new C1PrintDocument();
            doc.Body.Children.Add(new RenderText("Orders"));
            var stream = new MemoryStream();
            doc.Save(stream, C1DocumentFormatEnum.C1db);
            var loaded = new C1PrintDocument();
            loaded.Body.Children.Add(new RenderText("before"));

            Assert.ThrowsAny<System.Exception>(() => loaded.Load(new MemoryStream(stream.ToArray().Take((int)stream.Length / 2).ToArray()), C1DocumentFormatEnum.C1db));
            Assert.Equal(0, loaded.Body.Children.Count);
        }
    }
}
