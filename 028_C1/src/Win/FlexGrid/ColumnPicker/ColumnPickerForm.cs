/*
 * Drop-down form that hosts the column-picker view. Initialize adds the view as a child control,
 * applies the theme to it, and fixes the content size to the view's default size. If the view
 * reports no size, the form's own size is used instead. The base drop-down class reads that size
 * and places the form at the bounds the owner reports. Disposing removes the view and releases its
 * resources before the base form is disposed.
 */
namespace C1.Win.FlexGrid.ColumnPicker
{
    using C1.Framework;
    using C1.Win.Themes;
    using System.Drawing;
    using System.Windows.Forms;

    internal class ColumnPickerForm : DropDownFormBase
    {
        IColumnPickerView _columnPickerView;
        ColumnPickerOwner _owner;
        Size _defaultSize;

        internal ColumnPickerForm(ColumnPickerOwner owner) : base(owner)
        {
            InitializeComponent();
            AutoScaleMode = AutoScaleMode.Dpi;
            NoPostOnEnter = true;
            _owner = owner;
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            AutoScaleDimensions = new SizeF(96F, 96F);
            ClientSize = new Size(446, 214);
            ResumeLayout(false);
        }

        internal void Initialize(IColumnPickerView columnPickerView, ColumnPickerSearchMode searchMode, object theme)
        {
            _columnPickerView = columnPickerView;
            Controls.Add(_columnPickerView as Control);
            _columnPickerView.Initialize(theme);
            // Size.Empty means the view has no preferred size, so the form's own Size is used; the
            // form starts with a 446 x 214 client area at 96 DPI.
            _defaultSize = _columnPickerView.ViewDefaultSize != Size.Empty ? _columnPickerView.ViewDefaultSize : Size;
            Focusable = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Controls.Remove(_columnPickerView as Control);
                _columnPickerView.ReleaseResources();
            }
            base.Dispose(disposing);
        }

        protected override Size GetContentSize()
        {
            return _defaultSize;
        }

        protected override Rectangle GetOwnerBounds()
        {
            return _owner.GetBounds();
        }

        public override void ApplyStyle(BaseStyle style, int dpi)
        {
        }
    }
}
