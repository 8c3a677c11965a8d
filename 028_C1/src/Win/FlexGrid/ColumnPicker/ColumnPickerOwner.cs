/*
 * Drop-down owner that connects the grid to the column-picker form. Initialize must run before
 * Show: it stores the grid, then creates and initializes the form with the view, the grid's search
 * mode and the theme. The form opens left-aligned with no gap, anchored at a zero-size point
 * centered below cell (0, 0), and the grid is the control that takes focus. When the drop-down
 * closes, the form is disposed and ColumnPickerFormClosed is raised, so Initialize must create a
 * new form before the next Show.
 */
namespace C1.Win.FlexGrid.ColumnPicker
{
    using C1.Framework;
    using C1.Win.FlexGrid;
    using C1.Win.FlexGrid.ColumnPicker;
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    internal class ColumnPickerOwner : IDropDownOwner
    {
        ColumnPickerForm _columnPickerForm;
        C1FlexGridBase _flexGrid;

        public DropDownAlignment DropDownAlign
        {
            get
            {
                return DropDownAlignment.Left;
            }
        }

        public int GapHeight
        {
            get
            {
                return 0;
            }
        }

        public Control HostControl
        {
            get
            {
                return _flexGrid;
            }
        }

        public bool IsRightToLeft
        {
            get
            {
                return _flexGrid.RightToLeft == RightToLeft.Yes;
            }
        }

        public bool IsClosing { get; set; }
        public IDropDownForm DropDownForm
        {
            get
            {
                return _columnPickerForm;
            }
        }

        public bool StickDropDownToSideBorder
        {
            get
            {
                return false;
            }
        }

        internal event EventHandler ColumnPickerFormClosed;

        internal ColumnPickerOwner()
        {
        }

        internal void Initialize(C1FlexGridBase flexGrid, IColumnPickerView columnPickerView, object theme)
        {
            _flexGrid = flexGrid;
            _columnPickerForm = new ColumnPickerForm(this);
            _columnPickerForm.Initialize(columnPickerView, flexGrid.ColumnPickerInfo.SearchMode, theme);
        }

        internal void Show()
        {
            ((Control)_columnPickerForm).RightToLeft = _flexGrid.RightToLeft;
            DropDownForm.OpenForm();
        }

        internal Rectangle GetBounds()
        {
            // E.g. a cell rectangle of (0, 0, 50, 20) gives the anchor point (25, 20).
            var cellRect = _flexGrid.GetCellRect(0, 0);
            return new Rectangle(new Point(cellRect.X + (cellRect.Width / 2), cellRect.Bottom), Size.Empty);
        }

        public void CloseForm()
        {
        }

        public Control GetFocusableControl()
        {
            return _flexGrid;
        }

        /// <summary>
        /// The form is disposed first, so handlers of ColumnPickerFormClosed see it already
        /// disposed.
        /// </summary>
        public void HandleDropDownClosed()
        {
            _columnPickerForm.Dispose();
            if (ColumnPickerFormClosed != null)
            {
                ColumnPickerFormClosed(this, EventArgs.Empty);
            }
        }

        public void HandleDropDownOpened()
        {
        }

        public void OnPostChanges(Element clickedElement)
        {
        }
    }
}
