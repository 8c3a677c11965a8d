// The expression editor panel (C1ExpressionEditorPanel) under the editor: the user clicks a category in
// its tree, double-clicks items of its list and clicks its operator buttons; each inserts into the
// editor's expression. Clicks go to the panel's element view as mouse events at the element's place.
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.ExpressionEditor;

static class PanelDemo
{
    /// <summary>The panel's element view.</summary>
    public static XView View(C1ExpressionEditorPanel panel) => panel.Controls.OfType<XView>().First();

    /// <summary>The first element of the view showing the text (list rows, tree rows) or named so (operator buttons).</summary>
    public static Element Find(XView view, Func<Element, bool> match)
    {
        view.Element.Layout();
        return Walk(view.Element).FirstOrDefault(e => e.Visible && match(e));
    }

    public static Element FindText(XView view, string text) =>
        Find(view, e => (e as TextElement)?.Text == text && e.Parent != null);

    public static System.Collections.Generic.IEnumerable<string> Rows(XView view) =>
        Walk(view.Element).Where(e => e.GetType().Name == "ListItemElement").Select(e => ((TextElement)e).Text);

    static System.Collections.Generic.IEnumerable<Element> Walk(Element e)
    {
        yield return e;
        foreach (Element c in e.Children)
            foreach (var d in Walk(c))
                yield return d;
    }

    /// <summary>Scrolls the element into its pane, as the user would, and clicks (or double-clicks) its middle.</summary>
    public static void Click(XView view, Element e, int clicks = 1)
    {
        (e.GetParentOfType(typeof(ScrollablePanel)) as ScrollablePanel)?.ScrollIntoView(e);
        view.Element.Layout();
        int x = e.Width / 2, y = e.Height / 2;
        for (var p = e; p != null; p = p.Parent)
        {
            x += p.X;
            y += p.Y;
        }
        var args = new MouseEventArgs(MouseButtons.Left, clicks, x, y, 0);
        Invoke(view, "OnMouseDown", args);
        Invoke(view, "OnMouseUp", args);
        Application.DoEvents();
    }

    static void Invoke(Control c, string method, EventArgs e) =>
        typeof(XViewLight).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, new object[] { e });
}
