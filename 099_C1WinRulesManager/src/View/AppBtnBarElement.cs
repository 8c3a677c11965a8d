/*
 * Shows a cancel button and an accept button, labelled with the localized Apply text, in one row
 * pushed to the far edge of the padded bounds. Each button's Click is relayed through this bar's
 * OkClick or CancelClick event. GetFocusableElements gives the visible, enabled buttons in child
 * order, cancel first. Dispose only unhooks the two Click handlers.
 */
using System;
using System.Collections.Generic;
using C1.Framework;
using C1.Win.RulesManager.Localization;

namespace C1.Win.RulesManager.View
{
    internal class AppBtnBarElement : BaseRowPanel, IStyledElement, IDisposable
    {
        /// <summary>
        /// Spacing in logical pixels; the constructor scales it with Util.HighDpi.GetSize.
        /// </summary>
        private const int c_childSpacing = 4;

        private AcceptButton _ok;
        private CancelButton _cancel;
        public event EventHandler OkClick;
        public event EventHandler CancelClick;

        public AppBtnBarElement()
        {
            // Create the buttons.
            _ok = new AcceptButton();
            _cancel = new CancelButton();
            // Handle the button Click events.
            _ok.Click += new EventHandler(OnOkClick);
            _cancel.Click += new EventHandler(OnCancelClick);
            // Add them to the children.
            Children.Add(_cancel);
            // Children order is cancel, then accept. Both the horizontal alignment and
            // GetFocusableElements follow this order.
            Children.Add(_ok);
            // Setting up a style with specified ChildSpacing.
            Style = new Style()
            {
                ChildSpacing = Util.HighDpi.GetSize(c_childSpacing),
            };
        }

        protected override void AlignChildren(System.Drawing.Graphics g)
        {
            // Rectangle is a struct, so this is a copy and Bounds itself is not changed. The copy
            // is shifted by the left and top padding and shrunk by Padding.Width and
            // Padding.Height.
            System.Drawing.Rectangle innerBounds = Bounds;
            innerBounds.X += Style.Padding.Left;
            innerBounds.Width -= Style.Padding.Width;
            innerBounds.Y += Style.Padding.Top;
            innerBounds.Height -= Style.Padding.Height;

            // Align children horizontally.
            AlignHorizontally(innerBounds, Alignment.Far, 0, Children.Count);
        }

        /// <summary>
        /// Hidden or disabled buttons are skipped, so the list can be empty.
        /// </summary>
        public List<Element> GetFocusableElements()
        {
            var result = new List<Element>();
            if (_cancel.IsVisible && _cancel.IsEnabled)
            {
                result.Add(_cancel);
            }
            if (_ok.IsVisible && _ok.IsEnabled)
            {
                result.Add(_ok);
            }
            return result;
        }

        private void OnOkClick(object sender, EventArgs e)
        {
            // The original sender, the inner button, is passed on rather than this bar.
            OkClick?.Invoke(sender, e);
        }

        private void OnCancelClick(object sender, EventArgs e)
        {
            CancelClick?.Invoke(sender, e);
        }

        #region IDisposable
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the Click subscriptions are removed, so the buttons no longer call back into this
        /// bar. The null checks allow disposal after a partial setup.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_ok != null)
                {
                    _ok.Click -= OnOkClick;
                }
                if (_cancel != null)
                {
                    _cancel.Click -= OnCancelClick;
                }
            }
        }
        #endregion

        #region IStyledElement
        Style IStyledElement.Style => Style;
        bool IStyledElement.Enabled
        {
            get { return Enabled; }
            set { Enabled = value; }
        }

        bool IStyledElement.Visible
        {
            get { return Visible; }
            set { Visible = value; }
        }
        #endregion

        private class AcceptButton : BaseButtonElement
        {
            /// <summary>
            /// The caption comes from the localized Apply string. Name "Accept" identifies the
            /// button.
            /// </summary>
            public AcceptButton() : base(ButtonType.Default, Localization.Strings.Apply)
            {
                Name = "Accept";
            }

            protected override Themes.BaseC1FrameworkStyle GetBaseStyle(Styles.RulesManagerStyles theme)
            {
                // A null theme gives a null style through the null-conditional operator.
                return theme?.Buttons.AcceptButton;
            }
        }

        private class CancelButton : BaseButtonElement
        {
            public CancelButton() : base(ButtonType.Default, Localization.Strings.Cancel)
            {
                Name = "Cancel";
            }

            protected override Themes.BaseC1FrameworkStyle GetBaseStyle(Styles.RulesManagerStyles theme)
            {
                return theme?.Buttons.CancelButton;
            }
        }
    }
}
