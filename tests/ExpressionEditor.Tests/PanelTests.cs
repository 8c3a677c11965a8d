using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.ExpressionEditor;
using Xunit;

namespace ExpressionEditor.Tests
{
    // The expression editor panel: its category tree, item list and operator buttons, clicked with
    // the mouse on its element view, build the expression of the editor it is tied to.
    public class PanelTests
    {
        public class Order
        {
            public string Customer { get; set; }
            public double Price { get; set; }
            public int Quantity { get; set; }
        }

        static IEnumerable<Element> Walk(Element e) => new[] { e }.Concat(e.Children.Cast<Element>().SelectMany(Walk));

        static Element Find(XView view, Func<Element, bool> match)
        {
            view.Element.Layout();
            return Walk(view.Element).First(e => e.Visible && match(e));
        }

        static Element Text(XView view, string text) => Find(view, e => (e as TextElement)?.Text == text);

        // Scrolls the element into its pane as the user would, then presses and releases the mouse on it.
        static void Click(XView view, Element e, int clicks = 1)
        {
            (e.GetParentOfType(typeof(ScrollablePanel)) as ScrollablePanel)?.ScrollIntoView(e);
            view.Element.Layout();
            var p = new Point(e.Width / 2, e.Height / 2);
            for (var a = e; a != null; a = a.Parent)
                p.Offset(a.X, a.Y);
            var args = new MouseEventArgs(MouseButtons.Left, clicks, p.X, p.Y, 0);
            foreach (var name in new[] { "OnMouseDown", "OnMouseUp" })
                typeof(XViewLight).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(view, new object[] { args });
        }

        [Fact]
        public void PickedFunctionFieldsAndOperatorBuildTheExpression()
        {
            var orders = new List<Order> { new Order { Customer = "Ann", Price = 2.5, Quantity = 4 } };
            using (var form = new Form { ClientSize = new Size(460, 380) })
            {
                var editor = new C1ExpressionEditor(false) { Dock = DockStyle.Fill, DataSource = orders, ItemContext = orders[0] };
                var panel = new C1ExpressionEditorPanel(false) { Dock = DockStyle.Bottom, Height = 260, ExpressionEditor = editor };
                form.Controls.Add(editor);
                form.Controls.Add(panel);
                form.Show();
                var view = panel.Controls.OfType<XView>().Single();
                var box = (RichTextBox)typeof(C1ExpressionEditor).GetField("_editor", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(editor);

                Click(view, Find(view, e => e.GetType().Name == "ExpandBtnElement"));
                Click(view, Text(view, "Math"));
                Click(view, Text(view, "Abs(number)"), 2);
                Assert.Equal("Abs()", editor.Expression);
                box.SelectionStart = 4;
                Application.DoEvents();
                Click(view, Text(view, "Fields"));
                Click(view, Text(view, "Price"), 2);
                Click(view, Find(view, e => e.GetType().Name == "ImgBtnElement" && (string)e.GetType().GetProperty("Name").GetValue(e) == "Multiply"));
                Click(view, Text(view, "Quantity"), 2);

                Assert.Equal("Abs([Price] * [Quantity])", editor.Expression);
                Assert.Equal(10.0, Convert.ToDouble(editor.Evaluate()));
                Assert.Equal("<b>Quantity</b><br>Quantity", panel.Description);
            }
        }
    }
}
