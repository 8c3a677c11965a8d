using System.Windows.Forms;

namespace C1.Util.VisualEffects
{
    /// <summary>
    /// Panel whose MyPaint event fires after the base painting and the Paint event, so handlers can
    /// draw on top of both.
    /// </summary>
    internal class MyPanel : Panel
    {
        // Summary:
        //      This event is raised for custom painting in the panel, after the base painting
        //      (including the Paint event) has been done.
        internal event PaintEventHandler MyPaint;

        public MyPanel()
            : base()
        {
            // All three styles are set together because DoubleBuffer only takes effect when
            // UserPaint and AllPaintingInWmPaint are also on.
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (MyPaint != null)
            {
                MyPaint(this, e);
            }
        }
    }
}
