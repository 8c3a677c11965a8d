using C1.Win.Layout.Styles;
using System.Windows.Forms;


namespace C1.Win.Layout
{
    /// <summary>
    /// Represents the method that will handle the <see cref="C1.Win.Layout.DashboardPanel.HeaderPaint"/> event.
    /// </summary>
    public delegate void HeaderPaintEventHandler(object sender, HeaderPaintEventArgs e);
}
