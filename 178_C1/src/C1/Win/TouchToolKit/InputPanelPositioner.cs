/*
 * Shifts an editor control within a container so that the focused control stays visible when the
 * touch keyboard appears or focus moves. Once Active is set and Attach has supplied the container,
 * editor and animator, a 300 ms timer polls. It moves the editor out from under the keyboard once
 * per keyboard appearance and sends it back to its layout position when the keyboard bounds change
 * or the keyboard goes away. It also moves the editor when the active control changes. Rectangles
 * are compared in screen pixels multiplied by each control's scale, and the offsets are divided
 * back by the scale before being added to the editor location. AutoShowing handlers can veto any
 * move.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using C1.Win.TouchToolKit.Common;

namespace C1.Win.TouchToolKit
{
    internal partial class InputPanelPositioner
    {
        /// <summary>
        /// The poll timer runs while this is true; a tick with no container or editor attached does
        /// nothing.
        /// </summary>
        private bool _autoMoveEnabled;
        private Control _showingControl;
        /// <summary>
        /// Set after a keyboard check has been handled, whether or not the editor moved; it
        /// suppresses further keyboard moves until the keyboard bounds change or the keyboard goes
        /// away.
        /// </summary>
        private bool _screenkeyboardMoved;
        private Control _container;
        private Control _editor;
        private Timer _resetTimer;
        /// <summary>
        /// Keyboard bounds at the last keyboard move; a difference on a later tick triggers a
        /// reset.
        /// </summary>
        private Rectangle _lastKeyboardBounds;
        private ControlAnimator _cursorListener;
        private InnerPanelLayoutMode _layoutMode;

        public InputPanelPositioner()
        {
        }

        public bool Active
        {
            get { return this._autoMoveEnabled; }
            set
            {
                // Only a real change starts or stops the timer, so setting the same value again
                // does not restart it.
                if (this._autoMoveEnabled != value)
                {
                    if (value)
                    {
                        this.StartTimer();
                    }
                    else
                    {
                        this.StopTimer();
                    }
                    this._autoMoveEnabled = value;
                }
            }
        }

        public InnerPanelLayoutMode LayoutMode
        {
            get { return this._layoutMode; }
            set { this._layoutMode = value; }
        }

        public event EventHandler<ControlAutoShowingEventArgs> AutoShowing;

        protected virtual void OnAutoShowing(ControlAutoShowingEventArgs e)
        {
            if (this.AutoShowing != null)
            {
                this.AutoShowing(this, e);
            }
        }

        internal void Attach(Control container, Control editor, ControlAnimator cursorListener)
        {
            this._container = container;
            this._editor = editor;
            this._cursorListener = cursorListener;
            // Starts polling only when Active is already on and no timer is running.
            if (this._autoMoveEnabled && this._resetTimer == null)
                this.StartTimer();
        }

        internal void Detach()
        {
            // The timer is stopped before the fields are cleared; _cursorListener is kept.
            this.StopTimer();
            this._container = null;
            this._editor = null;
        }

        /// <summary>
        /// Returns the control's visible area relative to its window's top-left corner, counting
        /// the non-client border. The result is Empty when either control is missing or nothing is
        /// visible.
        /// </summary>
        internal Rectangle GetControlBoundsInHost(Control AdaptiveControl)
        {
            if (AdaptiveControl == null || _container == null)
            {
                return Rectangle.Empty;
            }

            if (_container == null)
            {
                _container = AdaptiveControl.Parent;
                if (_container == null) return Rectangle.Empty;
            }

            Rectangle bounds = this.GetVisibleArea(AdaptiveControl);
            if (bounds.Width == 0 || bounds.Height == 0)
                return Rectangle.Empty;

            // RectangleToClient gives client coordinates, and adding the border offset turns them
            // into window coordinates. E.g. an area starting at the client origin (0,0) with a
            // 4-pixel border becomes (4,4).
            bounds = AdaptiveControl.RectangleToClient(bounds);
            Size clientoffset = this.GetClientOffset(AdaptiveControl.Handle);
            bounds.Location = new Point(bounds.Location.X + clientoffset.Width, bounds.Location.Y + clientoffset.Height);
            return bounds;
        }

        /// <summary>
        /// The part of the control's window that lies inside the container's window in screen
        /// coordinates, with the keyboard area cut out when the keyboard is available; _container
        /// must be set.
        /// </summary>
        internal Rectangle GetVisibleArea(Control AdaptiveControl)
        {
            if (AdaptiveControl == null) return Rectangle.Empty;

            Rectangle bounds = this.GetWindowBounds(AdaptiveControl.Handle);
            Rectangle containerbounds = this.GetWindowBounds(this._container.Handle);
            bounds = this.IntersectOrEmpty(bounds, containerbounds);
            if (TouchKeyboard.IsAvailable())
            {
                Rectangle keyboardbounds = TouchKeyboard.GetCurrentKeyboardBounds();
                bounds = this.ExcludeRectangle(bounds, keyboardbounds);
            }
            return bounds;
        }

        private void OnTimerTick(object sender, EventArgs e)
        {
            if (this._container == null || this._editor == null) return;

            // Keyboard handling runs before the focus check on every tick.
            this.CheckScreenKeyboard();

            Control showingcontrol = this.GetShowingControl();
            // A null result keeps the last remembered control, so focus coming back to that same
            // control later does not trigger a move.
            if (showingcontrol != null && this._showingControl != showingcontrol)
            {
                this.OnShowingControlChanged();
                this._showingControl = showingcontrol;
            }
        }

        private void CheckScreenKeyboard()
        {
            if (TouchKeyboard.IsAvailable())
            {
                if (!this._screenkeyboardMoved)
                {
                    // MoveForKeyboard returns false only when the keyboard reports an empty size,
                    // which leaves the flag clear so the next tick retries.
                    this._screenkeyboardMoved = this.MoveForKeyboard();

                    if (this._screenkeyboardMoved)
                    {
                        _lastKeyboardBounds = TouchKeyboard.GetCurrentKeyboardBounds();
                        return;
                    }
                }
                else if (TouchKeyboard.GetCurrentKeyboardBounds() != _lastKeyboardBounds)
                {
                    // ResetPosition clears the moved flag, so the next tick moves the editor again
                    // for the new keyboard bounds.
                    ResetPosition();//先归位
                    return;
                }
            }
            else if (this._screenkeyboardMoved)
            {
                // The keyboard is no longer available after a move, so the editor is restored.
                this.ResetPosition();
            }
        }

        private void OnShowingControlChanged()
        {
            this.MoveForFocus();
        }

        /// <summary>
        /// Works out where the focused control would sit if fully shown and shifts the editor by
        /// the difference. Returning true marks the keyboard as handled even when nothing moved: no
        /// focused control, a keyboard clear of the container, an unchanged position or a cancelled
        /// move.
        /// </summary>
        private bool MoveForKeyboard()
        {
            this._cursorListener.CompleteIfRunning();
            Control showingcontrol = this.GetShowingControl();
            if (showingcontrol == null) return true;

            Rectangle keyboardbounds = TouchKeyboard.GetCurrentKeyboardBounds();
            if (keyboardbounds.Width == 0 || keyboardbounds.Height == 0)
            {//刚触发事件（如显示）时，键盘参数及实际(可见)尺寸未及时更新
                return false;
            }

            PointF containerscales = NativeMethods.GetScale(this._container);//缩放比例
            Rectangle containerbounds = this.GetClientBoundsOnScreen(this._container);//容器窗体最新位置

            containerbounds = this.ScaleRectangle(containerbounds, containerscales);
            if (!keyboardbounds.IntersectsWith(containerbounds))//有可能设置了AutoHideScreenKeyboard或键盘隐藏
                return true;

            PointF editorscales = NativeMethods.GetScale(showingcontrol);//缩放比例
            Rectangle editorbounds = this.GetBoundsInEditor(showingcontrol);//编辑器窗体最新位置
            editorbounds = this.ScaleRectangle(editorbounds, editorscales);

            // Equal means nothing of the control is clipped by the container or the keyboard, so
            // no move is needed.
            if (this.GetVisibleArea(showingcontrol) == editorbounds)//位置没变化
                return true;

            // E.g. an area (900,700,200,100) in a container (0,0,1000,750) is pulled to (800,650)
            // and then lifted above the keyboard if it still overlaps it.
            Rectangle commonbounds = this.FitInto(editorbounds, containerbounds);//需要完整显示的可见区域
            commonbounds = this.AvoidKeyboard(commonbounds, containerbounds);//需要去掉遮挡部分

            int offsetX = commonbounds.Left - editorbounds.Left;
            int offsetY = commonbounds.Top - editorbounds.Top;
            // The cast truncates toward zero: an offset of -151 at scale 1.5 gives -100.67, which
            // becomes -100.
            offsetX = (int)(offsetX / editorscales.X);//还原到样式设计期大小
            offsetY = (int)(offsetY / editorscales.Y);//还原到样式设计期大小
            if (offsetX != 0 || offsetY != 0)
            {
                // A cancelled move is skipped but still reported as handled.
                if (this.IsNotAutoMove(ShowingReason.ScreenKeyboardShown))
                {
                    return true;
                }
                // BeginControlAnimation receives the target location; when it returns true, the
                // location is also assigned here directly.
                if (this._cursorListener.BeginControlAnimation(this._editor as ZoomContent, new Point(this._editor.Location.X + offsetX, this._editor.Location.Y + offsetY)))
                    this._editor.Location = new Point(this._editor.Location.X + offsetX, this._editor.Location.Y + offsetY);
            }
            return true;
        }

        /// <summary>
        /// Follows the same steps as MoveForKeyboard, but avoids the keyboard only when it is
        /// available and reports FocusChanged to AutoShowing; its caller ignores the result.
        /// </summary>
        private bool MoveForFocus()
        {
            this._cursorListener.CompleteIfRunning();
            Control showingcontrol = this.GetShowingControl();
            if (showingcontrol == null) return true;

            PointF editorscales = NativeMethods.GetScale(showingcontrol);//缩放比例
            Rectangle editorbounds = this.GetBoundsInEditor(showingcontrol);//编辑器窗体最新位置
            editorbounds = this.ScaleRectangle(editorbounds, editorscales);

            if (this.GetVisibleArea(showingcontrol) == editorbounds)//位置始终没变化
                return true;
            //进来说明编辑器位置变化（有重叠部分）,需要做相应补偿

            PointF containerscales = NativeMethods.GetScale(this._container);//缩放比例
            Rectangle containerbounds = this.GetClientBoundsOnScreen(this._container);//容器窗体最新位置

            containerbounds = this.ScaleRectangle(containerbounds, containerscales);

            Rectangle commonbounds = this.FitInto(editorbounds, containerbounds);//需要完整显示的可见区域

            if (TouchKeyboard.IsAvailable())
            {
                commonbounds = this.AvoidKeyboard(commonbounds, containerbounds);
            }

            int offsetX = commonbounds.Left - editorbounds.Left;
            int offsetY = commonbounds.Top - editorbounds.Top;
            offsetX = (int)(offsetX / editorscales.X);//还原到样式设计期大小
            offsetY = (int)(offsetY / editorscales.Y);//还原到样式设计期大小
            if (offsetX != 0 || offsetY != 0)
            {
                if (this.IsNotAutoMove(ShowingReason.FocusChanged))
                {
                    return true;
                }
                if (this._cursorListener.BeginControlAnimation(this._editor as ZoomContent, new Point(this._editor.Location.X + offsetX, this._editor.Location.Y + offsetY)))
                    this._editor.Location = new Point(this._editor.Location.X + offsetX, this._editor.Location.Y + offsetY);
            }
            return true;
        }

        /// <summary>
        /// Multiplies each component by its axis scale and rounds to even; e.g. width 101 at scale
        /// 1.5 is 151.5 and becomes 152.
        /// </summary>
        private Rectangle ScaleRectangle(Rectangle srcRect, PointF scales)
        {
            return new Rectangle((int)Math.Round((double)(srcRect.X * scales.X)),
                (int)Math.Round((double)(srcRect.Y * scales.Y)),
                (int)Math.Round((double)(srcRect.Width * scales.X)),
                (int)Math.Round((double)(srcRect.Height * scales.Y)));
        }

        /// <summary>
        /// Clears the saved keyboard bounds so the next keyboard check measures afresh, then moves
        /// the editor to its layout-mode position and clears the moved flag.
        /// </summary>
        private void ResetPosition()
        {
            this._lastKeyboardBounds = Rectangle.Empty;
            this._cursorListener.CompleteIfRunning();
            Point newLocation = ZoomLayoutHelper.CalculateLocation(this._editor.Bounds, this._container.ClientSize, this.LayoutMode);
            // The animator is asked only when the location actually differs, and the moved flag is
            // cleared either way.
            if (this._editor.Location != newLocation && this._cursorListener.BeginControlAnimation(this._editor as ZoomContent, newLocation))
                this._editor.Location = newLocation;
            this._screenkeyboardMoved = false;
        }

        /// <summary>
        /// AutoShowing is raised with Cancel starting false; a handler that sets it to true vetoes
        /// the move.
        /// </summary>
        private bool IsNotAutoMove(ShowingReason reason)
        {
            ControlAutoShowingEventArgs e = new ControlAutoShowingEventArgs();
            e.ShowingControl = this.GetShowingControl();
            e.ShowingReason = reason;
            e.Cancel = false;
            this.OnAutoShowing(e);
            return e.Cancel;
        }

        private Rectangle GetWindowBounds(IntPtr hwnd)
        {
            NativeMethods.NativeRect rect;
            NativeMethods.GetWindowRect(hwnd, out rect);
            // Turns the native left, top, right and bottom edges into a Rectangle with width and
            // height.
            return new Rectangle(rect.Left, rect.Top, rect.Right - rect.Left, rect.Bottom - rect.Top);
        }

        private Rectangle GetClientBoundsOnScreen(Control control)
        {
            NativeMethods.NativePoint point;
            point.X = 0;
            point.Y = 0;
            NativeMethods.ClientToScreen(control.Handle, out point);
            // Client origin on screen paired with the client size.
            return new Rectangle(point.X, point.Y, control.ClientSize.Width, control.ClientSize.Height);
        }

        /// <summary>
        /// The part of the control's window that overlaps the editor's window in screen
        /// coordinates, or Empty when they do not overlap.
        /// </summary>
        private Rectangle GetBoundsInEditor(Control control)
        {
            Rectangle containerbounds = this.GetWindowBounds(this._editor.Handle);
            Rectangle controlbounds = this.GetWindowBounds(control.Handle);

            Rectangle intersectbounds = Rectangle.Intersect(containerbounds, controlbounds);//容器与窗体交集
            if (intersectbounds.Width <= 0 || intersectbounds.Height <= 0) return Rectangle.Empty;
            return intersectbounds;
        }

        /// <summary>
        /// Moves the rectangle inside the container without resizing it. The left and top checks
        /// run last, so a rectangle larger than the container ends up aligned to the container's
        /// left and top edges.
        /// </summary>
        private Rectangle FitInto(Rectangle editorbounds, Rectangle containerbounds)
        {
            if (editorbounds.Right > containerbounds.Right)
                editorbounds.Offset(containerbounds.Right - editorbounds.Right, 0);
            if (editorbounds.Bottom > containerbounds.Bottom)
                editorbounds.Offset(0, containerbounds.Bottom - editorbounds.Bottom);
            if (editorbounds.Left < containerbounds.Left)
                editorbounds.Offset(containerbounds.Left - editorbounds.Left, 0);
            if (editorbounds.Top < containerbounds.Top)
                editorbounds.Offset(0, containerbounds.Top - editorbounds.Top);

            return editorbounds;
        }

        /// <summary>
        /// Only the case where the rectangle reaches below the keyboard top is handled, by lifting
        /// its bottom to that top. E.g. a bottom of 600 under a keyboard top of 500 moves up 100.
        /// If that pushes its top above the container, it is moved back down to the container top
        /// and may overlap the keyboard again.
        /// </summary>
        private Rectangle AvoidKeyboard(Rectangle editorbounds, Rectangle containerbounds)
        {
            Rectangle keyboardBounds = TouchKeyboard.GetCurrentKeyboardBounds();
            if (keyboardBounds.IntersectsWith(editorbounds) && editorbounds.Bottom > keyboardBounds.Top)
            {
                editorbounds.Offset(0, keyboardBounds.Top - editorbounds.Bottom);//向上补偿
                if (editorbounds.Top < containerbounds.Top)
                {
                    editorbounds.Offset(0, containerbounds.Top - editorbounds.Top);//若又遮挡，再往下
                }
            }
            return editorbounds;
        }

        private Rectangle IntersectOrEmpty(Rectangle srcRect, Rectangle maxRect)
        {
            Rectangle intersectRect = Rectangle.Intersect(srcRect, maxRect);//容器与窗体交集
            if (intersectRect.Width <= 0 || intersectRect.Height <= 0) return Rectangle.Empty;
            return intersectRect;
        }

        /// <summary>
        /// Cuts away the part of srcRect covered by clipRect and returns a single rectangle, whose
        /// shape depends on where srcRect starts relative to the clip. Example: src
        /// (100,100,200,200) with clip (0,0,400,150) yields (100,150,200,150).
        /// </summary>
        private Rectangle ExcludeRectangle(Rectangle srcRect, Rectangle clipRect)
        {
            Size newSize = srcRect.Size;
            Point newPoint = srcRect.Location;
            if (newSize.Width <= 0 || newSize.Height <= 0) return Rectangle.Empty;//原矩形没有意义

            if (!clipRect.IntersectsWith(srcRect)) return srcRect;//相交为空直接返回原矩形
            if (clipRect.Contains(srcRect)) return Rectangle.Empty;

            // When src starts left of or above the clip, width and height are cut at the clip's
            // left and top edges; e.g. src (0,0,100,100) with clip (50,60,200,200) gives
            // (0,0,50,60).
            if (srcRect.Left < clipRect.Left || srcRect.Top < clipRect.Top)
            {///左对齐或下对齐
                if (srcRect.Left < clipRect.Left)
                    newSize.Width -= (srcRect.Right - clipRect.Left);
                if (srcRect.Top < clipRect.Top)
                    newSize.Height -= (srcRect.Bottom - clipRect.Top);
            }
            else
            {///右对齐或上对齐
                if (srcRect.Right < clipRect.Right)
                {//上对齐
                    newPoint.Y = clipRect.Bottom;
                    newSize.Height = srcRect.Bottom - clipRect.Bottom;
                }
                else if (srcRect.Bottom < clipRect.Bottom)
                {//右对齐
                    newPoint.X = clipRect.Right;
                    newSize.Width = srcRect.Right - clipRect.Right;
                }
                else
                {//右上对齐
                    newPoint.X = clipRect.Right;
                    newPoint.Y = clipRect.Bottom;
                    newSize.Width = srcRect.Right - clipRect.Right;
                    newSize.Height = srcRect.Bottom - clipRect.Bottom;
                }
            }

            return new Rectangle(newPoint, newSize);
        }

        /// <summary>
        /// The window's top-left corner in client coordinates is minus the border size, so the
        /// absolute values give the non-client offset; e.g. (-4,-30) becomes (4,30).
        /// </summary>
        private Size GetClientOffset(IntPtr hwnd)
        {
            if (hwnd == IntPtr.Zero) return new Size(0, 0);

            NativeMethods.NativePoint pt = new NativeMethods.NativePoint();
            NativeMethods.NativeRect rect = new NativeMethods.NativeRect();
            NativeMethods.GetWindowRect(hwnd, out rect);
            pt.X = rect.Left;
            pt.Y = rect.Top;
            NativeMethods.ScreenToClient(hwnd, ref pt);
            return new Size(Math.Abs(pt.X), Math.Abs(pt.Y));
        }

        private Control GetShowingControl()
        {
            return this.FindActiveControl(this._container);
        }

        /// <summary>
        /// Walks up the parent chain; a control does not count as its own child, so passing the
        /// same control gives false.
        /// </summary>
        private bool IsChildOf(Control parent, Control child)
        {
            if (parent == null || child == null) return false;
            while (true)
            {
                if (child.Parent == null) return false;
                if (child.Parent == parent) return true;
                child = child.Parent;
            }
        }

        /// <summary>
        /// Any earlier timer is disposed first, so only one timer ticks. Tick is raised on the UI
        /// thread, so the handler can work with controls directly.
        /// </summary>
        private void StartTimer()
        {
            if (this._resetTimer != null)
                this.StopTimer();
            this._resetTimer = new Timer();
            this._resetTimer.Interval = 300;
            this._resetTimer.Tick += new EventHandler(OnTimerTick);
            this._resetTimer.Start();
        }

        /// <summary>
        /// Clearing the field lets StartTimer and Attach tell that no timer is running.
        /// </summary>
        private void StopTimer()
        {
            if (this._resetTimer != null)
            {
                this._resetTimer.Stop();
                this._resetTimer.Dispose();
                this._resetTimer = null;
            }
        }
    }
}
