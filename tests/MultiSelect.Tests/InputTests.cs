using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.Input;
using Xunit;

public class InputTests
{
    class Fruit
    {
        public string Name { get; set; }
    }

    // Shows the control in a form, so its views lay out and draw as in a program.
    static T Shown<T>(Func<T> create) where T : Control
    {
        var c = Controls.Create(create);
        c.SetBounds(0, 0, 300, 30);
        var form = new Form { ClientSize = new Size(320, 60) };
        form.Controls.Add(c);
        form.Show();
        Application.DoEvents();
        return c;
    }

    static C1MultiSelect MultiSelect(params string[] items)
    {
        var ms = Shown(() => new C1MultiSelect());
        foreach (var item in items)
            ms.Items.Add(item);
        return ms;
    }

    [Fact]
    public void MultiSelectSelectsSeveralItemsAndShowsThemAsTags()
    {
        var ms = MultiSelect("Apple", "Banana", "Cherry");
        int changes = 0;
        ms.SelectionChanged += (s, e) => changes++;
        ms.Items[0].Selected = true;
        ms.Items[2].Selected = true;

        Assert.Equal(new[] { "Apple", "Cherry" }, ms.SelectedItems.Select(i => i.DisplayText).ToArray());
        Assert.Equal("Apple,Cherry,", ms.Text);
        Assert.True(changes >= 2);

        ms.Items[0].Selected = false;
        Assert.Equal("Cherry,", ms.Text);
    }

    static IEnumerable<Control> All(Control c) => new[] { c }.Concat(c.Controls.Cast<Control>().SelectMany(All));

    static void Send(Control c, int msg, int wParam, int lParam)
    {
        var m = Message.Create(c.Handle, msg, (IntPtr)wParam, (IntPtr)lParam);
        if (msg != 0x100 || !c.PreProcessMessage(ref m)) // a key goes to the control unless it is processed before
            typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { m });
    }

    [Fact]
    public void MultiSelectListClosesOnEscapeAfterTheArrowOrInTheList()
    {
        var ms = MultiSelect("Apple", "Banana");
        ms.Items[0].Selected = true;
        Application.DoEvents();
        // A click on the arrow opens it; Escape, sent where the focus is, closes it.
        int point = ms.XView.Height / 2 << 16 | ms.XView.Width - 6;
        Send(ms.XView, 0x201, 1, point);
        Send(ms.XView, 0x202, 0, point);
        Assert.True(ms.DroppedDown);
        Send(All(ms).Single(c => c.Focused), 0x100, (int)Keys.Escape, 0);
        Assert.False(ms.DroppedDown);
        // So does Escape in the list (focused by a click on an item).
        ms.DroppedDown = true;
        var list = (Control)typeof(C1MultiSelect).GetField("_checkList", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(ms);
        Send(list.Controls[0], 0x100, (int)Keys.Escape, 0);
        Assert.False(ms.DroppedDown);
    }

    // A selected item whose value changes keeps its display text as its tag.
    [Fact]
    public void MultiSelectTagKeepsTheDisplayTextWhenTheValueChanges()
    {
        var ms = MultiSelect();
        var table = new DataTable();
        table.Columns.Add("Name");
        table.Columns.Add("Id", typeof(int));
        table.Rows.Add("Kiwi", 1);
        table.Rows.Add("Lime", 2);
        ms.BindingInfo.DisplayMemberPath = "Name";
        ms.BindingInfo.ValueMemberPath = "Id";
        ms.BindingInfo.DataSource = table;
        ms.Items[0].Selected = true;
        ms.Items[0].Value = 3;
        Assert.Equal("Kiwi,", ms.Text);
    }

    [Fact]
    public void MultiSelectSelectsAndUnselectsAll()
    {
        var ms = MultiSelect("Apple", "Banana", "Cherry");
        ms.SelectAll();
        Assert.Equal(3, ms.SelectedItems.Count);
        ms.UnselectAll();
        Assert.Empty(ms.SelectedItems);
        Assert.Equal("", ms.Text);
    }

    [Fact]
    public void MultiSelectTextSelectsTheItemsItNames()
    {
        var ms = MultiSelect("Apple", "Banana", "Cherry");
        ms.Text = "Banana,Cherry,";
        Assert.Equal(new[] { "Banana", "Cherry" }, ms.SelectedItems.Select(i => i.DisplayText).ToArray());
    }

    [Fact]
    public void MultiSelectTakesItsItemsFromABoundList()
    {
        var ms = MultiSelect();
        var table = new DataTable();
        table.Columns.Add("Name");
        table.Rows.Add("Kiwi");
        table.Rows.Add("Lime");
        ms.BindingInfo.DisplayMemberPath = "Name";
        ms.BindingInfo.DataSource = table;
        Assert.Equal(new[] { "Kiwi", "Lime" }, ms.Items.Select(i => i.DisplayText).ToArray());
    }

    [Fact]
    public void TagEditorTurnsTextIntoTags()
    {
        var te = Shown(() => new C1TagEditor());
        te.Text = "red,green,blue,";
        Assert.Equal(new[] { "red", "green", "blue" }, te.Tags.ToArray());

        te.Tags.RemoveAt(1);
        te.Tags.Add("black");
        Assert.Equal("red,blue,black,", te.Text);
    }

    [Fact]
    public void TagEditorWritesTagsBackToItsBoundList()
    {
        var te = Shown(() => new C1TagEditor());
        var names = new BindingList<Fruit> { new Fruit { Name = "Kiwi" } };
        te.BindingInfo.DisplayMemberPath = "Name";
        te.BindingInfo.DataSource = names;
        Assert.Equal(new[] { "Kiwi" }, te.Tags.ToArray());

        te.Tags.Add("Lime");
        Assert.Equal(new[] { "Kiwi", "Lime" }, names.Select(f => f.Name).ToArray());
    }

    [Fact]
    public void TagEditorWritesAnEditedTagBackToABoundStringList()
    {
        var te = Shown(() => new C1TagEditor());
        var names = new BindingList<string> { "Kiwi" };
        te.BindingInfo.DataSource = names;
        te.Tags[0] = "Lime";
        Assert.Equal(new[] { "Lime" }, names.ToArray());
    }

    [Fact]
    public void TagEditorBoundToDBNullTakesTags()
    {
        var te = Shown(() => new C1TagEditor());
        te.BindingInfo.DataSource = DBNull.Value;
        te.Tags.Add("red");
        Assert.Equal(new[] { "red" }, te.Tags.ToArray());
    }

    // A caret right after a one-letter first tag stays in that tag.
    [Fact]
    public void TagAtTheCaretAfterAOneLetterTag()
    {
        var worker = typeof(C1TagEditor).Assembly.GetType("C1.Win.Input.TextWorkerService");
        Assert.Equal("a", worker.GetMethod("GetTagCandidate").Invoke(null, new object[] { "a,b", ",", 1, 0 }));
    }

    [Fact]
    public void TagEditorGivenTagsWhileShownSettlesItsTextBox()
    {
        var te = Shown(() => new C1TagEditor());
        int resizes = 0;
        te.XView.ControlAdded += (s, e) => e.Control.SizeChanged += (s2, e2) =>
        {
            // A text box asking for another height than its element gives it is placed again on
            // every paint; switching its auto size off ends that, so the test returns.
            if (++resizes == 50)
                e.Control.AutoSize = false;
        };
        te.Text = "red,green,blue";
        Application.DoEvents();
        Assert.True(resizes < 50, "the editor's text box was resized " + resizes + " times");
    }

    [Fact]
    public void TagEditorTextBoxFitsInItsEditor()
    {
        var te = Shown(() => new C1TagEditor());
        te.Text = "red,green,blue";
        Application.DoEvents();
        var editor = te.XView.Controls[0];
        var box = editor.Controls.OfType<TextBox>().Single();
        Assert.True(box.Bottom <= editor.Height, "text box " + box.Bounds + " in an editor " + editor.Height + " high");
    }

    [Fact]
    public void TagEditorMakesTagsOfTypedText()
    {
        var te = Shown(() => new C1TagEditor());
        te.Text = "red";
        // Typing goes to the editor's text box: a separator ends a tag, so does Enter.
        var box = te.XView.Controls[0].Controls.OfType<TextBox>().Single();
        box.AppendText(",");
        box.AppendText("navy");
        typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box, new object[] { new KeyEventArgs(Keys.Enter) });
        Assert.Equal(new[] { "red", "navy" }, te.Tags.ToArray());
    }

    [Fact]
    public void EmptySeparatorIsRefused()
    {
        var te = Shown(() => new C1TagEditor());
        Assert.Throws<ArgumentException>(() => te.Separator = "");
    }
}
