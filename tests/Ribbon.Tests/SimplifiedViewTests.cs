using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Ribbon;
using Xunit;

// The simplified view of the newer edition's ribbon (part 120, C1.Win.Ribbon: C1Ribbon.ViewMode).
public class SimplifiedViewTests
{
    static T Create<T>(Func<T> create)
    {
        try { return create(); }
        catch (System.ComponentModel.LicenseException)
        {
            // The first control of a process reports the missing licence; later ones run unlicensed.
            return create();
        }
    }

    static string Dump(RibbonItem[] row)
    {
        var sb = new System.Text.StringBuilder();
        foreach (var it in row)
        {
            sb.Append("\n");
            for (C1.Framework.Element e = it._xElement; e != null; e = e.Parent)
                sb.Append(e.GetType().Name + "@" + e.X + "," + e.Y + " " + e.Width + "x" + e.Height + (e.Visible ? "" : "H") + " / ");
        }
        return sb.ToString();
    }

    // The job: a ribbon switched to the simplified view lays the items of its groups in one row (the large Paste
    // button becomes a medium one beside the others), drops the group captions and gets lower; back in the full
    // view it is as before.
    [Fact]
    public void SimplifiedViewLaysItemsInOneRow()
    {
        using (var form = new Form { ClientSize = new Size(800, 300) })
        using (var large = new Bitmap(32, 32))
        using (var small = new Bitmap(16, 16))
        {
            var ribbon = Create(() => new C1Ribbon());
            ribbon.VisualStyle = VisualStyle.Custom;
            var home = new RibbonTab("Home");
            var clipboard = new RibbonGroup("Clipboard");
            var paste = new RibbonButton("Paste") { LargeImage = large, SmallImage = small };
            var cut = new RibbonButton("Cut") { SmallImage = small };
            var copy = new RibbonButton("Copy") { SmallImage = small };
            clipboard.Items.Add(paste);
            clipboard.Items.Add(cut);
            clipboard.Items.Add(copy);
            var font = new RibbonGroup("Font");
            var bold = new RibbonToggleButton { Text = "Bold", SmallImage = small };
            font.Items.Add(bold);
            home.Groups.Add(clipboard);
            home.Groups.Add(font);
            ribbon.Tabs.Add(home);
            form.Controls.Add(ribbon);
            form.Show();
            Application.DoEvents();

            int fullHeight = ribbon.Height;
            Rectangle fullPaste = ribbon.GetBounds(paste._xElement);
            Assert.True(fullPaste.Height > ribbon.GetBounds(cut._xElement).Height);
            Assert.True(clipboard.XRibbonGroup.LabelElement.IsVisible);

            ribbon.ViewMode = ViewMode.Simplified;
            Application.DoEvents();

            Assert.True(ribbon.Height < fullHeight, "DBG " + ribbon.Height + " " + fullHeight);
            Assert.False(clipboard.XRibbonGroup.LabelElement.IsVisible);
            RibbonItem[] row = { paste, cut, copy, bold };
            Rectangle first = ribbon.GetBounds(row[0]._xElement);
            for (int i = 1; i < row.Length; i++)
            {
                Rectangle r = ribbon.GetBounds(row[i]._xElement);
                Rectangle prev = ribbon.GetBounds(row[i - 1]._xElement);
                Assert.True(first.Y == r.Y, "DBG " + Dump(row));
                Assert.Equal(first.Height, r.Height);
                Assert.True(r.X >= prev.Right);
            }

            ribbon.ViewMode = ViewMode.Full;
            Application.DoEvents();
            Assert.Equal(fullHeight, ribbon.Height);
            Assert.Equal(fullPaste.Height, ribbon.GetBounds(paste._xElement).Height);
            Assert.True(clipboard.XRibbonGroup.LabelElement.IsVisible);
        }
    }
}
