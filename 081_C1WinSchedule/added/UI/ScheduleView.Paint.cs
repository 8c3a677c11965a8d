// A slots view (day, week) scrolls to its first visible time at the end of its own layout
// (SlotsView.HandleInitialScrolling): the scroll bar element it moves is made dirty, but the view clears
// its own mark when its layout ends (BaseView.Layout), so the ruler's hour labels (set for the rows in
// view, VerticalRuler.Refresh) and the bar's thumb would keep the place before the scroll until some
// other change. The view is laid out once more for them.
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.Schedule
{
    internal partial class ScheduleView
    {
        private bool _slotsRelayoutAsked;

        // The first commit's appointments were written for a control's order, Click before MouseUp: the click of the release
        // that ends a drag finds the drag going and starts no in-place editing (AppElement.OnClick, DraggablePanel.OnMouseUp).
        protected override bool ClicksBeforeRelease => true;

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            bool moved = false;
            if (_view is UI.SlotsView && !_view.IsDirty)
            {
                foreach (Element child in _view.Children)
                {
                    if (child is ScrollBarElement && child.Visible && child.IsDirty)
                    {
                        moved = true;
                        break;
                    }
                }
            }
            // Once: a bar that stays dirty after that layout asks for no more.
            if (moved && !_slotsRelayoutAsked)
                _view.SetDirty();
            _slotsRelayoutAsked = moved;
        }
    }
}
