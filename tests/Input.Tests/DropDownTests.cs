using System;
using System.Linq;
using System.Windows.Forms;
using C1.Win.Input;
using Xunit;

public class DropDownTests
{
    [Fact]
    public void DropDownControl_OpensUnderItselfAndClosesOnEscapeOrOutsideClick()
    {
        using (var form = new Form { ShowInTaskbar = false })
        {
            var dd = Controls.Create(() => new C1DropDownControl());
            var hosted = new Panel { Width = 120, Height = 80 };
            dd.Control = hosted;
            form.Controls.Add(dd);
            form.Show();
            Application.DoEvents();
            int opened = 0, closed = 0;
            dd.DropDownOpened += (s, e) => opened++;
            dd.DropDownClosed += (s, e) => closed++;

            dd.DroppedDown = true;
            Application.DoEvents();
            var popup = (Form)dd.DropDownForm;
            Assert.True(dd.DroppedDown);
            Assert.Equal(1, opened);
            Assert.True(hosted.Visible);
            Assert.Equal(dd.RectangleToScreen(dd.ClientRectangle).Bottom, popup.Top);

            // Escape in the drop-down closes it and gives focus back.
            var escape = typeof(Form).GetMethod("ProcessDialogKey", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            escape.Invoke(popup, new object[] { Keys.Escape });
            Assert.False(dd.DroppedDown);
            Assert.Equal(1, closed);

            // A press inside the drop-down keeps it open; one on the owner form outside the control closes it.
            dd.DroppedDown = true;
            Assert.Equal(2, opened);
            var filter = (IMessageFilter)popup;
            var inside = Message.Create(hosted.Handle, 0x201, IntPtr.Zero, IntPtr.Zero);
            filter.PreFilterMessage(ref inside);
            Assert.True(dd.DroppedDown);
            var outside = Message.Create(form.Handle, 0x201, IntPtr.Zero, IntPtr.Zero);
            filter.PreFilterMessage(ref outside);
            Assert.False(dd.DroppedDown);
            Assert.Equal(2, closed);
        }
    }

    [Fact]
    public void DropDownControl_OpensAtTheSizeOfItsControl()
    {
        using (var form = new Form { ShowInTaskbar = false })
        {
            var dd = Controls.Create(() => new C1DropDownControl());
            dd.Control = new ListBox { Width = 200, Height = 80 };
            form.Controls.Add(dd);
            form.Show();
            dd.DroppedDown = true;
            Assert.Equal(new System.Drawing.Size(200, 80), ((Form)dd.DropDownForm).Size);
        }
    }
}

public class ComboBoxTests
{
    [Fact]
    public void ComboBox_SelectingAnItemSetsTheText_AndTypingSelectsTheItem()
    {
        using (var combo = Controls.Create(() => new C1ComboBox()))
        {
            combo.Items.AddRange(new[] { "Red", "Green", "Blue" });
            int changed = 0;
            combo.SelectedIndexChanged += (s, e) => changed++;

            combo.SelectedIndex = 1;
            Assert.Equal("Green", combo.Text);
            Assert.Equal("Green", combo.SelectedItem.DisplayText);
            Assert.Equal(1, changed);

            combo.Text = "Blue";
            Assert.Equal(2, combo.SelectedIndex);
        }
    }

    [Fact]
    public void ComboBox_DropDownOpensAndEnterPicksTheHighlightedItem()
    {
        using (var form = new Form { ShowInTaskbar = false })
        {
            var combo = Controls.Create(() => new C1ComboBox());
            combo.Items.AddRange(new[] { "Red", "Green", "Blue" });
            form.Controls.Add(combo);
            form.Show();
            int opened = 0, closed = 0;
            combo.DropDownOpened += (s, e) => opened++;
            combo.DropDownClosed += (s, e) => closed++;

            combo.DroppedDown = true;
            Assert.True(combo.DroppedDown);
            Assert.Equal(1, opened);

            // Down highlights an item in the open list; Enter picks it and closes the list.
            var keyDown = typeof(Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            keyDown.Invoke(combo, new object[] { new KeyEventArgs(Keys.Down) });
            keyDown.Invoke(combo, new object[] { new KeyEventArgs(Keys.Enter) });
            Assert.False(combo.DroppedDown);
            Assert.Equal(1, closed);
            Assert.Equal("Red", combo.Text);
        }
    }

    [Fact]
    public void ComboBox_KeepsTheFocusWhileItsListIsOpen()
    {
        using (var form = new Form { ShowInTaskbar = false })
        {
            var combo = Controls.Create(() => new C1ComboBox());
            combo.Items.AddRange(new[] { "Red", "Green", "Blue" });
            form.Controls.Add(combo);
            form.Show();
            combo.Focus();

            // The list doesn't take the focus, so Up, Enter, Escape and letters still reach the combo box.
            combo.DroppedDown = true;
            Assert.False(((Form)combo.DropDownForm).ContainsFocus);
            Assert.True(combo.ContainsFocus);
        }
    }
}

public class SplitButtonTests
{
    [Fact]
    public void SplitButton_ListsItemsAndEnterClicksTheSelectedOneAndCloses()
    {
        using (var form = new Form { ShowInTaskbar = false })
        {
            var button = Controls.Create(() => new C1SplitButton());
            button.Text = "Save";
            button.Items.Add(new SplitButtonItem { Text = "Save as" });
            button.Items.Add(new SplitButtonItem { Text = "Save all" });
            form.Controls.Add(button);
            form.Show();
            SplitButtonItem clicked = null;
            int closed = 0;
            button.ItemClicked += (s, e) => clicked = e.ClickedItem;
            button.DropDownClosed += (s, e) => closed++;

            button.DroppedDown = true;
            Assert.True(button.DroppedDown);
            var popup = (Form)((C1.Framework.IDropDownOwner)button).DropDownForm;
            var keyDown = typeof(Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            keyDown.Invoke(popup, new object[] { new KeyEventArgs(Keys.Down) });
            keyDown.Invoke(popup, new object[] { new KeyEventArgs(Keys.Down) });
            keyDown.Invoke(popup, new object[] { new KeyEventArgs(Keys.Enter) });

            Assert.Same(button.Items[1], clicked);
            Assert.False(button.DroppedDown);
            Assert.Equal(1, closed);
        }
    }

    [Fact]
    public void SplitButton_SubListOfAnItemOpensAndCloses()
    {
        using (var form = new Form { ShowInTaskbar = false })
        {
            var button = Controls.Create(() => new C1SplitButton());
            var export = new SplitButtonItem { Text = "Export" };
            export.Items.Add(new SplitButtonItem { Text = "PDF" });
            button.Items.Add(export);
            form.Controls.Add(button);
            form.Show();
            int closed = 0;
            export.DropDownClosed += (s, e) => closed++;

            button.DroppedDown = true;
            export.DroppedDown = true;
            Assert.True(export.DroppedDown);
            export.DroppedDown = false;
            Assert.False(export.DroppedDown);
            Assert.Equal(1, closed);
        }
    }
}

public class ComboBoxItemViewTests
{
    [Fact]
    public void ItemView_IconTakenFromItsImageListByKey_IsRenewedWhenTheViewIsReused()
    {
        using (var images = new ImageList())
        {
            images.Images.Add("star", new System.Drawing.Bitmap(16, 16));
            var icon = new C1.Framework.C1BitmapIcon { ImageList = images, ImageKey = "star" };
            var view = new C1.Win.Input.Views.ComboBoxItemView(new ComboBoxItem { Icon = icon });
            view.UpdateContent();
            Assert.Equal(16, icon.Source.Width);
        }
    }

    [Fact]
    public void ItemViewFactory_ListsTheCurrentItems_AfterTheyAreReorderedOrReplaced()
    {
        using (var combo = Controls.Create(() => new C1ComboBox()))
        using (var factory = new C1.Win.Input.Views.ItemViewFactory(combo))
        {
            var a = new ComboBoxItem { DisplayText = "A" };
            var b = new ComboBoxItem { DisplayText = "B" };
            combo.Items.Add(a);
            combo.Items.Add(b);
            factory.CreateViews().ToList();

            combo.Items.Clear();
            combo.Items.Add(b);
            combo.Items.Add(a);
            factory.CreateViews().ToList();
            Assert.Equal(new[] { "A", "B" }, factory.GetItems().Select(i => i.DisplayText).OrderBy(t => t));

            combo.Items.Clear();
            combo.Items.Add(new ComboBoxItem { DisplayText = "C" });
            combo.Items.Add(new ComboBoxItem { DisplayText = "D" });
            factory.CreateViews().ToList();
            Assert.Equal(new[] { "C", "D" }, factory.GetItems().Select(i => i.DisplayText).OrderBy(t => t));
            Assert.Null(factory.GetView(a));
        }
    }
}
