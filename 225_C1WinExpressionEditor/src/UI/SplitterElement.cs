/*
 * A thin draggable bar that reports mouse movement as deltas. A left mouse down records a
 * position, and the first move after it raises StartDrag. Later moves raise Dragging with the
 * change since the last reported position. Mouse up or leaving the element ends the drag and
 * raises EndDrag. Layout sizes the bar to the owner's width or height depending on Orientation,
 * and mouse enter and leave swap the host control's cursor.
 */
using C1.Framework;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.ExpressionEditor.UI
{
    internal class SplitterElement : C1.Framework.Element
    {

        #region FIELDS
        /// <summary>
        /// Element whose width or height the splitter spans in Layout.
        /// </summary>
        private C1.Framework.Element _owner;
        private System.Windows.Forms.Orientation _orientation;
        /// <summary>
        /// Cursor the host control had before the mouse entered; it is put back on leave.
        /// </summary>
        private Cursor _oldCursor;
        /// <summary>
        /// Last point reported through Dragging, or the mouse-down point before the first delta.
        /// </summary>
        private Point _position;
        private bool _mDown;
        /// <summary>
        /// Set on the first move after mouse down; that move only starts the drag and reports no
        /// delta.
        /// </summary>
        private bool _isDrag;
        /// <summary>
        /// Size of the bar in pixels across its length, also used as the margin kept from the
        /// parent's far edge while dragging.
        /// </summary>
        private int _thickness = 5;
        #endregion

        #region CTOR
        /// <summary>
        /// Initializes a new instance of the <see cref="SplitterElement"/> class.
        /// </summary>
        public SplitterElement(C1.Framework.Element owner)
        {
            _owner = owner;
            // Allow mouse events on the Splitter.
            this.HitTestable = true;
        }
        #endregion

        #region EVENTS
        public event EventHandler StartDrag;
        protected void OnStartDrag()
        {
            if (StartDrag != null)
            {
                StartDrag(this, EventArgs.Empty);
            }
        }

        public event EventHandler EndDrag;
        protected void OnEndDrag()
        {
            if (EndDrag != null)
            {
                EndDrag(this, EventArgs.Empty);
            }
        }

        public event EventHandler<DraggingEventArgs> Dragging;
        protected void OnDragging(Point delta)
        {
            if (Dragging != null)
                Dragging(this, new DraggingEventArgs(delta));
        }
        #endregion

        #region PROPERTIES

        public int Thickness
        {
            get
            { return _thickness; }
            set
            { _thickness = value; }
        }

        public System.Windows.Forms.Orientation Orientation
        {
            get { return _orientation; }
            set
            {
                _orientation = value;
            }
        }
        #endregion

        #region METHODS
        private void StartDragging()
        {
            _isDrag = true;
            OnStartDrag();
        }

        private void EndDragging()
        {
            _mDown = false;
            _isDrag = false;
            OnEndDrag();
        }
        #endregion

        #region HANDLING EVENTS
        public override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left)
            {
                //first time. may move later when position changed
                _position = e.Location;
                _mDown = true;
            }
        }

        public override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button == MouseButtons.Left)
            {
                this.EndDragging();
            }
        }

        public override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (_mDown)
            {
                if (_isDrag)
                {
                    Point newLocation = e.Location;
                    // A move at or beyond either edge of the parent is dropped: the method returns
                    // before raising Dragging and before updating _position. The next accepted
                    // move therefore reports the full distance from the last accepted point.
                    if (Orientation == System.Windows.Forms.Orientation.Vertical)
                    {
                        if (newLocation.X <= 0)
                        {
                            newLocation.X = 0;
                            return;
                        }
                        if (newLocation.X >= Parent.Width - Thickness)
                        {
                            newLocation.X = Parent.Width - Thickness;
                            return;
                        }
                    }
                    if (Orientation == System.Windows.Forms.Orientation.Horizontal)
                    {
                        if (newLocation.Y <= 0)
                        {
                            newLocation.Y = 0;
                            return;
                        }
                        if (newLocation.Y + Thickness >= Parent.Height)
                        {
                            newLocation.Y = Parent.Height - Thickness;
                            return;
                        }
                    }
                    // Example: a last position of (10, 40) and the mouse now at (10, 46) give a
                    // delta of (0, 6).
                    Point delta = new Point(newLocation.X - _position.X, newLocation.Y - _position.Y);
                    _position = newLocation;
                    this.OnDragging(delta);
                }
                else
                {
                    this.StartDragging();
                }
            }
        }

        /// <summary>
        /// Sizing happens only while dirty. A horizontal bar is the owner's width by Thickness; a
        /// vertical bar is Thickness by the owner's height.
        /// </summary>
        public override void Layout(Graphics g)
        {
            if (this.IsDirty)
            {
                if (Orientation == System.Windows.Forms.Orientation.Horizontal)
                    this.Size = new System.Drawing.Size(_owner.Width, _thickness);
                else
                {
                    this.Size = new System.Drawing.Size(_thickness, _owner.Height);
                }
                SetDirty(false);
            }
        }

        public override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            Control owner = this.HostControl;
            _oldCursor = owner.Cursor;
            // A vertical bar moves sideways and so gets the west-east cursor; a horizontal bar
            // gets north-south.
            owner.Cursor = Orientation == System.Windows.Forms.Orientation.Vertical ? Cursors.SizeWE : Cursors.SizeNS;
        }

        public override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            Control owner = this.HostControl;
            if (_oldCursor != null)
            {
                owner.Cursor = _oldCursor;
            }
            else
            {
                owner.Cursor = Cursors.Default;
            }
            // Leaving the element also ends any drag, even with the button still held.
            this.EndDragging();
        }
        #endregion
    }
    /// <summary>
    /// Carries the movement since the last Dragging event, in pixels along both axes.
    /// </summary>
    internal class DraggingEventArgs : EventArgs
    {
        public DraggingEventArgs(Point delta)
        {
            this.Delta = delta;
        }

        public Point Delta { get; private set; }
    }
}
