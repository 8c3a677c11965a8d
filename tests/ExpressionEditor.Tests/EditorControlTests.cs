using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.ExpressionEditor;
using C1.Win.ExpressionEditor.UI;
using Xunit;

namespace ExpressionEditor.Tests
{
    // The WinForms editor control: text typed into its text box drives validation, the error bar,
    // evaluation and the completion list.
    public class EditorControlTests
    {
        public class Order
        {
            public string Customer { get; set; }
            public double Price { get; set; }
            public int Quantity { get; set; }
        }

        static C1ExpressionEditor Create(out RichTextBox box)
        {
            var orders = new List<Order> { new Order { Customer = "Ann", Price = 2.5, Quantity = 4 } };
            var editor = new C1ExpressionEditor(false) { DataSource = orders, ItemContext = orders[0] };
            box = (RichTextBox)Field(editor, "_editor");
            return editor;
        }

        static object Field(object o, string name) =>
            o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);

        static void Raise(Control c, string method, EventArgs e) =>
            typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, new object[] { e });

        [Fact]
        public void TypedExpressionEvaluatesAgainstBoundItem()
        {
            using (var editor = Create(out var box))
            {
                box.Text = "[Price] * [Quantity]";
                Assert.Equal("[Price] * [Quantity]", editor.Expression);
                Assert.True(editor.IsValid);
                Assert.Equal(10.0, Convert.ToDouble(editor.Evaluate()));
            }
        }

        [Fact]
        public void BadExpressionShowsErrorInErrorBar()
        {
            using (var editor = Create(out var box))
            {
                box.Text = "[Price] * (2 + ";
                Assert.False(editor.IsValid);
                var panel = (EditorPanel)Field(editor, "_panel");
                var bar = (TextElement)Field(panel, "_textErrorElement");
                Assert.Equal(editor.GetErrors()[0].FullMessage, bar.Text);
                box.Text = "[Price]";
                Assert.Equal(string.Empty, bar.Text);
            }
        }

        // "a" + 1 adds as numbers, which "a" is not: its constant folding fails as its evaluation
        // would, and the editor reports it as it reports a syntax error.
        [Fact]
        public void ConstantThatCannotBeComputedIsAnError()
        {
            using (var editor = Create(out var box))
            {
                box.Text = "\"a\" + 1";
                Assert.False(editor.IsValid);
                Assert.NotEqual("", editor.GetErrors()[0].Message);
            }
        }

        [Fact]
        public void FailedEvaluationReportsAnError()
        {
            using (var editor = Create(out var box))
            {
                box.Text = "[Customer] * 2";
                Assert.False(editor.TryEvaluate(out var result));
                Assert.NotEqual("", editor.GetErrors()[0].Message);
            }
        }

        [Fact]
        public void CompletionListInsertsFieldIntoText()
        {
            using (var form = new Form())
            using (var editor = Create(out var box))
            {
                form.Controls.Add(editor);
                form.Show();
                box.Text = "1 + ";
                box.SelectionStart = box.Text.Length;
                Raise(box, "OnKeyPress", new KeyPressEventArgs('Q'));
                box.SelectedText = "Q";
                Raise(box, "OnKeyDown", new KeyEventArgs(Keys.Enter));
                Assert.Equal("1 + [Quantity]", editor.Expression);
                Assert.Equal(5.0, Convert.ToDouble(editor.Evaluate()));
            }
        }

        // The list '[' opens shows without taking the focus (on Mono the shown form took it, and the
        // editor's lost focus closed the list again), its rows with their names from the first opening.
        [Fact]
        public void CompletionListLeavesTheFocusAndShowsNames()
        {
            using (var form = new Form())
            using (var editor = Create(out var box))
            {
                form.Controls.Add(editor);
                form.Show();
                box.Focus();
                Raise(box, "OnKeyPress", new KeyPressEventArgs('['));
                var popup = (ListBoxPopupForm)Field(Field(editor, "_intelliAutoCompletion"), "_listBoxForm");
                Assert.True(popup.Visible);
                Assert.True(box.Focused);
                Assert.All(popup.ListBoxPanel.ContentElement.Children.Cast<Element>(), row => Assert.True(row.Children[1].Width > 0));
            }
        }

        // An item's description tip is marked text (a coloured name, a line break): it is laid out as such.
        [Fact]
        public void DescriptionTipLaysOutItsMarkedText()
        {
            using (var form = new Form())
            using (var editor = Create(out var box))
            {
                form.Controls.Add(editor);
                form.Show();
                var item = ((C1.Win.ExpressionEditor.Model.ExpressionEditorViewModel)Field(editor, "_viewModel")).Fields[0];
                ((ColoredRichTextBox)box).ShowDescriptionToolTip(item, 0);
                var tip = ((ColoredRichTextBox)box).ToolTipDescription;
                Assert.NotNull(typeof(C1.Win.SuperTooltip.C1SuperTooltipBase).GetProperty("FormattedContent", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(tip));
            }
        }

        // Mono: the caret put back after colouring (an empty coloured selection) left an empty run that
        // failed to draw once the whole text was deleted and typed again.
        [Fact]
        public void TextRetypedAfterDeletingAllOfItDraws()
        {
            using (var form = new Form())
            using (var editor = Create(out var box))
            {
                form.Controls.Add(editor);
                form.Show();
                box.Text = "[Price] > 10";
                box.SelectionStart = box.Text.Length;
                for (var end = DateTime.Now.AddMilliseconds(400); DateTime.Now < end; System.Threading.Thread.Sleep(20))
                    Application.DoEvents(); // the text is coloured
                box.SelectAll();
                box.SelectedText = "";
                box.SelectedText = "1";
                using (var bmp = new System.Drawing.Bitmap(box.Width, box.Height))
                    box.DrawToBitmap(bmp, box.ClientRectangle);
                Assert.Equal("1", editor.Expression);
            }
        }

        // With a function's argument hint shown, Left pressed with the caret at the start of the
        // text hides the hint and does not throw.
        [Fact]
        public void LeftAtTheStartHidesTheArgumentHint()
        {
            using (var form = new Form())
            using (var editor = Create(out var box))
            {
                form.Controls.Add(editor);
                form.Show();
                box.Text = "Abs";
                box.SelectionStart = 3;
                Raise(box, "OnKeyPress", new KeyPressEventArgs('('));
                box.SelectedText = "(";
                var hint = Field(editor, "_intelliDescription");
                Assert.True((bool)Field(hint, "_argumentsToolTipShown"));
                box.SelectionStart = 0;
                Raise(box, "OnKeyDown", new KeyEventArgs(Keys.Left));
                Assert.False((bool)Field(hint, "_argumentsToolTipShown"));
            }
        }

        // The editors' collection: renaming a column to a name it already holds is refused, and
        // both columns keep their editors.
        [Fact]
        public void CollectionRenameToTakenNameKeepsBothEditors()
        {
            using (var editors = new ExpressionEditorCollection())
            {
                var a = editors.Add("A");
                var b = editors.Add("B");
                Assert.Throws<System.Data.DuplicateNameException>(() => editors.Rename("A", "B"));
                Assert.Same(a, editors["A"]);
                Assert.Same(b, editors["B"]);
            }
        }
    }
}
