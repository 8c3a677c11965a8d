/*
 * Connects a slicer view model to its view and theme. Model events push settings, selection mode
 * and the Clear button's state into the view, while view button clicks and selection changes call
 * back into the model. Theme changes re-apply every style to the view's elements and re-tint the
 * button images. A private _updating flag keeps model events raised by a view-driven update from
 * switching the view's selection mode in the middle of that update.
 */
namespace C1.Win.FlexPivot.Internals
{
    using C1.Framework;
    using C1.PivotEngine;
    using C1.Win.FlexPivot.Styles;
    using C1.Win.TreeView;
    using System;
    using System.ComponentModel;
    using System.Drawing;

    internal class SlicerPresenter : IDisposable
    {
        #region Fields
        private bool _disposed;
        private readonly ISlicerViewModel _model;
        private readonly ISlicerView _view;
        private readonly ISlicerStyles _styles;
        private readonly ISlicerThemeProvider _themeProvider;

        private C1.Win.ImageWorkerService _iws;

        #endregion Fields

        #region Constructor
        public SlicerPresenter(ISlicerViewModel model, ISlicerView view, ISlicerThemeProvider themeProvider)
        {
            _model = model;
            _view = view;
            // Service that tints the header button images with the theme's button fore color;
            // disposed with the presenter.
            _iws = new C1.Win.ImageWorkerService();

            //Hook model events
            _model.Changed += OnModelChanged;
            _model.ShowValuesChanged += OnModelShowValuesChanged;
            _model.ShowValuesChanging += OnModelShowValuesChanging;

            //Hook view events
            _view.Bind(_model.BindingSource);
            _view.ClearButtonClick += OnViewClearButtonClick;
            _view.SortButtonClick += OnViewSortButtonClick;
            _view.MultiSelectButtonClick += OnViewMultiSelectButtonClick;
            _view.SelectionChanged += OnViewSelectionChanged;

            //Hook style events
            _themeProvider = themeProvider;
            _themeProvider.PropertyChanged += OnStyleChanged;

            //Set private fields
            _styles = themeProvider.Styles;

            //Apply property changes
            UpdateClearButton();

            //Apply style
            ApplyStyle();
        }

        #endregion
        #region Event Handlers
        /// <summary>
        /// True while one handler is updating view and model together; the guarded handlers do
        /// nothing while it is set, so nested events do not overwrite the selection mode.
        /// </summary>
        private bool _updating;
        private void OnModelShowValuesChanging(object sender, EventArgs e)
        {
            if (_updating is false)
            {
                _updating = true;
                // Switches the view to ExtendedCheckBox before the model replaces or re-checks
                // items; OnModelShowValuesChanged restores the model's own mode afterwards.
                _view.SelectionMode = SelectionMode.ExtendedCheckBox;
                _updating = false;
            }
        }

        private void OnModelShowValuesChanged(object sender, EventArgs e)
        {
            if (_updating is false)
            {
                _updating = true;
                _view.SelectionMode = _model.SelectionMode;
                UpdateClearButton();
                _updating = false;
            }

        }

        private void OnViewSelectionChanged(object sender, EventArgs e)
        {
            if (_updating is false)
            {
                _updating = true;
                _view.SelectionMode = _model.SelectionMode;
                // Pushes the view's check marks into the filter; with the flag set, the model's
                // ShowValuesChanging and ShowValuesChanged raised meanwhile are ignored here.
                _model.UpdateDataSource();
                UpdateClearButton();
                _updating = false;
            }
        }

        /// <summary>
        /// Copies theme values onto the view, header, text and button styles, creating any missing
        /// Style object first so assignments never land on null, then redraws.
        /// </summary>
        private void ApplyStyle()
        {
            if (_view.Style is null)
            {
                _view.Style = new Style();
            }
            _view.Style.Padding = _styles.Common.Padding;
            _view.Style.BackColor = _styles.Common.BackColor;

            if (_view.CheckListControlHost.Style is null)
            {
                _view.CheckListControlHost.Style = new Style();
            }
            _view.CheckListControlHost.Style.Padding = _styles.Common.CheckListPadding;

            if (_view.Header.Style is null)
            {
                _view.Header.Style = new Style();
            }
            _view.Header.Style.Font = _styles.Header.Font;
            _view.Header.Style.Padding = _styles.Header.Padding;
            _view.Header.Style.Margins = _styles.Header.Margins;
            _view.Header.Style.BackColor = _styles.Header.BackColor;
            _view.Header.Style.Corners = _styles.Header.Corners;
            _view.Header.Style.Border = _styles.Header.Border;
            _view.Header.Style.BorderColor = _styles.Header.BorderColor;

            if (_view.Text.Style is null)
            {
                _view.Text.Style = new Style();
            }
            _view.Text.Style.ForeColor = _styles.Header.ForeColor;
            _view.Text.Style.HorizontalAlignment = _styles.Header.HorizontalAlignment;
            _view.Text.Style.VerticalAlignment = _styles.Header.VerticalAlignment;

            ApplyButtonStyle(_styles.Header.Button, _view.Clear);
            ApplyButtonStyle(_styles.Header.Button, _view.MultiSelect);
            ApplyButtonStyle(_styles.Header.Button, _view.Sort);

            UpdateImages();
            _view.Header.SetDirty();
            _view.Invalidate();
        }

        /// <summary>
        /// A button's base, hot, pressed and hot-pressed styles share corners, padding and margins;
        /// only their back color, border color and border come from the matching state in the
        /// theme.
        /// </summary>
        private void ApplyButtonStyle(IButtonStyles style, ButtonElement button)
        {
            if (button.Style is null)
            {
                button.Style = new Style();
            }
            if (button.Style.Hot is null)
            {
                button.Style.Hot = new Style();
            }
            if (button.Style.Pressed is null)
            {
                button.Style.Pressed = new Style();
            }
            if (button.Style.HotPressed is null)
            {
                button.Style.HotPressed = new Style();
            }
            button.Style.Corners = style.Corners;
            button.Style.Padding = style.Padding;
            button.Style.Hot.Padding = style.Padding;
            button.Style.HotPressed.Padding = style.Padding;
            button.Style.Pressed.Padding = style.Padding;
            button.Style.Margins = style.Margins;
            button.Style.Pressed.Margins = style.Margins;
            button.Style.HotPressed.Margins = style.Margins;
            button.Style.Hot.Margins = style.Margins;
            button.Style.ForeColor = style.ForeColor;

            ApplyButtonStateStyle(style, style.Default, button.Style);
            ApplyButtonStateStyle(style, style.Hot, button.Style.Hot);
            ApplyButtonStateStyle(style, style.Pressed, button.Style.Pressed);
            ApplyButtonStateStyle(style, style.HotPressed, button.Style.HotPressed);
        }

        private void ApplyButtonStateStyle(IButtonStyles style, IButtonStateStyles buttonStateStyle, Style frameworkStyle)
        {
            frameworkStyle.Corners = style.Corners;
            frameworkStyle.BackColor = buttonStateStyle.BackColor;
            frameworkStyle.BorderColor = buttonStateStyle.BorderColor;
            frameworkStyle.Border = buttonStateStyle.Border;
        }

        private void UpdateImages()
        {
            Color foreColor = _styles.Header.Button.ForeColor;
            // Images are only changed when the theme supplies a ButtonImages set; otherwise the
            // buttons keep their current images.
            if (_styles.Header.Images is ButtonImages buttonImages)
            {
                _view.Clear.Image = _iws.GetColoredImage(buttonImages.Clear, foreColor);
                _view.MultiSelect.Image = _iws.GetColoredImage(buttonImages.MultiSelect, foreColor);
            }
            UpdateSortImage();
        }

        private void UpdateSortImage()
        {
            if (_styles.Header.Images is ButtonImages buttonImages)
            {
                Color foreColor = _styles.Header.Button.ForeColor;
                // Ascending and Descending pick their own images; any other order shows the
                // SortNone image.
                if (_model.SortOrder == System.Data.SqlClient.SortOrder.Ascending)
                {
                    _view.Sort.Image = _iws.GetColoredImage(buttonImages.SortAscending, foreColor);
                }
                else if (_model.SortOrder == System.Data.SqlClient.SortOrder.Descending)
                {
                    _view.Sort.Image = _iws.GetColoredImage(buttonImages.SortDescending, foreColor);
                }
                else
                {
                    _view.Sort.Image = _iws.GetColoredImage(buttonImages.SortNone, foreColor);
                }
            }
        }

        private void OnStyleChanged(object sender, PropertyChangedEventArgs e)
        {
            ApplyStyle();
        }

        private void OnViewMultiSelectButtonClick(object sender, EventArgs e)
        {
            _model.ToggleMultiSelect();
        }

        private void OnViewSortButtonClick(object sender, EventArgs e)
        {
            _model.ToggleSort();
        }

        private void OnViewClearButtonClick(object sender, EventArgs e)
        {
            _updating = true;

            // Keeps ExtendedCheckBox if the model is in multi-select mode, and otherwise uses
            // MultiCheckBox, while the filter is cleared.
            _view.SelectionMode = _model.SelectionMode == SelectionMode.ExtendedCheckBox ? SelectionMode.ExtendedCheckBox : SelectionMode.MultiCheckBox;
            // The flag is set around SelectAll so the model's events during the reset do not
            // change the mode chosen above.
            _model.SelectAll();

            _updating = false;

            UpdateClearButton();
        }

        private void OnModelChanged(object sender, EventArgs e)
        {
            // Update view from model
            _view.CheckBoxes = _model.ShowCheckBoxes;
            _view.Clear.Visible = _model.ShowClear;
            _view.Header.Visible = _model.ShowHeader;
            _view.MultiSelect.Visible = _model.ShowMultiSelect;
            // The Select All entry appears only when it is requested and multi-select is on.
            _view.ShowSelectAll = _model.ShowSelectAll && _model.MultiSelect;
            _view.Sort.Visible = _model.ShowSort;
            _view.Text.Text = _model.Text;
            _view.MultiSelect.Checked = _model.MultiSelect;
            _view.SelectionMode = _model.SelectionMode;

            UpdateClearButton();
            UpdateSortImage();


            _view.Header.Invalidate();
        }

        private void UpdateClearButton()
        {
            // Clear is disabled when every item is checked, meaning no filter, which includes an
            // empty list.
            _view.Clear.Enabled = _model.AreAllChecked ? false : true;
        }
        #endregion

        public C1FlexPivotPanel DataSource { get; internal set; }

        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // Releases the image service and unsubscribes from the model's events and the
                    // view's button clicks.
                    _iws?.Dispose();

                    _model.Changed -= OnModelChanged;
                    _model.ShowValuesChanged -= OnModelShowValuesChanged;
                    _model.ShowValuesChanging -= OnModelShowValuesChanging;

                    _view.ClearButtonClick -= OnViewClearButtonClick;
                    _view.SortButtonClick -= OnViewSortButtonClick;
                    _view.MultiSelectButtonClick -= OnViewMultiSelectButtonClick;
                }
                _disposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
