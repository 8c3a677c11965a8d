using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.CoditionalFormatting;
using C1.Win.FlexGrid;
using C1.Win.RulesManager;
using Xunit;

namespace RulesManager.Tests
{
    // The C1RulesManager control attached to a grid over a table: a rule added through the control's
    // elements (clicked with the mouse on its element view) styles the grid's cells; its Delete button
    // takes the style away again.
    public class RulesManagerControlTests
    {
        static IEnumerable<Element> Walk(Element e) => new[] { e }.Concat(e.Children.Cast<Element>().SelectMany(Walk));

        static string NameOf(Element e) => e.GetType().GetProperty("Name", typeof(string))?.GetValue(e) as string;

        static Element Find(XView view, Func<Element, bool> match)
        {
            view.Element.Layout();
            return Walk(view.Element).First(e => e.Visible && match(e));
        }

        static Point Middle(XView view, Element e)
        {
            view.Element.Layout();
            var p = new Point(e.Width / 2, e.Height / 2);
            for (var a = e; a != null; a = a.Parent)
                p.Offset(a.X, a.Y);
            return p;
        }

        static void Mouse(XView view, string method, Element e, MouseButtons button)
        {
            var p = Middle(view, e);
            typeof(XViewLight).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(view, new object[] { new MouseEventArgs(button, 1, p.X, p.Y, 0) });
            Application.DoEvents();
        }

        static void Click(XView view, Element e)
        {
            Mouse(view, "OnMouseDown", e, MouseButtons.Left);
            Mouse(view, "OnMouseUp", e, MouseButtons.Left);
        }

        // The font styles the grid's cells take from the rules when it paints, by "row.column".
        static Dictionary<string, FontStyle> Painted(C1FlexGrid grid)
        {
            var styles = new Dictionary<string, FontStyle>();
            EventHandler<ItemFormattingEventArgs> record = (s, e) => { if (e.Style != null) styles[e.Item + "." + e.Field] = e.Style.FontStyle; };
            ((IFormattableView)grid).ItemFormatting += record;
            using (var bmp = new Bitmap(grid.Width, grid.Height))
                grid.DrawToBitmap(bmp, new Rectangle(Point.Empty, grid.Size));
            ((IFormattableView)grid).ItemFormatting -= record;
            return styles;
        }

        static T Create<T>(Func<T> create)
        {
            try { return create(); }
            catch (System.ComponentModel.LicenseException) { return create(); } // the first control reports the missing licence
        }

        [Fact]
        public void RuleAddedThroughTheControlStylesTheGridUntilDeleted()
        {
            var table = new DataTable();
            table.Columns.Add("Product", typeof(string));
            table.Columns.Add("Price", typeof(double));
            table.Rows.Add("Tea", 3.5);
            table.Rows.Add("Coffee", 12.0);
            using (var form = new Form { ClientSize = new Size(640, 400) })
            {
                var grid = Create(() => new C1FlexGrid());
                grid.Dock = DockStyle.Fill;
                grid.DataSource = table;
                var manager = Create(() => new C1RulesManager());
                manager.Dock = DockStyle.Right;
                manager.Width = 320;
                form.Controls.Add(grid);
                form.Controls.Add(manager);
                form.Show();
                manager.SetC1RulesManager(grid, manager);
                var view = manager.XView;

                Click(view, Find(view, e => NameOf(e) == "AddRule"));
                var formula = Find(view, e => e.GetType().Name == "ExpressionEditorElement");
                var editor = (Control)Walk(formula).OfType<ControlHostElement>().First().Control;
                var box = (RichTextBox)((ControlHostElement)((XView)editor.Controls[0]).Element.Children[0]).Control;
                box.Focus();
                box.Text = "[Price] > 10";
                for (var end = DateTime.Now.AddMilliseconds(1200); DateTime.Now < end; Thread.Sleep(20))
                    Application.DoEvents(); // the editor takes the text when typing pauses
                Click(view, Find(view, e => NameOf(e) == "Bold"));
                Click(view, Find(view, e => NameOf(e) == "Accept"));

                Assert.Equal("=[Price] > 10", manager.Rules.Single().Expression);
                var painted = Painted(grid);
                int coffee = grid.Rows.Fixed + 1;
                Assert.Equal(FontStyle.Bold, painted[coffee + ".Price"]);
                Assert.Equal(FontStyle.Bold, painted[coffee + ".Product"]);
                Assert.DoesNotContain((coffee - 1) + ".Price", painted.Keys);

                Mouse(view, "OnMouseMove", Find(view, e => e.GetType().Name == "RuleElement"), MouseButtons.None);
                Click(view, Find(view, e => NameOf(e) == "Delete"));
                Assert.Empty(manager.Rules);
                Assert.Empty(Painted(grid));
            }
        }

        [Fact]
        public void TheFormulaBoxKeepsTheTextAndCaretItIsTypedWith()
        {
            // The rule took the text each second and was read back trimmed, which put the caret at the start.
            using (var form = new Form { ClientSize = new Size(640, 400) })
            {
                var grid = Create(() => new C1FlexGrid());
                grid.DataSource = new[] { new { Stock = 1 } };
                var manager = Create(() => new C1RulesManager());
                manager.Dock = DockStyle.Fill;
                form.Controls.Add(grid);
                form.Controls.Add(manager);
                form.Show();
                manager.SetC1RulesManager(grid, manager);
                var view = manager.XView;
                Click(view, Find(view, e => NameOf(e) == "AddRule"));
                var editor = (Control)Walk(Find(view, e => e.GetType().Name == "ExpressionEditorElement")).OfType<ControlHostElement>().First().Control;
                var box = (RichTextBox)((ControlHostElement)((XView)editor.Controls[0]).Element.Children[0]).Control;
                box.Focus();
                box.Text = "[Stock] < ";
                box.SelectionStart = box.Text.Length;
                for (var end = DateTime.Now.AddMilliseconds(1200); DateTime.Now < end; Thread.Sleep(20))
                    Application.DoEvents();
                Assert.Equal("[Stock] < ", box.Text);
                Assert.Equal(10, box.SelectionStart);
            }
        }

        [Fact]
        public void TheEditorsHostedControlsHideWhenItCloses()
        {
            // They stayed on screen over the rule list after the editor's elements went.
            using (var form = new Form { ClientSize = new Size(640, 400) })
            {
                var grid = Create(() => new C1FlexGrid());
                grid.DataSource = new[] { new { Price = 1.0 } };
                var manager = Create(() => new C1RulesManager());
                manager.Dock = DockStyle.Fill;
                form.Controls.Add(grid);
                form.Controls.Add(manager);
                form.Show();
                manager.SetC1RulesManager(grid, manager);
                var view = manager.XView;

                Click(view, Find(view, e => NameOf(e) == "AddRule"));
                Assert.Contains(view.Controls.Cast<Control>(), c => c.Visible);
                Click(view, Find(view, e => NameOf(e) == "Cancel"));
                Assert.DoesNotContain(view.Controls.Cast<Control>(), c => c.Visible);
            }
        }

        [Fact]
        public void TheConditionDropDownOpensOnAClickAndClosesOnAnItem()
        {
            // The view clicked the split button again after its own mouse up, so the drop-down closed at once.
            using (var form = new Form { ClientSize = new Size(640, 400) })
            {
                var grid = Create(() => new C1FlexGrid());
                grid.DataSource = new[] { new { Price = 1.0 } };
                var manager = Create(() => new C1RulesManager());
                manager.Dock = DockStyle.Fill;
                form.Controls.Add(grid);
                form.Controls.Add(manager);
                form.Show();
                manager.SetC1RulesManager(grid, manager);
                var view = manager.XView;
                Click(view, Find(view, e => NameOf(e) == "AddRule"));

                var condition = (C1.Win.RulesManager.View.SplitButtonElement<ExpressionType>)Find(view, e => NameOf(e) == "Condition");
                Click(view, condition);
                var popup = (ToolStripDropDown)typeof(C1.Win.RulesManager.View.SplitButtonElement<ExpressionType>)
                    .GetField("_form", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(condition);
                Assert.True(popup.Visible);
                var list = (XView)((ToolStripControlHost)popup.Items[0]).Control;
                Assert.True(popup.Height >= list.Element.Height && list.Element.Height > 100);

                Click(list, Find(list, e => e is C1.Win.RulesManager.View.TextItemElement<ExpressionType> item && item.Value == ExpressionType.GreaterThan));
                Assert.False(popup.Visible);
            }
        }

        // A rules manager beside a grid on a shown form, with the editor open on a new rule.
        static C1RulesManager NewRule(Form form, C1FlexGrid grid)
        {
            grid.DataSource = new[] { new { Price = 1.0 } };
            var manager = Create(() => new C1RulesManager());
            manager.Dock = DockStyle.Right;
            form.Controls.Add(grid);
            form.Controls.Add(manager);
            form.Show();
            manager.SetC1RulesManager(grid, manager);
            Click(manager.XView, Find(manager.XView, e => NameOf(e) == "AddRule"));
            return manager;
        }

        [Fact]
        public void TheFormulaBoxKnowsTheGridsFields()
        {
            // The rules model gave the box no engine, so it checked with its own, which knows no fields: [Price] was an error.
            using (var form = new Form { ClientSize = new Size(640, 400) })
            {
                var view = NewRule(form, Create(() => new C1FlexGrid())).XView;
                var editor = (C1.Win.ExpressionEditor.C1ExpressionEditor)Walk(Find(view, e => e.GetType().Name == "ExpressionEditorElement")).OfType<ControlHostElement>().First().Control;
                editor.Expression = "[Price] < 10";
                Assert.Empty(editor.GetErrors());
                editor.Expression = "[Nope] < 10";
                Assert.NotEmpty(editor.GetErrors());
            }
        }

        [Fact]
        public void TheFormulaBoxOffersEachField()
        {
            // The rules' fields had no description, and the box offers one field per description: only the last was offered.
            using (var form = new Form { ClientSize = new Size(640, 400) })
            {
                var view = NewRule(form, Create(() => new C1FlexGrid())).XView;
                var editor = Walk(Find(view, e => e.GetType().Name == "ExpressionEditorElement")).OfType<ControlHostElement>().First().Control;
                var model = editor.GetType().GetField("_viewModel", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(editor);
                var fields = (IEnumerable<C1.ExpressionEditor.Engine.ExpressionItem>)model.GetType().GetProperty("FieldsHonorAliases").GetValue(model);
                Assert.Equal(new[] { "CurrentValue", "Price" }, fields.Select(f => f.Name).OrderBy(n => n));
            }
        }

        [Fact]
        public void TheClosedConditionDropDownLeavesTheKeysToTheOperandBox()
        {
            // Mono: the drop-down closed on an item kept the keyboard capture, so the operand box took no keys.
            using (var form = new Form { ClientSize = new Size(640, 400) })
            {
                var view = NewRule(form, Create(() => new C1FlexGrid())).XView;
                var condition = (C1.Win.RulesManager.View.SplitButtonElement<ExpressionType>)Find(view, e => NameOf(e) == "Condition");
                Click(view, condition);
                var popup = (ToolStripDropDown)typeof(C1.Win.RulesManager.View.SplitButtonElement<ExpressionType>)
                    .GetField("_form", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(condition);
                var list = (XView)((ToolStripControlHost)popup.Items[0]).Control;
                Click(list, Find(list, e => e is C1.Win.RulesManager.View.TextItemElement<ExpressionType> item && item.Value == ExpressionType.GreaterThan));
                Assert.Null(typeof(Application).GetProperty("KeyboardCapture", BindingFlags.Static | BindingFlags.NonPublic)?.GetValue(null));
            }
        }

        [Fact]
        public void ApplyAndCancelStandSideBySide()
        {
            // Both stood at the same place, so Cancel could not be clicked.
            using (var form = new Form { ClientSize = new Size(640, 400) })
            {
                var view = NewRule(form, Create(() => new C1FlexGrid())).XView;
                Element cancel = Find(view, e => NameOf(e) == "Cancel"), apply = Find(view, e => NameOf(e) == "Accept");
                Assert.True(cancel.X + cancel.Width <= apply.X);
            }
        }

        [Fact]
        public void AStyleChangedInTheEditorRepaintsTheGrid()
        {
            // The toolbar changes the rule's style in place; the rule told nobody, so the grid was not redrawn.
            using (var form = new Form { ClientSize = new Size(640, 400) })
            {
                var grid = Create(() => new C1FlexGrid());
                var view = NewRule(form, grid).XView;
                int invalidated = 0;
                grid.Invalidated += (s, e) => invalidated++;
                Click(view, Find(view, e => NameOf(e) == "Bold"));
                Assert.NotEqual(0, invalidated);
            }
        }

        [Fact]
        public void TheCustomColorPaneOpensAndAppliesTheTypedColor()
        {
            // Its grid is filled only through the indexer, which made no rows or columns: "+" under Other ended the program.
            using (var form = new Form { ClientSize = new Size(640, 400) })
            {
                var view = NewRule(form, Create(() => new C1FlexGrid())).XView;
                var foreColor = (C1.Win.RulesManager.View.BasePickerElement<Color>)Find(view, e => NameOf(e) == "ForeColor");
                Click(view, foreColor);
                var colors = (XView)((ToolStripControlHost)Popup(foreColor).Items[0]).Control;
                var add = (C1.Win.RulesManager.View.BasePickerElement<Color>)Find(colors, e => e.GetType().Name == "CustomColorPickerElement");
                Click(colors, add);
                var popup = Popup(add);
                var pane = (XView)((ToolStripControlHost)popup.Items[0]).Control;
                var boxes = Walk(pane.Element).OfType<C1.Win.RulesManager.View.TextEditorElement>().ToList();
                Assert.Single(boxes.Select(b => b.X).Distinct()); // R, G, B and Hex in one column
                boxes[0].TextBox.Text = "0";
                boxes[1].TextBox.Text = "128";
                boxes[2].TextBox.Text = "255";
                boxes[2].TextBox.Focus();
                for (var end = DateTime.Now.AddMilliseconds(1200); DateTime.Now < end; Thread.Sleep(20))
                    Application.DoEvents(); // the box takes the text when typing pauses
                Click(pane, Find(pane, e => NameOf(e) == "Accept"));
                Assert.False(popup.Visible);
                Assert.Equal(Color.FromArgb(0, 128, 255).ToArgb(), foreColor.Value.ToArgb());
                // Their views disposed now: Mono's finalizer of a double-buffered view fails once the display is closed.
                popup.Dispose();
                Popup(foreColor).Dispose();
            }
        }

        [Fact]
        public void SavedRulesLoadBackEachWithAllItsRanges()
        {
            // A rule read last left the reader on the next one, which the load then passed over: a rule with no scope
            // or style yet hid the rule after it, and a rule's first range hid its second.
            var manager = Create(() => new C1RulesManager());
            manager.Rules.Add(new C1.Win.RulesManager.Rule { Name = "Draft" });
            var rule = new C1.Win.RulesManager.Rule { Name = "Cheap", Expression = "=[Price] < 5", Style = new ItemStyle { FontStyle = FontStyle.Bold } };
            rule.AppliesTo.Add(new FieldRange("[Product]"));
            rule.AppliesTo.Add(new ItemRange(0, 2));
            manager.Rules.Add(rule);
            var stream = new System.IO.MemoryStream();
            manager.SaveRules(stream);

            var loaded = Create(() => new C1RulesManager());
            Assert.True(loaded.LoadRules(new System.IO.MemoryStream(stream.ToArray())));
            Assert.Equal(new[] { "Draft", "Cheap" }, loaded.Rules.Select(r => r.Name));
            Assert.Equal("[Product];0:2", loaded.Rules[1].AppliesTo.ToString());
        }

        // The drop-down a picker of the rule editor opens.
        static ToolStripDropDown Popup(Element picker)
        {
            var model = typeof(C1.Win.RulesManager.View.BasePickerElement<Color>).GetField("_model", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(picker);
            return (ToolStripDropDown)model.GetType().GetField("_form", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(model);
        }
    }
}
