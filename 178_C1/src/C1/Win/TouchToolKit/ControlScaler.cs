/*
 * Rescales a tree of controls from the current zoom factor to a new one by walking ZoomNode trees
 * in two passes: fonts first, then bounds. For each control it raises a zooming event through the
 * IZoomHost listener, which may take over the control or its children. Otherwise the ZoomPolicy
 * registered for the control's runtime type is applied. Per-pass sets of visited controls and
 * created fonts stop a control or font object from being scaled twice. A control whose bounds end
 * up differing from the plainly scaled value is remembered with that value until its size next
 * changes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.TouchToolKit
{
    internal class ControlScaler
    {
        private Control _root;
        private Size _designSize;
        private List<Font> _resizedFonts = new List<Font>();
        private Dictionary<Control, bool> _resizedControls = new Dictionary<Control, bool>();
        /// <summary>
        /// Current zoom factor; 1 means unscaled, and it changes only when ApplyZoom finishes
        /// without an exception.
        /// </summary>
        private float factor = 1;
        private ZoomPolicyRegistry controlZoomPolicies;
        private Dictionary<Control, Rectangle> boundsMap = new Dictionary<Control, Rectangle>();
        private IZoomHost _container;
        /// <summary>
        /// Used in place of a registered policy whose Enabled flag is false.
        /// </summary>
        private readonly ZoomPolicy defaultZoomPolicy = new GenericZoomPolicy();

        public ControlScaler(Control root, ZoomPolicyRegistry zoomPolicies)
        {
            this._root = root;
            this._designSize = root.ClientSize;
            controlZoomPolicies = zoomPolicies;
        }

        public float CurrentScale
        {
            get { return this.factor; }
        }

        public ZoomPolicyRegistry PolicyProvider
        {
            get { return controlZoomPolicies; }
        }

        public IZoomHost EventListener
        {
            get { return _container; }
            set { _container = value; }
        }

        /// <summary>
        /// afterScaling is the absolute target factor. Fonts are scaled for the root and then each
        /// child subtree. The visited set is then cleared so the bounds pass can revisit the same
        /// controls. Bounds are scaled for the children only, leaving the root's bounds unchanged.
        /// Layout stays suspended throughout and is resumed with a layout pass in the finally
        /// block.
        /// </summary>
        public void ApplyZoom(float afterScaling, ZoomNode node)
        {
            this._root.SuspendLayout();
            try
            {
                // Ratio from the current factor to the target; e.g. factor 1.25 and afterScaling
                // 1.5 give 1.2.
                float beforeScaling = afterScaling / this.factor;
                // handleChildren is false so the root does not recurse here; the loop below walks
                // its children instead.
                this.ZoomControlFont(beforeScaling, this.factor, afterScaling, node, false);
                foreach (ZoomNode child in node.Children.Values)
                {
                    this.ZoomControlFont(beforeScaling, this.factor, afterScaling, child, true);
                }

                this._resizedControls.Clear();
                foreach (ZoomNode child in node.Children.Values)
                {
                    this.ZoomControlBounds(child, afterScaling);
                }

                this.factor = afterScaling;
            }
            finally
            {
                this._resizedControls.Clear();
                this._resizedFonts.Clear();
                this._root.ResumeLayout(true);
            }
        }

        internal void ZoomControlFont(float before, float current, float after, ZoomNode node, bool handleChildren = true)
        {
            // Marks the control as visited as a side effect, so a control reached a second time in
            // the same pass is skipped.
            if (this.IsControlZoomed(node.ZoomingControl)) return;

            ZoomFontInfo zoomInfo = new ZoomFontInfo(this, before, current, after);
            zoomInfo.CurrentFontSize = node.CurrentFontSize;
            ControlFontZoomingEventArgs e = new ControlFontZoomingEventArgs(node.ZoomingControl, zoomInfo);
            // The listener runs before the policy and may set Handled to skip the font change or
            // ChildrenHandled to skip the subtree.
            this.OnControlFontZooming(e);

            ZoomPolicy zoomPolicy = null;
            this.controlZoomPolicies.TryFindPolicy(node.ZoomingControl.GetType(), out zoomPolicy);
            // A control with no registered policy is left unscaled, and its children are not
            // visited through it.
            if (zoomPolicy != null)
            {
                if (!zoomPolicy.Enabled) zoomPolicy = this.defaultZoomPolicy;
                if (!e.Handled && zoomPolicy.CanZoom(node.ZoomingControl))
                    zoomPolicy.ZoomFont(node.ZoomingControl, zoomInfo);
                if (!e.ChildrenHandled && zoomPolicy.CanZoomChildren(node.ZoomingControl) && handleChildren)
                {
                    foreach (ZoomNode child in node.Children.Values)
                    {
                        this.ZoomControlFont(before, this.factor, after, child, true);
                    }
                }
            }
        }

        internal void ZoomControlBounds(ZoomNode node, float after)
        {
            if (this.IsControlZoomed(node.ZoomingControl)) return;

            ZoomBoundsInfo zoomInfo = new ZoomBoundsInfo(this, this.CurrentScale, after);
            zoomInfo.CurrentBounds = node.CurrentBounds;
            ControlBoundsZoomingEventArgs e = new ControlBoundsZoomingEventArgs(node.ZoomingControl, zoomInfo);
            this.OnControlBoundsZooming(e);

            ZoomPolicy zoomPolicy = null;
            this.controlZoomPolicies.TryFindPolicy(node.ZoomingControl.GetType(), out zoomPolicy);
            if (zoomPolicy != null)
            {
                if (!zoomPolicy.Enabled) zoomPolicy = this.defaultZoomPolicy;
                if (!e.Handled && zoomPolicy.CanZoom(node.ZoomingControl))
                {
                    // Expected bounds, which are the node's recorded bounds scaled from the
                    // current factor to the target; they are compared with the control's actual
                    // bounds once the policy has run.
                    Rectangle boundsbeforezooming = this.ScaleRectangle(node.CurrentBounds, after);
                    zoomPolicy.ZoomBounds(node.ZoomingControl, zoomInfo);
                    if (node.ZoomingControl.Bounds != boundsbeforezooming)//有任何方式（包括事件）设置Bounds都需要进行转换处理
                        this.TrackOriginalBounds(node.ZoomingControl, boundsbeforezooming);
                }
                if (!e.ChildrenHandled && zoomPolicy.CanZoomChildren(node.ZoomingControl))
                {
                    foreach (ZoomNode child in node.Children.Values)
                    {
                        this.ZoomControlBounds(child, after);
                    }
                }
            }
        }

        private Rectangle ScaleRectangle(Rectangle baseRect, float after)
        {
            return new Rectangle(this.ScalePoint(baseRect.Location, after), this.ScaleSize(baseRect.Size, after));
        }

        private Point ScalePoint(Point point, float after)
        {
            return new Point(ScaleInt(point.X, this.factor, after), ScaleInt(point.Y, this.factor, after));
        }

        internal Size ScaleSize(Size size, float after)
        {
            return ScaleSize(size, this.factor, after);
        }

        internal static Size ScaleSize(Size size, float orig, float after)
        {
            return new Size(ScaleInt(size.Width, orig, after), ScaleInt(size.Height, orig, after));
        }

        internal static int ScaleInt(int val, float orig, float after)
        {
            // At factor 1 the value is scaled directly with Math.Round's default to-even rounding.
            // Otherwise it is first brought back to unscaled units and rounded away from zero,
            // then scaled and rounded away from zero again. Example: 25 going from factor 2 to 3
            // gives 12.5, rounded to 13, times 3 is 39; 10 going from 1 to 1.25 gives 12.5,
            // rounded to 12.
            if (orig == 1)
                return (int)Math.Round((double)(val * after));
            else
                return (int)Math.Round((double)((int)Math.Round((double)(val / orig), MidpointRounding.AwayFromZero) * after), MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Only positive sides are scaled; zero or negative sides keep their value, and padding
        /// with no positive side is not reassigned. E.g. Top 4 going from 1 to 1.5 becomes 6 while
        /// Left 0 stays 0.
        /// </summary>
        internal static void ScalePadding(Control control, float orig, float after)
        {
            if (control.Padding.Top > 0 || control.Padding.Left > 0 || control.Padding.Right > 0 || control.Padding.Bottom > 0)
            {
                Padding padding = new Padding();
                padding.Top = control.Padding.Top <= 0 ? control.Padding.Top : ScaleInt(control.Padding.Top, orig, after);
                padding.Left = control.Padding.Left <= 0 ? control.Padding.Left : ScaleInt(control.Padding.Left, orig, after);
                padding.Right = control.Padding.Right <= 0 ? control.Padding.Right : ScaleInt(control.Padding.Right, orig, after);
                padding.Bottom = control.Padding.Bottom <= 0 ? control.Padding.Bottom : ScaleInt(control.Padding.Bottom, orig, after);
                control.Padding = padding;
            }
        }

        /// <summary>
        /// The first bounds recorded for a control win, and later calls are ignored until tracking
        /// stops, which happens on that control's next SizeChanged.
        /// </summary>
        internal void TrackOriginalBounds(Control control, Rectangle bounds)
        {
            if (!this.boundsMap.ContainsKey(control))
            {
                this.boundsMap.Add(control, bounds);
                control.SizeChanged += new EventHandler(this.OnTrackedControlSizeChanged);
            }
        }

        private void OnTrackedControlSizeChanged(object sender, EventArgs e)
        {
            this.StopTracking(sender as Control);
        }

        internal bool IsTracked(Control control)
        {
            return this.boundsMap.ContainsKey(control);
        }

        /// <summary>
        /// Throws KeyNotFoundException for a control that is not tracked, so check IsTracked first.
        /// </summary>
        internal Rectangle GetOriginalBounds(Control control)
        {
            return this.boundsMap[control];
        }

        internal void StopTracking(Control control)
        {
            control.SizeChanged -= new EventHandler(this.OnTrackedControlSizeChanged);
            this.boundsMap.Remove(control);
        }

        protected virtual void OnControlBoundsZooming(ControlBoundsZoomingEventArgs e)
        {
            if (this.EventListener != null)
            {
                this.EventListener.OnControlZooming(e);
            }
        }

        protected virtual void OnControlFontZooming(ControlFontZoomingEventArgs e)
        {
            if (this.EventListener != null)
            {
                this.EventListener.OnControlZooming(e);
            }
        }

        //判断一个Font引用决定是否经过了字体的缩放计算
        private bool IsFontZoomed(Font font)
        {
            // Compares Font objects by reference against those created in the current pass.
            foreach (Font zoomedfont in this._resizedFonts)
            {
                if (zoomedfont == font) return true;//地址相同，可以判断之前引用过它
            }
            return false;
        }

        //实现缩放字体逻辑
        internal Font ScaleFont(Font original, float orig, float current)
        {
            // The new font is recorded, so meeting that same Font object again before the pass
            // ends returns it as it is instead of scaling it twice; ApplyZoom clears the list at
            // the end.
            if (this.IsFontZoomed(original)) return original;
            Font zoomedFont = FontSizeHelper.SnapFontToStep(original, orig, current);
            this._resizedFonts.Add(zoomedFont);
            return zoomedFont;
        }

        //避免因使用子容器处理缩放的同时，又使用控件引用进行缩放处理，导致重复缩放的情况
        private bool IsControlZoomed(Control control)
        {
            // Adding the control here is what marks it; ApplyZoom clears the set between and after
            // passes.
            if (this._resizedControls.ContainsKey(control)) return true;
            this._resizedControls.Add(control, true);
            return false;
        }
    }
}
