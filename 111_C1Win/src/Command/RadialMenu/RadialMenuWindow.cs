/*
 * Draws a circular menu in a shaped window: only a center button while collapsed, and a ring of
 * equal-angle sectors, one per item of the current menu provider, while expanded. Mouse handlers
 * hit-test the cursor against the center area and the sector pies and store the result in three
 * hover fields, which in turn pick the styles, the tooltip geometry and the action DoClick
 * performs. Choosing a sector that has children makes that item the shown menu through ApplyMenu
 * and plays a pulse; the center button returns to the parent menu or collapses the window.
 * Expanding and collapsing resize the window around a fixed screen center with SetBounds and run a
 * timer animation whose per-frame geometry reaches DrawContent as the redraw cookie.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using C1.Win.Command;
using C1.Win.Themes.Shared;

namespace C1.Win.Command.RadialMenu
{
    // radial menu as drawn on the screen
    internal class RadialMenuWindow : ShapedWindow
    {
        /// <summary>
        /// Result of GetHoverClickAction that DoClick switches on: ItemExpand makes the hovered
        /// item the shown menu, ItemClick invokes it, CenterButtonClick goes up a level or
        /// collapses.
        /// </summary>
        private enum ClickAction
        {
            None,
            CenterButtonClick,
            ItemClick,
            ItemExpand
        }

        // Hit-test for the window contents
        private enum WindowPart
        {
            None,
            /// <summary>
            /// Values are bit flags so the masks can test groups: CenterMask (0x3) covers both
            /// center parts, SectorProperMask (0xC) covers the inner and outer sector body, and
            /// SectorMask (0x1C) also includes the border ring. HitTest reports CenterButton for
            /// the whole center area and never reports CenterSurround.
            /// </summary>
            CenterButton = 0x0001,
            CenterSurround = 0x0002,
            CenterMask = 0x0003,
            SectorInner = 0x0004,
            SectorOuter = 0x0008,
            SectorBorder = 0x0010,
            SectorProperMask = 0x000C,
            SectorMask = 0x001C
        }

        /// <summary>
        /// Defaults in pixels; with them the center hit area has radius (28 + 70) / 2 = 49.
        /// </summary>
        private const int c_DefButtonRadius = 28;
        private const int c_DefInnerRadius = 70;
        private const int c_DefBorderWidth = 24;
        private const TooltipPosition c_DefTooltipPosition = TooltipPosition.Left;
        private const int c_DefMaxTooltipWidth = 200;
        private const int c_DefTooltipGap = 20;

        /// <summary>
        /// Notified by DoClick after an item handles a click; may be null, in which case only the
        /// item itself is told.
        /// </summary>
        private IRootMenu _rootMenu;
        private IMenuProvider _menu;        // the menu being shown on the radialwindow
        /// <summary>
        /// Fixed screen point that every bounds calculation is built around, so the menu grows and
        /// shrinks about the same spot.
        /// </summary>
        private Point _centerOnScreen = Point.Empty;
        private int _buttonRadius = c_DefButtonRadius;  // radius of the center button
        // radius of the area around the center button that is hit-tested as the center
        private int _buttonSurroundRadius = (c_DefButtonRadius + c_DefInnerRadius) / 2;
        // the radius of the radial menu when expanded
        private int _radius;
        // the "inner" radius of the sector shape
        private int _innerRadius = c_DefInnerRadius;
        // the width of the outer ring of the sectors
        private int _borderWidth = c_DefBorderWidth;
        /// <summary>
        /// Extra window space on the side where the tooltip goes, set by AdjustGeometryForTooltip;
        /// every window-relative rectangle is shifted by it.
        /// </summary>
        private Padding _outerPadding = Padding.Empty;
        private bool _useAnimation = true;
        private TooltipPosition _tooltipPosition = c_DefTooltipPosition;
        private int _maxTooltipWidth = c_DefMaxTooltipWidth;
        private int _tooltipGap = c_DefTooltipGap;
        /// <summary>
        /// Tooltip rectangle in window coordinates, computed in AdjustGeometryForTooltip and
        /// painted by DrawTooltip.
        /// </summary>
        private Rectangle _tooltipRect = Rectangle.Empty;
        
        /// <summary>
        /// Decides whether DoClick runs from OnMouseDown or from OnMouseUp.
        /// </summary>
        private bool _clickOnMouseDown;
        private bool _expanded;
        /// <summary>
        /// True while the animation timer runs; mouse hover handling is skipped then, DrawContent
        /// draws from the cookie geometry and GetButtonRect uses the expanded layout.
        /// </summary>
        private bool _animating;
        /// <summary>
        /// Timer interval in milliseconds, frame counts for expand/collapse and for the pulse, and
        /// the degrees the sectors rotate through during expand or collapse.
        /// </summary>
        private const int _animeInterval = 10;
        private const int _animeExpandFrames = 10;
        private const int _animePulseFrames = 12;
        private const float _animeLongAngle = 80;
        /// <summary>
        /// Cached item count of the shown menu; refreshed by ApplyMenu, UpdateStartAngle and the
        /// draw methods, and read by HitTest.
        /// </summary>
        private int _segmentsNumber;
        private float _segmentsStartAngle;
        // the gap angle between neighbouring sectors
        private const float _segmentsGapAngle = 0.0f;
        /// <summary>
        /// Hover triple written together by HandleMouseMove, HandleMouseLeave and OnMouseUp; index
        /// is -1 when no sector is hovered.
        /// </summary>
        private bool _hover;
        private WindowPart _hoverWindowPart;
        private int _hoverSectorIndex = -1;
        /// <summary>
        /// Set between mouse down and mouse up so the hovered button or item is drawn with its
        /// Pressed style.
        /// </summary>
        private bool _pressed;
        private static readonly StringFormat s_itemTextSF;
        private static readonly StringFormat s_tooltipSF;
        // padding to add to the tooltip height/width
        internal static readonly Dictionary<TooltipPosition, Padding> s_tooltipPaddingAdjustment = new Dictionary<TooltipPosition, Padding>() 
        {
            { TooltipPosition.None, Padding.Empty },
            { TooltipPosition.Left, new Padding(1, 0, 0, 0) },
            { TooltipPosition.Top, new Padding(0, 1, 0, 0) },
            { TooltipPosition.Right, new Padding(0, 0, 1, 0) },
            { TooltipPosition.Bottom, new Padding(0, 0, 0, 1) },
        };

        /// <summary>
        /// Style tree read on every draw; the constructor assigns a new instance.
        /// </summary>
        public XStyle XStyle { get; set; }

        internal IMenuProvider Menu
        {
            get { return _menu; }
        }

        static RadialMenuWindow()
        {
            // Item text is centered on the point it is drawn at, and HotkeyPrefix.Show renders an
            // ampersand-marked letter underlined instead of showing the ampersand.
            s_itemTextSF = new StringFormat();
            s_itemTextSF.Alignment = StringAlignment.Center;
            s_itemTextSF.LineAlignment = StringAlignment.Center;
            s_itemTextSF.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;

            // Tooltip text is centered inside the tooltip rectangle.
            s_tooltipSF = new StringFormat();
            s_tooltipSF.Alignment = StringAlignment.Center;
            s_tooltipSF.LineAlignment = StringAlignment.Center;
        }

        /// <summary>
        /// Order matters: ApplyMenu needs the provider before anything else, Radius is set before
        /// ButtonRadius because the ButtonRadius setter compares against Radius, and since the
        /// window is not expanded the ButtonRadius setter sizes it to the collapsed button.
        /// Example: center (500, 300), no padding, button radius 28 gives Bounds (472, 272, 57,
        /// 57).
        /// </summary>
        public RadialMenuWindow(IRootMenu rootMenu, IMenuProvider menuProvider, System.Windows.Forms.Form owner, bool autoHide, Point screenPosition, int radius)
            : base(owner, Rectangle.Empty, autoHide)
        {
            this.XStyle = new XStyle();
            _rootMenu = rootMenu;
            _centerOnScreen = new Point(screenPosition.X, screenPosition.Y);
            _outerPadding = Padding.Empty;
            ApplyMenu(menuProvider);
            Radius = radius;
            ButtonRadius = c_DefButtonRadius;
        }

        // Override the base class - the menu is not fixed where the mouse was clicked, move the center, too.
        protected override void OnWindowMoved(int dx, int dy)
        {
            // Keeps the stored center in step with the window so later SetBounds calls keep the
            // menu where it was moved to.
            _centerOnScreen.Offset(dx, dy);
        }

        // public properties

        // The radius of the radial menu shown on the screen. 
        //
        // The value is the radius in pixels and it must not be less than ButtonRadius.
        public int Radius
        {
            get
            {
                return _radius;
            }
            set
            {
                // A radius equal to the button radius is accepted; only a smaller one throws.
                if (value < _buttonRadius)
                {
                    throw new Exception("Radius must be greater than ButtonRadius.");
                }

                _radius = value;

                // Window size follows Radius only when expanded; collapsed, it keeps the button
                // size.
                if (Expanded)
                {
                    SetBounds(value);
                }
            }
        }

        // Where the center of the sectors must stay.
        public Point CenterOnScreen
        {
            get
            {
                return _centerOnScreen;
            }

            set
            {
                // The field is not written here; the window is moved by the difference and
                // OnWindowMoved then offsets the stored center.
                Move(value.X - _centerOnScreen.X, value.Y - _centerOnScreen.Y);
            }
        }

        // The radius of the center part of "radial menu window". 
        //
        // The value is in pixels, defaults to 28. 
        public int ButtonRadius
        {
            get
            {
                return _buttonRadius;
            }
            set
            {
                // Requires Radius to be set first; in the constructor Radius is assigned just
                // before this setter runs.
                if (value > Radius)
                {
                    throw new Exception("Radius must be greater than ButtonRadius.");
                }

                // change the radius of the center circle.
                _buttonRadius = value;
                // The center hit area lies halfway between button and inner radius, for example
                // (28 + 70) / 2 = 49.
                _buttonSurroundRadius = (_buttonRadius + _innerRadius) / 2;
                if (!Expanded)
                {
                    // Collapsed, the window is just the button, so its bounds follow the button
                    // radius.
                    SetBounds(value);
                }
            }
        }

        /// <summary>
        /// Width of the outer border ring; only read on the next draw and hit test, bounds are not
        /// changed.
        /// </summary>
        public int BorderWidth
        {
            get
            {
                return _borderWidth;
            }
            set
            {
                _borderWidth = value;
            }
        }

        public int InnerRadius
        {
            get
            {
                return _innerRadius;
            }
            set
            {
                // Moves the inner edge of the sector body, so the center hit area is recomputed as
                // in ButtonRadius.
                _innerRadius = value;
                _buttonSurroundRadius = (_buttonRadius + _innerRadius) / 2;
            }
        }

        // Where the tooltip of the current open item should be displayed.
        public TooltipPosition TooltipPosition
        {
            get
            {
                return _tooltipPosition;
            }
            set
            {
                _tooltipPosition = value;
            }
        }

        // Specifies if the radial menu is showing the open circle (with the sectors) or hidden when only the center
        //   button is drawn.
        public bool Expanded
        {
            get
            {
                return _expanded;
            }

            set
            {
                // Acts only on a real change. Expanding grows the bounds first so the animation
                // has room; collapsing keeps the large bounds until Animate shrinks them at the
                // end.
                if (value != _expanded)
                {
                    _expanded = value;
                    if (_expanded)
                    {
                        SetBounds(Radius);
                    }

                    Animate();
                }
            }
        }

        public bool UseAnimation
        {
            get
            {
                return _useAnimation;
            }
            set
            {
                _useAnimation = value;
            }
        }

        public bool ClickOnMouseDown
        {
            get
            {
                return _clickOnMouseDown;
            }
            set
            {
                _clickOnMouseDown = value;
            }
        }

        /// <summary>
        /// Applied on every mouse move in OnMouseMove.
        /// </summary>
        public Cursor Cursor { get; set; }

        /// <summary>
        /// Returns the button square in window coordinates. Expanded or animating, it sits in the
        /// middle of the 2 * radius box, e.g. radius 100, button 28, no padding gives (72, 72, 56,
        /// 56); collapsed, the window holds only the button, so it starts at the padding corner.
        /// </summary>
        private Rectangle GetButtonRect()
        {
            if (Expanded || _animating)
            {
                return new Rectangle(_radius - _buttonRadius + _outerPadding.Left, _radius - _buttonRadius + _outerPadding.Top, _buttonRadius * 2, _buttonRadius * 2);
            }
            return new Rectangle(_outerPadding.Left, _outerPadding.Top, _buttonRadius * 2, _buttonRadius * 2);
        }

        /// <summary>
        /// Bounding square of the full expanded circle in window coordinates, shifted by the
        /// tooltip padding.
        /// </summary>
        private Rectangle GetOuterRect()
        {
            return new Rectangle(_outerPadding.Left, _outerPadding.Top, _radius * 2, _radius * 2);
        }

        // Set our form's Bounds based on the "expanded" state of the menu.
        //
        private void SetBounds(int radius)
        {
            // Centers a square of the given radius on the screen center and adds the tooltip
            // padding on its side; the extra pixel fits an odd-sized circle. Example: center (500,
            // 300), radius 100, no padding gives (400, 200, 201, 201).
            Bounds = new Rectangle(
                _centerOnScreen.X - radius - _outerPadding.Left,
                _centerOnScreen.Y - radius - _outerPadding.Top,
                radius * 2 + 1 + _outerPadding.Left + _outerPadding.Right,
                radius * 2 + 1 + _outerPadding.Top + _outerPadding.Bottom);
        }

        /// <summary>
        /// Per-frame geometry handed to Redraw as the cookie and read back in DrawAnimating.
        /// </summary>
        private class AnimateGeometry
        {
            public int Radius { get; set; }
            public float StartAngle { get; set; }
            public int BorderWidth { get; set; }
        }

        // pulse = opening new submenu 
        private void Animate(bool pulse = false)
        {
            // Without animation, expanding has already resized in the Expanded setter; collapsing
            // shrinks to the button here before the single redraw.
            if (!UseAnimation)
            {
                if (!Expanded)
                {
                    SetBounds(ButtonRadius);
                }
                Redraw();
                return;
            }

            _animating = true;

            // Expanding: as complete goes from 0 to 1 the radius grows from ButtonRadius to Radius
            // and the start angle turns from 80 degrees behind the final angle to it. Example:
            // button 28, radius 128, complete 0.5 gives radius 78.
            var morph = new Func<float, AnimateGeometry>(complete =>
            {
                return new AnimateGeometry()
                {
                    Radius = (int)Math.Round(ButtonRadius + (Radius - ButtonRadius) * complete),
                    StartAngle = _segmentsStartAngle - _animeLongAngle + _animeLongAngle * complete,
                    BorderWidth = _borderWidth,
                };
            });
            // Collapsing: the radius shrinks back to the button and the sectors keep turning the
            // same way by up to 80 more degrees.
            var unmorph = new Func<float, AnimateGeometry>(complete =>
            {
                return new AnimateGeometry()
                {
                    Radius = (int)Math.Round(Radius - (Radius - ButtonRadius) * complete),
                    StartAngle = _segmentsStartAngle - _animeLongAngle * complete,
                    BorderWidth = _borderWidth,
                };
            });
            // Pulse for a submenu change: radius and angle stay put while the border width follows
            // a parabola, bw + 2 * bw * (complete - 0.5)^2. With bw 24 that is 36 at the ends and
            // 24 in the middle, truncated to int.
            var pulserize = new Func<float, AnimateGeometry>(complete =>
            {
                return new AnimateGeometry()
                {
                    Radius = Radius,
                    StartAngle = _segmentsStartAngle,
                    BorderWidth = (int)(_borderWidth + _borderWidth * 2 * Math.Pow(complete - 0.5, 2)),
                };
            });

            float progress = 0;
            // Step per tick, 1/10 for expand or collapse and 1/12 for a pulse.
            float pdelta = 1.0f / (pulse ? _animePulseFrames : _animeExpandFrames);

            // count upwards when opening, downwards if closing
            var animefunc = _expanded ? (pulse ? pulserize : morph) : unmorph;
            // A Windows Forms timer raises Tick on the UI thread, so the handler can touch window
            // state directly.
            var t = new System.Windows.Forms.Timer();
            t.Interval = _animeInterval;
            t.Tick += delegate (object ss, EventArgs ee) 
            {
                // Geometry is taken from progress before it is advanced, so the first frame uses
                // 0; Math.Min clamps the sum so the equality test is eventually met.
                var ag = animefunc(progress);
                progress = Math.Min(1.0f, progress + pdelta);
                if (progress == 1.0f)
                {
                    // The final step draws no frame of its own: it stops the timer, clears the
                    // flag, shrinks to the button if collapsed, and the forced hover update
                    // redraws the settled state.
                    t.Stop();
                    _animating = false;
                    if (!Expanded)
                    {
                        SetBounds(ButtonRadius);
                    }

                    // forceChange makes OnHoverChanged run, and so redraw, even when the cursor's
                    // hover part has not changed.
                    HandleMouseMove(forceChange: true);
                }
                else
                {
                    Redraw(ag);
                }
            };
            t.Start();
        }

        /// <summary>
        /// Centers the first sector straight up; GDI+ angles run clockwise from the positive x
        /// axis, so -90 is the top. Example: 4 items and no style angle gives 0 - 90 - 45 = -135,
        /// so sector 0 spans -135 to -45.
        /// </summary>
        private void UpdateStartAngle()
        {
            _segmentsNumber = _menu.ItemsCount;
            _segmentsStartAngle = XStyle.Window.StartAngle.HasValue ? XStyle.Window.StartAngle.Value : 0;
            if (_segmentsNumber > 0)
            {
                _segmentsStartAngle += -90 - 360.0f / _segmentsNumber / 2.0f;
            }
        }

        /// <summary>
        /// Makes newMenu the shown menu and points each of its items back to it, so the shown items
        /// can find the menu they are in.
        /// </summary>
        private void ApplyMenu(IMenuProvider newMenu)
        {
            _menu = newMenu;

            // update the owner pointers
            _segmentsNumber = _menu.ItemsCount;
            for (int i = 0; i < _segmentsNumber; ++i)
            {
                _menu.GetItem(i).Parent = _menu;
            }

            UpdateStartAngle();

            // Clears hover state, since a stored sector index would refer to an item of the
            // previous menu.
            HandleMouseLeave();
        }

        /// <summary>
        /// Returns the hovered item only when a sector part is hovered and the index is within the
        /// shown menu's current item count; otherwise null.
        /// </summary>
        private IMenuProvider GetHoverMenu()
        {
            if (_hover
                && _hoverSectorIndex > -1
                && _hoverSectorIndex < _menu.ItemsCount
                && (_hoverWindowPart & WindowPart.SectorMask) != 0)
            {
                return _menu.GetItem(_hoverSectorIndex);
            }

            return null;
        }

        /// <summary>
        /// Order of checks: a disabled menu gives None; the center area gives CenterButtonClick; in
        /// the sector body an item expands only if it has children and cannot handle a click
        /// itself; in the border ring any item with children expands. So an item with children that
        /// handles clicks is invoked from its body and opened from its ring.
        /// </summary>
        private ClickAction GetHoverClickAction()
        {
            if (!_hover || !_menu.Enabled)
            {
                return ClickAction.None;
            }

            if ((_hoverWindowPart & WindowPart.CenterMask) != 0)
            {
                return ClickAction.CenterButtonClick;
            }

            IMenuProvider item = GetHoverMenu();
            if (item == null)
            {
                return ClickAction.None;
            }

            if ((_hoverWindowPart & WindowPart.SectorProperMask) != 0)
            {
                // main part of the sector
                if (item.ItemsCount != 0 && !item.CanHandleClick)
                {
                    return ClickAction.ItemExpand;
                }
                return ClickAction.ItemClick;
            }

            // the outer ring of the sector
            if (item.ItemsCount != 0)
            {
                return ClickAction.ItemExpand;
            }

            return ClickAction.ItemClick;
        }

        /// <summary>
        /// foo picks Disabled, Normal, Hot or Pressed from a state set. Collapsed and top-level
        /// expanded buttons report the menu's own image; a nested menu's Up button reports null so
        /// callers fall back to the style image.
        /// </summary>
        private ButtonStyle GetButtonStyle(out Image image)
        {
            var foo = new Func<ButtonStyles, ButtonStyle>(styles =>
            {
                if (!_menu.Enabled)
                {
                    return styles.Disabled;
                }

                if (!_hover
                    || (_hoverWindowPart & WindowPart.CenterMask) == 0)
                {
                    return styles.Normal;
                }
                return _pressed ? styles.Pressed : styles.Hot;
            });

            if (!_expanded)
            {
                image = _menu.Image;
                return foo(this.XStyle.Button.Collapsed);
            }

            // for expanded menu, it's Up button.
            if (_menu.Parent == null)
            {
                image = _menu.Image;
                return foo(this.XStyle.Button.Top);
            }
            else
            {
                image = null;
                return foo(this.XStyle.Button.Nested);
            }
        }

        /// <summary>
        /// Disabled wins over hover; a hovered item shows Pressed while the mouse button is held
        /// and Hot otherwise.
        /// </summary>
        private XItemStyle GetItemsStyle(IMenuProvider item, bool isHover)
        {
            if (!item.Enabled) return this.XStyle.Items.Disabled;
            if (isHover)
            {
                return _pressed ? this.XStyle.Items.Pressed : this.XStyle.Items.Hot;
            }
            return this.XStyle.Items.Normal;
        }

        private void HandleMouseMove(bool forceChange)
        {
            // Tests the current screen cursor position, which is what HitTest expects.
            var newHover = HitTest(Cursor.Position, out var newHoverPart, out var newHoverItem);

            // Reacts only when some part of the hover state changed, unless forced.
            if (forceChange || newHover != _hover || newHoverPart != _hoverWindowPart || newHoverItem != _hoverSectorIndex)
            {
                _hover = newHover;
                _hoverWindowPart = newHoverPart;
                _hoverSectorIndex = newHoverItem;
                OnHoverChanged();
            }
        }

        private void HandleMouseLeave()
        {
            // Skips the redraw when nothing was hovered.
            if (_hover)
            {
                _hover = false;
                _hoverWindowPart = WindowPart.None;
                _hoverSectorIndex = -1;

                OnHoverChanged();
            }
        }

        private void OnHoverChanged()
        {
            var hoverMenu = this.GetHoverMenu();
            // Tooltip geometry is recomputed before the redraw because it can change the padding
            // and therefore the window bounds.
            if (_tooltipPosition != TooltipPosition.None)
            {
                var hoverTip = hoverMenu == null ? null : hoverMenu.ToolTip;
                AdjustGeometryForTooltip(hoverTip);
            }
            Redraw();
        }

        protected override void DrawContent(Graphics g, object cookie)
        {
            // Recomputed on every draw so a changed style StartAngle or item count takes effect at
            // once.
            UpdateStartAngle();
            if (_animating)
            {
                // While animating, the cookie is the AnimateGeometry passed by the timer's Redraw
                // call.
                DrawAnimating(g, (AnimateGeometry)cookie);
                return;
            }

            if (_expanded)
            {
                DrawExpanded(g);
                return;
            }
            DrawCollapsed(g);
        }

        /// <summary>
        /// Distance from the center at which a sector's text or image is centered. The linear value
        /// averages half of the larger of ButtonRadius and InnerRadius with half the given radius.
        /// For angles under 180 the quadratic root simplifies to R / (1 + sin(angle/2)), the center
        /// of the largest circle that fits in the wedge, and the larger value wins. Example: R 100,
        /// button 28, inner 70, 90 degrees: linear 85, root about 58.6, result 85.
        /// </summary>
        private float CalcMidRadius(float radius, float angle)
        {
            // old-style linear fomula
            float result = (float)(Math.Max(ButtonRadius, InnerRadius) / 2 + radius / 2);
            if (angle >= 180)
            {
                return result;
            }

            // new: keep the height of the trapezoid equal for all angles
            double cosHalfAngle = Math.Cos(Math.PI * (angle / 2) / 180);
            cosHalfAngle *= cosHalfAngle;
            float minusTwoRR = -2.0f * radius;
            float radiusSquare = (float)(radius * radius);
            double sqrtRoot = minusTwoRR * minusTwoRR - 4 * cosHalfAngle * radiusSquare;
            return (float)Math.Max((-minusTwoRR - Math.Sqrt(sqrtRoot)) / (2 * cosHalfAngle), result);
        }

        // draw currently animating state
        private void DrawAnimating(Graphics g, AnimateGeometry ag)
        {
            // same as DrawExpanded, but radius defined from animation state
            int ar = ag.Radius;
            // Circle of the current animated radius around the screen center, converted to window
            // coordinates.
            var animatingRect = new Rectangle(_centerOnScreen.X - Bounds.X - ar, _centerOnScreen.Y - Bounds.Y - ar, ar * 2, ar * 2);

            FillEllipse(g, this.XStyle.Window.TbhBackground, animatingRect);

            _segmentsNumber = _menu.ItemsCount;
            if (_segmentsNumber > 0)
            {
                float segmentSweepAngle = 360.0f / _segmentsNumber;
                float startAngle = ag.StartAngle + _segmentsGapAngle,
                    midRadius = CalcMidRadius(animatingRect.Width / 2 - ag.BorderWidth, segmentSweepAngle - _segmentsGapAngle);

                for (int i = 0; i < _segmentsNumber; i++)
                {
                    DrawSegment(i, g, animatingRect, ag.BorderWidth, startAngle, segmentSweepAngle - _segmentsGapAngle, midRadius);
                    startAngle += segmentSweepAngle;
                }
            }

            // draw the center so it overlaps the segments
            ButtonStyle s = GetButtonStyle(out Image img);
            // During animation only the button image is drawn over the segments, with no button
            // background or border.
            DrawCenterImage(g, img ?? s.Image);
        }

        private void DrawCollapsed(Graphics g)
        {
            DrawCenterButton(g);
        }

        /// <summary>
        /// Requires XStyle.Window.ButtonBorderWidth to have a value; reading Value on an empty
        /// nullable throws.
        /// </summary>
        private void DrawCenterButton(Graphics g)
        {
            var rect = GetButtonRect();
            Image buttonImage;
            var style = GetButtonStyle(out buttonImage);
            FillEllipse(g, style.TbhBackground, rect);
            // With radius equal to half the rectangle width, this paints a full ring of the border
            // width just inside the button's edge.
            FillArc(g, style.Border, rect, rect.Width / 2, this.XStyle.Window.ButtonBorderWidth.Value, 0, 360);

            DrawCenterImage(g, buttonImage ?? style.Image);
        }

        /// <summary>
        /// Paint order: background disk, outer border ring, sectors, then the center button over
        /// them and the tooltip last.
        /// </summary>
        private void DrawExpanded(Graphics g)
        {
            var outer = GetOuterRect();
            int width = _borderWidth;
            FillEllipse(g, this.XStyle.Window.TbhBackground, outer);

            _segmentsNumber = _menu.ItemsCount;
            if (_segmentsNumber > 0)
            {
                float segmentSweepAngle = 360.0f / _segmentsNumber;
                float startAngle = _segmentsStartAngle + _segmentsGapAngle;
                // midRadius is taken from the full outer rectangle before it is inset by the
                // style's outer padding.
                float midRadius = CalcMidRadius(outer.Width / 2 - _borderWidth, segmentSweepAngle - _segmentsGapAngle);
                // Requires OuterPadding to have a value; the sectors and the ring are drawn inside
                // this inset circle.
                outer.Inflate(-this.XStyle.Window.OuterPadding.Value, -this.XStyle.Window.OuterPadding.Value);
                FillArc(g, this.XStyle.Window.TbhBorder, outer, outer.Width / 2, _borderWidth, 0, 360);

                for (int i = 0; i < _segmentsNumber; i++)
                {
                    DrawSegment(i, g, outer, width, startAngle, segmentSweepAngle - _segmentsGapAngle, midRadius);
                    startAngle += segmentSweepAngle;
                }
            }

            DrawCenterButton(g);
            DrawTooltip(GetHoverMenu(), g);
        }

        /// <summary>
        /// Draws the image at its own size, centered in the button square; a larger image extends
        /// past the button.
        /// </summary>
        private void DrawCenterImage(Graphics g, Image image)
        {
            // draw the center button image
            if (image != null)
            {
                var rect = GetButtonRect();
                var imgRect = new Rectangle(
                    rect.X + (rect.Width - image.Width) / 2,
                    rect.Y + (rect.Height - image.Height) / 2,
                    image.Width,
                    image.Height);
                g.DrawImage(image, imgRect);
            }
        }

        /// <summary>
        /// Builds the same annular-sector path as FillArc and uses it as the clip. frame is
        /// inflated until its half-width equals radius, e.g. width 200 and radius 80 inflate by -20
        /// to 160 wide; shrinking by thickness gives the inner arc. Returns without touching the
        /// clip when thickness is 0 or not below radius.
        /// </summary>
        private static void ClipArc(Graphics g, RectangleF frame, float radius, float thickness, float startAngle, float sweepAngle)
        {
            if (thickness == 0 || radius <= thickness)
            {
                return;
            }

            using (var path = new GraphicsPath())
            {
                // frame is the parent rect; determine outer radius from width
                float outerRadius = radius - (float)frame.Width / 2;
                frame.Inflate(outerRadius, outerRadius);
                if (frame.Width <= 0) return;

                // build the path
                path.StartFigure();
                path.AddArc(frame, startAngle, sweepAngle);
                frame.Inflate(-thickness, -thickness);
                // The inner arc is added backwards so the two arcs join into one closed ring
                // segment.
                path.AddArc(frame, startAngle + sweepAngle, -sweepAngle);
                path.CloseFigure();
                g.SetClip(path);
            }
        }

        /// <summary>
        /// Fills the band between radius and radius - thickness over the given angles; nothing is
        /// drawn for a null brush, zero thickness or a thickness not below the radius.
        /// </summary>
        private static void FillArc(Graphics g, Brush brush, RectangleF frame, float radius, float thickness, float startAngle, float sweepAngle)
        {
            if (brush == null || thickness == 0 || radius <= thickness)
            {
                return;
            }

            using (var path = new GraphicsPath())
            {
                // frame is the parent rect; determine outer radius from width
                float outerRadius = radius - (float)frame.Width / 2;
                frame.Inflate(outerRadius, outerRadius);
                if (frame.Width <= 0) return;

                // build the path
                path.StartFigure();
                path.AddArc(frame, startAngle, sweepAngle);
                frame.Inflate(-thickness, -thickness);
                path.AddArc(frame, startAngle + sweepAngle, -sweepAngle);
                path.CloseFigure();
                g.FillPath(brush, path);
            }
        }

        /// <summary>
        /// Asks the helper for a brush sized to the whole frame rectangle rather than to the arc's
        /// bounds, then fills as above.
        /// </summary>
        private static void FillArc(Graphics g, ThemeBrushHelper tbh, RectangleF frame, float radius, float thickness, float startAngle, float sweepAngle)
        {
            if (tbh == null || thickness == 0 || radius <= thickness)
            {
                return;
            }

            var brush = tbh.GetBrush(Rectangle.Round(frame));
            if (brush == null)
            {
                return;
            }

            FillArc(g, brush, frame, radius, thickness, startAngle, sweepAngle);
        }

        /// <summary>
        /// Skips empty rectangles and missing brushes.
        /// </summary>
        private static void FillEllipse(Graphics g, ThemeBrushHelper tbh, Rectangle rect)
        {
            if (tbh == null || rect.Width <= 0 || rect.Height <= 0)
            {
                return;
            }

            var brush = tbh.GetBrush(rect);
            if (brush == null)
            {
                return;
            }

            g.FillEllipse(brush, rect);
        }

        private static void FillRectangle(Graphics g, ThemeBrushHelper tbh, Rectangle rect)
        {
            if (tbh == null || rect.Width <= 0 || rect.Height <= 0)
            {
                return;
            }

            var brush = tbh.GetBrush(rect);
            if (brush == null)
            {
                return;
            }

            g.FillRectangle(brush, rect);
        }

        // draw one sector of the open window.
        // parameter outer is a rectangle defining a circle, within which the menu is to be drawn.
        // parameter index defines what menu item should be displayed on the sector, if any.
        // parameter startAngle is the angle around the center circle where the sector starts.
        // parameter sweepAngle is the aperture of the sector (the space from the start of the sector that it occupies on the radialwindow, calculated out of how many sectors there are)
        private void DrawSegment(int index, Graphics g, Rectangle outer, int width, float startAngle, float sweepAngle, float midRadius)
        {
            // Nothing is drawn unless the circle is wider than two border widths.
            if (outer.Width <= width * 2)
            {
                return;
            }

            int radius = outer.Width / 2;
            var item = _menu.GetItem(index);
            if (item == null)
            {
                return;
            }

            bool hover = _hover && _hoverSectorIndex == index && (_hoverWindowPart & WindowPart.SectorMask) != 0;
            // Keeps the item hover action only for the hovered sector, so the hot expandable look
            // appears on that one sector.
            var hoverAction = GetHoverClickAction();
            if (hoverAction == ClickAction.ItemClick
                || hoverAction == ClickAction.ItemExpand)
            {
                if (_hoverSectorIndex != index)
                {
                    hoverAction = ClickAction.None;
                }
            }

            // The state style is given to the item's MergeStyle and the result is used for every
            // part of this sector.
            var style_1 = item.MergeStyle(GetItemsStyle(item, hover));

            // the whole segment as one
            int pad = XStyle.Window.InnerPadding.HasValue ? XStyle.Window.InnerPadding.Value : 0;
            // Sector body: outer radius inside the border ring and inner padding, thickness down
            // to InnerRadius. Example: radius 128, width 24, pad 0, InnerRadius 70 fills 70 to
            // 104.
            FillArc(g, style_1.TbhBackground, outer, radius - width - pad, radius - width - pad - InnerRadius, startAngle, sweepAngle);

            // border
            ThemeBrushHelper tbh;
            // A hovered expandable ring gets the hot expandable border, other items with children
            // the expandable border, and leaf items the plain border.
            if (hoverAction == ClickAction.ItemExpand)
            {
                tbh = style_1.TbhHotExpandableBorder;
            }
            else
            {
                if (item.ItemsCount > 0)
                {
                    tbh = style_1.TbhExpandableBorder;
                }
                else
                {
                    tbh = style_1.TbhBorder;
                }
            }

            float gapAngle = XStyle.Window.BorderGapAngle.HasValue ? XStyle.Window.BorderGapAngle.Value : _segmentsGapAngle;
            // Half the gap is taken off each end of the ring, e.g. a 90 degree sector with a 4
            // degree gap starts 2 degrees later and sweeps 86.
            float start = startAngle + gapAngle / 2;
            float sweep = sweepAngle - gapAngle;
            FillArc(g, tbh, outer, radius, width, start, sweep);

            // The check mark or highlight band runs along the inside of the border ring; checked
            // takes precedence over hover, and the matching width must have a value.
            int checkMarkRadius = radius - width - pad;
            if (item.Checked)
            {
                FillArc(g, style_1.CheckMarkBrush, outer, checkMarkRadius, style_1.CheckMarkWidth.Value, start, sweep);
            }
            else if (hover)
            {
                FillArc(g, style_1.Highlight, outer, checkMarkRadius, style_1.HighlightWidth.Value, start, sweep);
            }

            float angle = startAngle + sweepAngle / 2;
            // Integer division, e.g. a border width of 24 gives an arrow size of 3.
            float arrowSize = width / 7;

            // submenu
            if (item.ItemsCount > 0)
            {
                var ad = hoverAction == ClickAction.ItemExpand ? style_1.HotSubmenuArrowBrush : style_1.SubmenuArrowBrush;
                if (ad != null)
                {
                    // Triangle pointing along +x, 2 * arrowSize long and 4 * arrowSize tall; the
                    // transforms move the origin to the circle center, rotate to the sector's
                    // middle angle and step out to the middle of the border ring, so the arrow
                    // points outward.
                    var submenuTriangle = new PointF[]
                    {
                        new PointF(-arrowSize, -arrowSize * 2),
                        new PointF(arrowSize, 0),
                        new PointF(-arrowSize, arrowSize * 2),
                    };
                    g.TranslateTransform(outer.X + outer.Width / 2, outer.Y + outer.Height / 2);
                    g.RotateTransform(angle);
                    g.TranslateTransform((outer.Width - width) / 2, 0);
                    g.FillPolygon(hoverAction == ClickAction.ItemExpand ? style_1.HotSubmenuArrowBrush : style_1.SubmenuArrowBrush, submenuTriangle);
                    g.ResetTransform();
                }
            }

            // draw text or image
            var text = _animating ? null : item.Text;
            if (!string.IsNullOrEmpty(text) || item.Image != null)
            {
                // Clip band matches the body filled above, from radius - width - pad down to
                // InnerRadius, so content cannot spill into the ring or the center.
                var innerRadius = radius - width - pad;
                var outerRadius = innerRadius - InnerRadius;
                ClipArc(g, outer, innerRadius, outerRadius, startAngle, sweepAngle);
                g.TranslateTransform(outer.X + outer.Width / 2, outer.Y + outer.Height / 2);
                // Moves the origin to the point midRadius out along the sector's middle angle;
                // content is laid out around it.
                g.TranslateTransform(
                    (float)(midRadius * Math.Cos(Math.PI * (angle) / 180)),
                    (float)(midRadius * Math.Sin(Math.PI * (angle) / 180)));
                // While animating, the circle is smaller than the final radius, so content is
                // scaled in proportion, e.g. 64 / 128 gives 0.5.
                if (radius != _radius)
                {
                    var sc = (float)radius / _radius;
                    g.ScaleTransform(sc, sc);
                }

                var textSizeF = string.IsNullOrEmpty(text) || style_1.Font == null ? SizeF.Empty : g.MeasureString(text, style_1.Font);
                var imageSizeF = item.Image == null ? SizeF.Empty : item.Image.Size;
                var padAmt = !string.IsNullOrEmpty(text) && item.Image != null ? style_1.TextImagePadding.Value : 0;
                // Image above text with padding between them when both exist. Example: text 16
                // high, image 32, pad 4: block 52 high, image from -26 to 6, text centered at 18
                // spanning 10 to 26.
                var size = new SizeF(Math.Max(textSizeF.Width, imageSizeF.Width), textSizeF.Height + imageSizeF.Height + padAmt);
                if (item.Image != null)
                {
                    g.DrawImage(item.Image, (int)Math.Round(-imageSizeF.Width / 2), (int)Math.Round(-size.Height / 2), (int)imageSizeF.Width, (int)imageSizeF.Height);
                }

                if (!textSizeF.IsEmpty && style_1.TextBrush != null)
                {
                    g.DrawString(text, style_1.Font, style_1.TextBrush, 0, (int)Math.Round((size.Height - textSizeF.Height) / 2), s_itemTextSF);
                }
            }

            // restore transform
            g.ResetTransform();
            g.ResetClip();
        }

        /// <summary>
        /// Measures the tooltip wrapped at the maximum width on a throwaway 1x1 bitmap, adds style
        /// padding and border on both sides, and turns the result into window padding on the
        /// tooltip's side only. Example: Left, 150 wide, gap 20 gives left padding 170. Returns
        /// early for an empty tooltip.
        /// </summary>
        private void AdjustGeometryForTooltip(string tooltip)
        {
            if (string.IsNullOrEmpty(tooltip))
            {
                return;
            }

            using (var b = new Bitmap(1, 1)) {
                using (var g = Graphics.FromImage(b)) {
                    var size = g.MeasureString(tooltip, this.XStyle.Tooltip.Font, _maxTooltipWidth, s_tooltipSF).ToSize();
                    if (this.XStyle.Tooltip.PaddingHorizontal.HasValue) {
                        size.Width = size.Width + this.XStyle.Tooltip.PaddingHorizontal.Value * 2;
                    }
                    if (this.XStyle.Tooltip.PaddingVertical.HasValue) {
                        size.Height = size.Height + this.XStyle.Tooltip.PaddingVertical.Value * 2;
                    }
                    // Border width counts only when it has a value above zero.
                    var bw = this.XStyle.Tooltip.BorderWidth.HasValue ? this.XStyle.Tooltip.BorderWidth.Value > 0 ? this.XStyle.Tooltip.BorderWidth.Value : 0 : 0;
                    var bwo = (int)Math.Round((bw / 2d));
                    size.Width += bw * 2;
                    size.Height += bw * 2;
                    // The rectangle is shrunk by one border width and offset by half of it, so a
                    // pen of that width drawn centered on its edges stays within the measured
                    // size.
                    var bwsx = size.Width - bw;
                    var bwsy = size.Height - bw;
                    var outerPad = s_tooltipPaddingAdjustment[_tooltipPosition];
                    _outerPadding.Left = (size.Width + _tooltipGap) * outerPad.Left;
                    _outerPadding.Top = (size.Height + _tooltipGap) * outerPad.Top;
                    _outerPadding.Right = (size.Width + _tooltipGap) * outerPad.Right;
                    _outerPadding.Bottom = (size.Height + _tooltipGap) * outerPad.Bottom;

                    {
                        // Bounds are rebuilt around the expanded radius with the new padding
                        // before the tooltip is placed against that edge of the window.
                        SetBounds(_radius);
                        switch (_tooltipPosition) {
                            // Each case puts the tooltip at the padded edge and centers it along
                            // that edge.
                            case TooltipPosition.Left:
                                _tooltipRect = new Rectangle(
                                    bwo,
                                    (Bounds.Height - size.Height) / 2,
                                    bwsx,
                                    bwsy
                                );
                                break;
                            case TooltipPosition.Top:
                                _tooltipRect = new Rectangle(
                                    (Bounds.Width - size.Width) / 2,
                                    bwo,
                                    bwsx,
                                    bwsy
                                );
                                break;
                            case TooltipPosition.Right:
                                _tooltipRect = new Rectangle(
                                    Bounds.Width - size.Width + bwo,
                                    (Bounds.Height - size.Height) / 2,
                                    bwsx,
                                    bwsy
                                );
                                break;
                            case TooltipPosition.Bottom:
                                _tooltipRect = new Rectangle(
                                    (Bounds.Width - size.Width) / 2,
                                    Bounds.Height - size.Height + bwo,
                                    bwsx,
                                    bwsy
                                );
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Paints background, centered text and, only when both border width and color have values,
        /// a border rectangle.
        /// </summary>
        private void DrawTooltip(IMenuProvider menu, Graphics g)
        {
            if (menu == null || string.IsNullOrEmpty(menu.ToolTip) || _tooltipPosition == TooltipPosition.None)
            {
                return;
            }

            FillRectangle(g, this.XStyle.Tooltip.TbhBackground, _tooltipRect);
            g.DrawString(menu.ToolTip, this.XStyle.Tooltip.Font, this.XStyle.Tooltip.TextBrush, _tooltipRect, s_tooltipSF);
            if (this.XStyle.Tooltip.BorderWidth.HasValue && this.XStyle.Tooltip.BorderColor.HasValue) {
                using (var p = new Pen(this.XStyle.Tooltip.BorderColor.Value, this.XStyle.Tooltip.BorderWidth.Value)) {
                    g.DrawRectangle(p, _tooltipRect);
                }
            }
        }

        /// <summary>
        /// Point tests use window coordinates, while the radial distance is measured in screen
        /// coordinates from the stored center. The center area is the button rectangle grown to the
        /// surround radius; sectors are pies over the outer circle without the gap angle,
        /// classified by squared distance as inner, outer body or border ring. Points outside every
        /// pie give false with index -1.
        /// </summary>
        private bool HitTest(Point screenPoint, out WindowPart windowPart, out int sectorIndex)
        {
            var pt = screenPoint;
            pt.Offset(-Bounds.Left, -Bounds.Top);

            using (var p = new GraphicsPath())
            {
                // start with the center area
                var surroundArea = GetButtonRect();
                surroundArea.Inflate(_buttonSurroundRadius - _buttonRadius, _buttonSurroundRadius - _buttonRadius);
                p.AddEllipse(surroundArea);
                if (p.IsVisible(pt))
                {
                    windowPart = WindowPart.CenterButton;
                    sectorIndex = -1;
                    return true;
                }

                // Sectors are only tested while expanded, so a collapsed window reports the center
                // area or nothing.
                if (Expanded && _segmentsNumber > 0)
                {
                    // now see if we've hit any of the wedges
                    double ds = Math.Pow(screenPoint.X - _centerOnScreen.X, 2) + Math.Pow(screenPoint.Y - _centerOnScreen.Y, 2);
                    // assume equal angle of wedges
                    float ra = 360.0f / _segmentsNumber;
                    float start = _segmentsStartAngle;
                    for (int i = 0; i < _segmentsNumber; i++)
                    {
                        p.Reset();
                        p.AddPie(GetOuterRect(), start + ra * i, ra);
                        if (p.IsVisible(pt))
                        {
                            if (ds < Math.Pow(_innerRadius, 2))
                            {
                                windowPart = WindowPart.SectorInner;
                            }
                            else if (ds < Math.Pow(_radius - _borderWidth, 2))
                            {
                                windowPart = WindowPart.SectorOuter;
                            }
                            else
                            {
                                windowPart = WindowPart.SectorBorder;
                            }

                            sectorIndex = i;
                            return true;
                        }
                    }
                }
            }
            windowPart = WindowPart.None;
            sectorIndex = -1;

            return false;
        }

        /// <summary>
        /// Ignored while nothing is hovered, during an animation or when the shown menu is
        /// disabled. Collapsed, a click expands. Expanded, the center returns to the parent menu
        /// with a pulse or collapses a top-level menu, and a disabled hovered item does nothing.
        /// </summary>
        private void DoClick()
        {
            if (!_hover)
            {
                return;
            }
            if (_animating)
            {
                return;
            }
            if (!_menu.Enabled)
            {
                return;
            }

            if (Expanded)
            {
                var hoverMenu = GetHoverMenu();
                switch (GetHoverClickAction())
                {
                    case ClickAction.CenterButtonClick:
                        if (_menu.Parent != null)
                        {
                            // close current submenu
                            ApplyMenu(_menu.Parent);
                            Animate(pulse: true);
                        }
                        else
                        {
                            // close radialwindow
                            Expanded = false;
                        }
                        break;
                    case ClickAction.ItemClick:
                        if (hoverMenu.Enabled)
                        {
                            // The item runs its own click first, then the root menu is told about
                            // it.
                            hoverMenu.HandleClick();
                            if (_rootMenu != null)
                            {
                                _rootMenu.HandleItemClick(hoverMenu);
                            }
                        }
                        break;
                    case ClickAction.ItemExpand:
                        if (hoverMenu.Enabled)
                        {
                            // Parent is set before ApplyMenu so the center button of the opened
                            // submenu can return to this menu.
                            hoverMenu.Parent = _menu;
                            ApplyMenu(hoverMenu);
                            Animate(pulse: true);
                        }
                        break;
                }
            }
            else
            {
                Expanded = !Expanded;
            }
        }

        protected override void OnMouseDown(MouseEventArgs me)
        {
            // Pressed is set before the click so a redraw shows the Pressed style.
            _pressed = true;
            if (ClickOnMouseDown)
            {
                DoClick();
            }
            // While animating, the timer owns drawing, so no redraw is issued here.
            if (!_animating)
            {
                Redraw();
            }
        }

        protected override void OnMouseUp(MouseEventArgs me)
        {
            _pressed = false;
            if (!ClickOnMouseDown)
            {
                DoClick();
            }

            if (!_animating)
            {
                Redraw();
            }

            // Hover fields are refreshed from the event location without calling OnHoverChanged,
            // so no tooltip update or redraw follows from this step.
            _hover = HitTest(me.Location, out var w, out var i);
            _hoverWindowPart = w;
            _hoverSectorIndex = i;
        }

        protected override void OnMouseMove(MouseEventArgs me)
        {
            if (!_animating)
            {
                // Hover is not tracked during animation; the end of the animation forces one
                // update instead.
                HandleMouseMove(forceChange: false);
            }

            // Because the cursors are not supported for LayeredWindoes, they have no notion of hover or whatnot - so we'll set the cursor manually here.
            Cursor.Current = Cursor;
        }

        protected override void OnMouseLeave(EventArgs me)
        {
            // Leaving during an animation keeps the old hover state until the animation ends and
            // recomputes it.
            if (!_animating)
            {
                HandleMouseLeave();
            }
        }
    }
}
