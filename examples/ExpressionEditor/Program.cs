// Shows a C1ExpressionEditor (the WinForms expression editor control) bound to a small list of
// orders: each expression is typed into the editor, which validates it (its error bar shows why a
// bad one fails) and evaluates it against the first order.
// Below it, a C1ExpressionEditorPanel builds an expression from its lists and buttons.
// With a .png argument the form is drawn into that file and closed; other arguments are expressions.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Win.ExpressionEditor;

class Order
{
    public string Customer { get; set; }
    public double Price { get; set; }
    public int Quantity { get; set; }
}

static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        var orders = new List<Order>
        {
            new Order { Customer = "Alice", Price = 12.5, Quantity = 4 },
            new Order { Customer = "Bob", Price = 3, Quantity = 10 },
        };
        string png = args.FirstOrDefault(a => a.EndsWith(".png", StringComparison.OrdinalIgnoreCase));
        var expressions = args.Where(a => a != png).ToArray();
        if (expressions.Length == 0)
            expressions = new[]
            {
                "[Price] * [Quantity]",
                "UCase([Customer]) & \" ordered \" & [Quantity]",
                "Sum([Price] * [Quantity])",
                "Iif([Price] > 10, \"expensive\", \"cheap\")",
                "1 + (2 * ",
                "[Prize] * 2",
            };

        var form = new Form { Text = "C1ExpressionEditor", ClientSize = new Size(460, 380) };
        C1ExpressionEditor editor;
        try { editor = new C1ExpressionEditor(); }
        catch (System.ComponentModel.LicenseException ex)
        {
            // The first control of a process reports the missing licence; later ones run unlicensed.
            Console.WriteLine("Licence: " + ex.Message);
            editor = new C1ExpressionEditor();
        }
        editor.Dock = DockStyle.Fill;
        editor.DataSource = orders;
        editor.ItemContext = orders[0];
        form.Controls.Add(editor);
        // The panel below the editor lists the editor's fields, functions, operators and constants.
        var panel = new C1ExpressionEditorPanel { Dock = DockStyle.Bottom, Height = 260, ExpressionEditor = editor };
        form.Controls.Add(panel);

        form.Shown += (s, e) =>
        {
            foreach (var text in expressions)
            {
                editor.Expression = text;
                object result;
                if (editor.TryEvaluate(out result))
                    Console.WriteLine("{0} = {1}", text, result);
                else
                    Console.WriteLine("{0} : {1}", text, string.Join("; ", editor.GetErrors().Select(x => x.FullMessage)));
            }
            // Built through the panel: the Functions category is opened by its expand button, its Math
            // kind picked and Abs double-clicked; the caret is put between its parentheses (as a click
            // in the text would), then the Fields category, Price, the multiply button and Quantity.
            editor.Expression = "";
            var view = PanelDemo.View(panel);
            PanelDemo.Click(view, PanelDemo.Find(view, e => e.GetType().Name == "ExpandBtnElement"));
            PanelDemo.Click(view, PanelDemo.FindText(view, "Math"));
            PanelDemo.Click(view, PanelDemo.FindText(view, "Abs(number)"), 2);
            var box = (TextBoxBase)typeof(C1ExpressionEditor).GetField("_editor", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(editor);
            box.SelectionStart = editor.Expression.IndexOf('(') + 1;
            PanelDemo.Click(view, PanelDemo.FindText(view, "Fields"));
            PanelDemo.Click(view, PanelDemo.FindText(view, "Price"), 2);
            PanelDemo.Click(view, PanelDemo.Find(view, e => e.GetType().Name == "ImgBtnElement" && (string)e.GetType().GetProperty("Name").GetValue(e) == "Multiply"));
            PanelDemo.Click(view, PanelDemo.FindText(view, "Quantity"), 2);
            object built;
            Console.WriteLine("Panel: {0} = {1}", editor.Expression, editor.TryEvaluate(out built) ? built : string.Join("; ", editor.GetErrors().Select(x => x.FullMessage)));
            if (png != null)
            {
                Application.DoEvents();
                using (var bmp = new Bitmap(form.ClientSize.Width, form.ClientSize.Height))
                {
                {
                    // Mono draws a control without its children, so the editor's view and its
                    // text box are drawn one after the other.
                    var editorView = editor.Controls[0];
                    editorView.DrawToBitmap(bmp, editorView.Bounds);
                    foreach (Control c in editorView.Controls)
                        c.DrawToBitmap(bmp, c.Bounds);
                    panel.Controls[0].DrawToBitmap(bmp, new Rectangle(panel.Location, panel.Size));
                }
                    bmp.Save(png);
                }
                form.Close();
            }
        };
        Application.Run(form);
    }
}
