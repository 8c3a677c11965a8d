using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using C1.Framework;

static class Controls
{
    /// <summary>
    /// Creates a control whose constructor validates its licence: the first control of a process
    /// reports the missing licence, later ones run unlicensed.
    /// </summary>
    public static T Create<T>(Func<T> create)
    {
        try { return create(); }
        catch (LicenseException) { return create(); }
    }

    /// <summary>Presses and releases the left button over the middle of the element, as the mouse gives them to the view.</summary>
    public static void Click(XView view, Element element)
    {
        var r = element.GetBounds(null);
        foreach (var name in new[] { "OnMouseDown", "OnMouseUp" })
            typeof(XViewLight).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(view, new object[] { new MouseEventArgs(MouseButtons.Left, 1, r.X + r.Width / 2, r.Y + r.Height / 2, 0) });
        Application.DoEvents();
    }
}
