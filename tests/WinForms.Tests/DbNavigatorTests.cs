using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Win.Input.DbNavigator;
using Xunit;

public class DbNavigatorTests
{
    static DataTable Table()
    {
        var t = new DataTable();
        t.Columns.Add("Name");
        t.Rows.Add("a");
        t.Rows.Add("b");
        t.Rows.Add("c");
        return t;
    }

    static AccessibleObject Item(C1DbNavigator nav, string name)
    {
        var acc = nav.AccessibilityObject;
        return Enumerable.Range(0, acc.GetChildCount()).Select(acc.GetChild).First(c => c.Name == name);
    }

    [Fact]
    public void NavigatesAndEditsBoundTable()
    {
        var table = Table();
        var nav = Controls.Create(() => new C1DbNavigator());
        nav.Size = new Size(400, 30);
        nav.DataSource = table;
        nav.ConfirmDelete = false;

        Item(nav, "Next record").DoDefaultAction();
        Assert.Equal(1, nav.RecordPosition);
        Item(nav, "Last record").DoDefaultAction();
        Assert.Equal(2, nav.RecordPosition);

        // The position editor takes a 1-based record number.
        var acc = nav.AccessibilityObject;
        var editor = Enumerable.Range(0, acc.GetChildCount()).Select(acc.GetChild).First(c => c.Role == AccessibleRole.Text);
        Assert.Equal("3", editor.Value);
        editor.Value = "1";
        Assert.Equal(0, nav.RecordPosition);

        Item(nav, "Add record").DoDefaultAction();
        Assert.Equal(4, nav.RecordCount);
        ((DataRowView)nav.Record)["Name"] = "d";
        Item(nav, "Apply").DoDefaultAction();
        Assert.Equal("d", table.Rows[3]["Name"]);

        Item(nav, "First record").DoDefaultAction();
        Item(nav, "Delete record").DoDefaultAction();
        Assert.Equal(3, table.Rows.Count);
        Assert.Equal("b", table.Rows[0]["Name"]);
    }

    // Refresh reloads the list; it does not cancel the pending edit of the current row as Cancel does.
    [Fact]
    public void RefreshButtonKeepsThePendingEdit()
    {
        var nav = Controls.Create(() => new C1DbNavigator());
        nav.DataSource = Table();
        var row = (DataRowView)nav.Record;
        row.BeginEdit();
        row["Name"] = "x";
        Item(nav, "Refresh").DoDefaultAction();
        Assert.Equal("x", row["Name"]);
    }

    [Fact]
    public void DeleteButtonLetsTheMouseGoForItsQuestionAndDrawsColdOnceAnswered()
    {
        using (var form = new Form { ClientSize = new Size(400, 100) })
        {
            var nav = Controls.Create(() => new C1DbNavigator());
            nav.Dock = DockStyle.Top;
            nav.DataSource = Table();
            nav.ConfirmDelete = false;
            form.Controls.Add(nav);
            form.Show();
            Application.DoEvents();
            var bounds = nav.RectangleToClient(Item(nav, "Delete record").Bounds);
            var at = new Point(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2);
            var button = nav.HitTest(at);
            // The question opens from the button's release (NavDeleteButton.OnMouseUp); it is answered away from the button.
            bool captured = true;
            nav.ItemClick += (s, e) => captured = nav.Capture;
            nav.ItemClicked += (s, e) => Cursor.Position = form.PointToScreen(new Point(200, 80));
            // The left button's press and release, as the mouse gives them.
            foreach (var msg in new[] { 0x201, 0x202 })
                typeof(Control).GetMethod("WndProc", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(nav, new object[] { Message.Create(nav.Handle, msg, (System.IntPtr)(msg == 0x201 ? 1 : 0), (System.IntPtr)(at.Y << 16 | at.X)) });
            Assert.Equal(2, nav.RecordCount);
            Assert.False(captured);
            Assert.False(button.IsHot);
        }
    }

    [Fact]
    public void NavigationButtonsFollowPosition()
    {
        var nav = Controls.Create(() => new C1DbNavigator());
        nav.DataSource = Table();
        nav.RecordPosition = 2;
        Assert.True(Item(nav, "Next record").State.HasFlag(AccessibleStates.Unavailable));
        Assert.False(Item(nav, "Previous record").State.HasFlag(AccessibleStates.Unavailable));
        nav.RecordPosition = 0;
        Assert.True(Item(nav, "Previous record").State.HasFlag(AccessibleStates.Unavailable));
        Assert.False(Item(nav, "Next record").State.HasFlag(AccessibleStates.Unavailable));
    }

    [Fact]
    public void StateStylesInheritAndResetToTheDefaultTheme()
    {
        var nav = Controls.Create(() => new C1DbNavigator());
        var editor = nav.Styles.Editor;
        // Hot sets only a border color; its back color comes from Default.
        Assert.Equal(SystemColors.Window, editor.Hot.BackColor);
        editor.Default.BackColor = Color.Yellow;
        Assert.Equal(Color.Yellow, editor.Hot.BackColor);
        Assert.False(nav.Styles.IsDefault);

        nav.Styles.Editor.Reset();
        Assert.Equal(SystemColors.Window, editor.Default.BackColor);
        Assert.True(nav.Styles.IsDefault);
    }

    [Fact]
    public void NarrowNavigatorMovesOverflowingItemsOffscreen()
    {
        var nav = Controls.Create(() => new C1DbNavigator());
        nav.DataSource = Table();
        nav.Size = new Size(160, 30);
        using (var bmp = new Bitmap(160, 30))
            nav.DrawToBitmap(bmp, new Rectangle(0, 0, 160, 30));
        Assert.False(Item(nav, "First record").State.HasFlag(AccessibleStates.Offscreen));
        Assert.True(Item(nav, "Refresh").State.HasFlag(AccessibleStates.Offscreen));

        nav.Size = new Size(600, 30);
        using (var bmp = new Bitmap(600, 30))
            nav.DrawToBitmap(bmp, new Rectangle(0, 0, 600, 30));
        Assert.False(Item(nav, "Refresh").State.HasFlag(AccessibleStates.Offscreen));
    }

    // Clearing the image clears the icon built from it; a list index replaces an image that a list icon left behind;
    // an empty list does not throw.
    [Fact]
    public void ItemIconFollowsImageChanges()
    {
        var item = new C1.Win.Input.DbNavigator.Items.NavButton();
        item.Image = new Bitmap(8, 8);
        item.Image = null;
        Assert.Null(item.Icon);

        var list = new ImageList();
        list.Images.Add(new Bitmap(8, 8));
        list.Images.Add(new Bitmap(8, 8));
        item.Icon = new C1.Framework.C1BitmapIcon { ImageList = list, ImageIndex = 0 };
        item.ImageIndex = 1;
        Assert.Equal(1, ((C1.Framework.C1BitmapIcon)item.Icon).ImageIndex);

        new C1.Win.Input.DbNavigator.Items.NavButton().ImageList = new ImageList();
    }

    // A source left behind keeps no handler: disposing it later does not unbind the navigator from its successor.
    [Fact]
    public void DisposingAReplacedSourceKeepsTheNewOneBound()
    {
        var nav = Controls.Create(() => new C1DbNavigator());
        var old = Table();
        nav.DataSource = old;
        nav.DataMember = "Name";
        var current = Table();
        nav.DataSource = current;
        old.Dispose();
        Assert.Same(current, nav.DataSource);
        Assert.Equal(3, nav.RecordCount);
    }

    // The position editor keeps its digits-only pattern for typed characters, but Backspace and the clipboard
    // shortcuts reach the text box.
    [Fact]
    public void PositionEditorLetsEditingKeysThrough()
    {
        var nav = Controls.Create(() => new C1DbNavigator());
        nav.DataSource = Table();
        nav.Size = new Size(400, 30);
        using (var bmp = new Bitmap(400, 30))
            nav.DrawToBitmap(bmp, new Rectangle(0, 0, 400, 30));
        var box = nav.Controls.OfType<TextBox>().Single();
        var press = typeof(Control).GetMethod("OnKeyPress", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        foreach (var key in new[] { '\b', '\u0003', '\u0016', '5', 'x', '\r' })
        {
            var e = new KeyPressEventArgs(key);
            press.Invoke(box, new object[] { e });
            Assert.Equal(key == 'x' || key == '\r', e.Handled);
        }
    }
}
