/*
 * Ribbon element that shows minimize, restore and close buttons for a child form, and forwards
 * each click to the ribbon form's matching child-window action. ShowButtons rebuilds the children
 * from the form's ControlBox, MinimizeBox and MaximizeBox settings, and HideButtons removes them.
 * UpdateStyle picks a glyph and colors per button from its pressed, hot or caption-active state.
 * The glyph comes from the style's colored glyph set or, failing that, from an icon the button
 * renders itself. ApplyStyleSet clears the buttons' images and sizes the area and buttons from the
 * style constants.
 */
using C1.Util.Localization;
using C1.Win.Ribbon.Localization;
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.Ribbon
{
    internal class XRibbonChildButtons : XRibbonElement
    {
        C1.Framework.ButtonElement _minimizeButton;
        C1.Framework.ButtonElement _restoreButton;
        C1.Framework.ButtonElement _closeButton;

        internal XRibbonChildButtons(IRibbonItem ribbonItem)
            : base(ribbonItem)
        {
            // The same three button instances live as long as the element and are re-added by
            // ShowButtons, so their handlers are attached only once, here.
            _minimizeButton = new ChildButtonElement(FormButtonStyle.Minimize);
            _minimizeButton.Click += new EventHandler(MinimizeButton_Click);
            _minimizeButton.ToolTipText = Strings.WindowButtons.MinimizeWindow;
            // Created with the Maximize style, but drawn with the restore glyph and given the
            // restore tooltip.
            _restoreButton = new ChildButtonElement(FormButtonStyle.Maximize);
            _restoreButton.Click += new EventHandler(RestoreButton_Click);
            _restoreButton.ToolTipText = Strings.WindowButtons.RestoreWindow;
            _closeButton = new ChildButtonElement(FormButtonStyle.Close);
            _closeButton.Click += new EventHandler(CloseButton_Click);
            _closeButton.ToolTipText = Strings.WindowButtons.Close;
        }

        internal override void Dispose()
        {
            CleanImages();
            base.Dispose();
        }

        internal override bool IsDraggable
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Children are cleared first, so repeated calls never duplicate buttons. Without
        /// ControlBox no button appears. Close is added whenever ControlBox is set; minimize and
        /// restore are added only when their form flags allow. Example: ControlBox on, MinimizeBox
        /// off and MaximizeBox on give restore, then close.
        /// </summary>
        internal void ShowButtons(Form childForm)
        {
            Children.Clear();
            if (childForm.ControlBox)
            {
                if (childForm.MinimizeBox)
                    Children.Add(_minimizeButton);
                if (childForm.MaximizeBox)
                    Children.Add(_restoreButton);
                Children.Add(_closeButton);
            }
        }

        internal void HideButtons()
        {
            Children.Clear();
        }

        /// <summary>
        /// Elements other than the three buttons get no glyph. Pressed takes priority over hot, and
        /// the close button uses its own pressed and hot color and brush. In the normal state only
        /// the fore color is chosen, from the active or inactive caption color, and the back brush
        /// is left unchanged. The method returns true in every case.
        /// </summary>
        protected override bool UpdateStyle(C1.Framework.DynamicStyle ds, C1.Framework.Element te)
        {
            StyleGlyph glyph = StyleGlyph.None;
            if (te == _closeButton)
                glyph = StyleGlyph.CloseButton;
            else if (te == _minimizeButton)
                glyph = StyleGlyph.MinimizeButton;
            else if (te == _restoreButton)
                glyph = StyleGlyph.RestoreButton;

            // The style owner must be an XStyleSet, and in the normal state the ribbon item must
            // be a C1Ribbon; other types make these casts throw.
            var ribbonStyle = ((XStyleSet)(object)ds.Owner).RibbonStyle;
            StyleColorSet colorSet = ribbonStyle.ColorSet;
            Color foreColor;
            if (te.IsPressed)
            {
                if (te == _closeButton)
                {
                    foreColor = colorSet[StyleColor.FormPressedCloseButton];
                    ds.BackBrushProvider = ribbonStyle.BrushSet.GetBrushProvider(StyleBrush.FormPressedCloseButton);
                }
                else
                {
                    foreColor = colorSet[StyleColor.FormPressedGlyph];
                    ds.BackBrushProvider = ribbonStyle.BrushSet.GetBrushProvider(StyleBrush.FormPressedButton);
                }
            }
            else if (te.IsHot)
            {
                if (te == _closeButton)
                {
                    foreColor = colorSet[StyleColor.FormHotCloseButton];
                    ds.BackBrushProvider = ribbonStyle.BrushSet.GetBrushProvider(StyleBrush.FormHotCloseButton);
                }
                else
                {
                    foreColor = colorSet[StyleColor.FormHotGlyph];
                    ds.BackBrushProvider = ribbonStyle.BrushSet.GetBrushProvider(StyleBrush.FormHotButton);
                }
            }
            else
            {
                XRibbon xribbon = ((C1Ribbon)this.RibbonItem).XRibbon;
                bool captionActive = xribbon.CaptionActive;
                foreColor = colorSet[captionActive ? StyleColor.TabAreaCaption : StyleColor.TabAreaInactiveCaption];
            }
            ds.BackImage = ribbonStyle.GlyphSet.GetColored(glyph, foreColor, ds.RightToLeft);

            // When the glyph set gives no colored image, the button renders its own path icon with
            // the same glyph and color, if it is a ChildButtonElement.
            if (ds.BackImage == null)
            {
                var childButton = te as ChildButtonElement;
                if (childButton != null)
                {
                    childButton.UpdateGlyph(glyph, ribbonStyle, foreColor);

                    var childButtonImage = childButton.GetImage();
                    if (childButtonImage != null)
                        ds.BackImage = childButtonImage;
                }
            }
            return true;
        }

        /// <summary>
        /// Drops the images held by the three buttons; runs before restyling and on disposal.
        /// </summary>
        void CleanImages()
        {
            _minimizeButton.Image = null;
            _restoreButton.Image = null;
            _closeButton.Image = null;
        }

        internal override void ApplyStyleSet(XStyleSet xss)
        {
            CleanImages();
                        
            RibbonStyle rs = xss.RibbonStyle;
            // Area height follows the tab area height. Each button is MdiChildButtonWidth by
            // SmallItemHeight, converted from logical to device units.
            Height = RibbonItem.LogicalToDeviceUnits(rs.ConstSet[StyleConst.TabAreaHeight]);
            Style = xss[XRibbonStyles.ChildButtonArea];
            Size sz = RibbonItem.LogicalToDeviceUnits(new Size(rs.ConstSet[StyleConst.MdiChildButtonWidth], rs.ConstSet[StyleConst.SmallItemHeight]));
            _minimizeButton.Size = sz;
            _minimizeButton.Style = xss[XFormAreaStyles.WindowButton];
            _restoreButton.Size = sz;
            _restoreButton.Style = xss[XFormAreaStyles.WindowButton];
            _closeButton.Size = sz;
            _closeButton.Style = xss[XFormAreaStyles.WindowButton];
        }

        /// <summary>
        /// Each click handler casts the ribbon control to C1Ribbon and does nothing when it has no
        /// ribbon form.
        /// </summary>
        private void MinimizeButton_Click(object sender, EventArgs e)
        {
            IC1RibbonForm ribbonForm = ((C1Ribbon)(object)RibbonItem.RibbonControl).RibbonForm;
            if (ribbonForm != null)
                ribbonForm.ClickChildMinimize();
        }

        private void RestoreButton_Click(object sender, EventArgs e)
        {
            IC1RibbonForm ribbonForm = ((C1Ribbon)(object)RibbonItem.RibbonControl).RibbonForm;
            if (ribbonForm != null)
                ribbonForm.ClickChildRestore();
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            IC1RibbonForm ribbonForm = ((C1Ribbon)(object)RibbonItem.RibbonControl).RibbonForm;
            if (ribbonForm != null)
                ribbonForm.ClickChildClose();
        }

        /// <summary>
        /// Window button that clicks only when a left press and release both happen on it, and that
        /// names itself to accessibility after its form button style.
        /// </summary>
        private class ChildButtonElement : C1.Framework.ButtonElement, IRibbonAccessibleElement
        {
            private FormButtonStyle _formButtonStyle;
            private ElementAccessibleObject _accObject;

            internal ChildButtonElement(FormButtonStyle formButtonStyle)
                : base((C1.Framework.Style)null, (object[])null)
            {
                _formButtonStyle = formButtonStyle;
            }

            #region IRibbonAccessibleElement Members

            C1.Framework.Element IRibbonAccessibleElement.Element
            {
                get { return this; }
            }

            AccessibleObject IRibbonAccessibleElement.AccessibleObject
            {
                get 
                {
                    if (_accObject == null)
                        _accObject = new ElementAccessibleObject(this);
                    return _accObject;
                }
            }

            AccessibleRole IRibbonAccessibleElement.Role
            {
                get { return AccessibleRole.PushButton; }
            }

            string IRibbonAccessibleElement.Name
            {
                get 
                {
                    // Maximize-style buttons are announced as Restore to match their glyph; other
                    // styles use the enum name.
                    if (_formButtonStyle == FormButtonStyle.Maximize)
                        return "Restore";
                    return _formButtonStyle.ToString();
                }
            }

            string IRibbonAccessibleElement.Value
            {
                get { return string.Empty; }
                set { }
            }

            AccessibleStates IRibbonAccessibleElement.State
            {
                get
                {
                    // Unavailable is the only flag ever reported, and only while disabled.
                    AccessibleStates state = 0;
                    if (!IsEnabled)
                        state |= AccessibleStates.Unavailable;
                    return state;
                }
            }

            ArrayList IRibbonAccessibleElement.Children
            {
                get { return null; }
            }

            string IRibbonAccessibleElement.DefaultAction
            {
                get { return "Click"; }
            }

            void IRibbonAccessibleElement.DoDefaultAction()
            {
                OnClick();
            }

            void IRibbonAccessibleElement.Focus()
            {
            }
            #endregion

            #region mouse events
            /// <summary>
            /// Set by a left press on an enabled, hot button; cleared by any left release or by
            /// lost capture. While it is set, moving the mouse keeps hot and pressed equal to
            /// whether the pointer is over the button.
            /// </summary>
            bool _mouseDownOccured;
            public override void OnMouseMove(MouseEventArgs e)
            {
                base.OnMouseMove(e);
                if (_mouseDownOccured)
                    IsHot = IsPressed = RibbonUtil.IsElementHot(this);
            }

            /// <summary>
            /// Presses on a disabled or unhovered button are ignored entirely, including base
            /// handling.
            /// </summary>
            public override void OnMouseDown(MouseEventArgs e)
            {
                if (IsEnabled && IsHot)
                {
                    if (e.Button == MouseButtons.Left)
                        _mouseDownOccured = true;
                    base.OnMouseDown(e);
                }
            }

            public override void OnMouseUp(MouseEventArgs e)
            {
                // A click requires the button to be enabled and pressed, a left button whose press
                // started here, and the pointer still over the button. The base release handler is
                // not called.
                if (IsEnabled && IsPressed &&
                    e.Button == MouseButtons.Left && _mouseDownOccured && RibbonUtil.IsElementHot(this))
                {
                    OnClick();
                }
                if (e.Button == MouseButtons.Left)
                {
                    _mouseDownOccured = false;
                }
            }

            public override void OnMouseLostCapture(MouseEventArgs e)
            {
                _mouseDownOccured = false;
            }
            #endregion

            #region Draw Glyph
            C1.Framework.C1PathIcon _icon;
            C1.Framework.PathIconRenderer _renderer;
            StyleGlyph _glyph;

            /// <summary>
            /// The icon and renderer are rebuilt only when the glyph changes, and the old renderer
            /// is disposed. Color, device DPI and direction are updated on every call. The renderer
            /// is created at 96 DPI and then given the host view's DPI.
            /// </summary>
            public void UpdateGlyph(StyleGlyph glyph, RibbonStyle ribbonStyle, Color color)
            {
                if (_glyph != glyph)
                {
                    _glyph = glyph;
                    _icon = ribbonStyle.GlyphSet.CreateIcon(glyph);
                    _renderer?.Dispose();
                    _renderer = new C1.Framework.PathIconRenderer(_icon, 96);
                }

                _renderer.Color = color;
                _renderer.DeviceDpi = HostView.DeviceDpi;
                _renderer.RightToLeft = RightToLeft;
            }

            /// <summary>
            /// Returns null until UpdateGlyph has created a renderer.
            /// </summary>
            public Image GetImage()
            {
                return _renderer?.GetImage();
            }
            #endregion
        }
    }
}
