using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Win.Command;
using Xunit;

public class ToolBarOverflowTests
{
    static T Create<T>(Func<T> create)
    {
        try { return create(); }
        catch (LicenseException) { return create(); }
    }

    // A docked toolbar too narrow for its links lays out the first ones and draws the overflow ("More") arrow after
    // them (the overflow link used to have no bar, and the layout threw).
    [Fact]
    public void NarrowDockedToolBarDrawsOverflowButton()
    {
        using (var form = new Form { ClientSize = new Size(160, 200) })
        {
            var holder = Create(() => new CalviNixHolder());
            holder.Owner = form;
            var toolBar = Create(() => new C1ToolBar());
            toolBar.CommandHolder = holder;
            for (int i = 0; i < 8; i++)
            {
                var command = new CalviNix { Text = "Command " + i };
                holder.Commands.Add(command);
                toolBar.CommandLinks.Add(new CalviNixLink(command));
            }
            var dock = new CalviNixDock { Dock = DockStyle.Top };
            dock.Controls.Add(toolBar);
            form.Controls.Add(dock);
            form.Show();
            Application.DoEvents();

            var links = toolBar.CommandLinks.Cast<CalviNixLink>().ToList();
            Assert.False(links[0].Bounds.IsEmpty);
            Assert.True(links[7].Bounds.IsEmpty);
            int right = links.Last(l => !l.Bounds.IsEmpty).Bounds.Right;
            int dark = 0;
            using (var bitmap = new Bitmap(toolBar.Width, toolBar.Height))
            {
                toolBar.DrawToBitmap(bitmap, new Rectangle(Point.Empty, toolBar.Size));
                for (int x = right; x < bitmap.Width; x++)
                    for (int y = 0; y < bitmap.Height; y++)
                        if (bitmap.GetPixel(x, y).GetBrightness() < 0.75f)
                            dark++;
            }
            Assert.True(dark > 5, "overflow arrow drawn after the last link that fits");
        }
    }

    // A button with image and text on a toolbar's default layout (text on the right) shows the image
    // and then the whole text.
    [Fact]
    public void ButtonShowsImageAndWholeText()
    {
        using (var form = new Form { ClientSize = new Size(400, 200) })
        using (var image = new Bitmap(16, 16))
        {
            var holder = Create(() => new CalviNixHolder());
            holder.Owner = form;
            var toolBar = Create(() => new C1ToolBar());
            toolBar.CommandHolder = holder;
            toolBar.ButtonLookHorz = ButtonLookFlags.TextAndImage;
            var command = new CalviNix { Text = "Command", Image = image };
            holder.Commands.Add(command);
            var link = new CalviNixLink(command);
            toolBar.CommandLinks.Add(link);
            var dock = new CalviNixDock { Dock = DockStyle.Top };
            dock.Controls.Add(toolBar);
            form.Controls.Add(dock);
            form.Show();
            Application.DoEvents();

            int textWidth = (int)typeof(CalviNixLink).GetField("_textWidth", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(link);
            Assert.True(link.ImageRect.Right <= link.TextRect.Left && link.TextRect.Width >= textWidth);
        }
    }

    // A toolbar the dock's layout has moved takes a later move by the user as its own location again.
    [Fact]
    public void ToolBarMovedByLayoutRecordsLaterMoves()
    {
        using (var form = new Form { ClientSize = new Size(400, 200) })
        {
            var holder = Create(() => new CalviNixHolder());
            holder.Owner = form;
            var toolBar = Create(() => new C1ToolBar());
            toolBar.CommandHolder = holder;
            var command = new CalviNix { Text = "Command" };
            holder.Commands.Add(command);
            toolBar.CommandLinks.Add(new CalviNixLink(command));
            toolBar.Location = new Point(300, 5);
            var dock = new CalviNixDock { Dock = DockStyle.Top };
            dock.Controls.Add(toolBar);
            form.Controls.Add(dock);
            form.Show();
            Application.DoEvents();
            Assert.Equal(new Point(300, 0), toolBar.Location);

            toolBar.Location = new Point(200, 0);
            Application.DoEvents();
            var oldLocation = typeof(C1ToolBar).GetProperty("OldLocation", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            Assert.Equal(new Point(200, 0), oldLocation.GetValue(toolBar));
        }
    }
}
