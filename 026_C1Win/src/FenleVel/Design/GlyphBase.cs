/*
 * Provides the base for design-time adorner glyphs drawn over a designer's control. A subclass
 * supplies its areas through GetAreas, and UpdatePosition caches them with an optional clip
 * rectangle. Hit testing, invalidation and Bounds all work from that cache. Visible, Active and
 * UnderMouse are bits of one state value, and changing the state repaints the glyph only when bits
 * inside the repaint mask differ. Glyphs nest through Children and Owner, and mouse input reaches
 * them through the manager's shared Behavior.
 */
using System;

using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using System.ComponentModel.Design;

using System.Drawing;
using System.Drawing.Design;

namespace C1.Win.FenleVel.Design
{
	/// <summary>
	/// Base class derived from Glyph.
	/// Implements routine helper methods and adds Manager property.
	/// </summary>
	internal abstract class GlyphBase : Glyph,IGlyphCollectionOwner
	{
        /// <summary>
        /// Cached result of GetAreas, in the same adorner-window coordinates as hit-test points;
        /// null before the first UpdatePosition call or after GetAreas throws.
        /// </summary>
        protected Rectangle[] m_Areas;
        /// <summary>
        /// Rectangle.Empty, or any rectangle without positive width and height, means no clipping
        /// (see HasClip).
        /// </summary>
        private Rectangle _clipRect;
        /// <summary>
        /// Index of the area hit by the latest public GetHitTest call; reset to -1 at the start of
        /// each call, so a refused test leaves -1.
        /// </summary>
        private int _lastArea = -1;

        /// <summary>
        /// Staging copy of the state that GlyphManager edits for several glyphs before writing it
        /// back through State, so each glyph repaints at most once per change.
        /// </summary>
        private GlyphStateEnum _tempState = GlyphStateEnum.Visible;
        private GlyphStateEnum _state = GlyphStateEnum.Visible;

        private FenleVelDesignerBase _designer;
		private GlyphManager _manager;
		private GlyphBaseCollection _owner;
		private GlyphBaseCollection _children;

		/// <summary>
		/// Must calculate and return areas, that glyph fills.
		/// </summary>
		/// <returns>Array of areas.</returns>
		protected abstract Rectangle[] GetAreas();
 
		#region Ctor

        /// <summary>
        /// Passes no behavior to Glyph; the Behavior property is overridden instead to return the
        /// manager's shared Behavior, so all mouse events go through GlyphManager.
        /// </summary>
        public GlyphBase(FenleVelDesignerBase designer, GlyphManager manager): base(null)
		{
			_designer = designer;
			_manager = manager;
        }
        #endregion

        #region Methods

		#region Public
		/// <summary>
		/// Called by GlyphBaseCollection.Add after List.Add, and therefore after OnInsertComplete
		/// has set Owner, so Init can already use Owner and Parent.
		/// </summary>
		public void AddedToCollection()
		{
			Init();
		}

		#region Virtuals
		protected virtual void OnStateChanged(GlyphStateEnum oldValue, GlyphStateEnum newValue)
		{
            // Only bits in the repaint mask count: with a mask that leaves out UnderMouse,
            // toggling just UnderMouse does not invalidate. The default mask is All.
            if ((oldValue & GetRepaintMask()) != (newValue & GetRepaintMask()))
			{
				Invalidate();
			}
        }

		/// <summary>
		/// An empty result means the glyph is not clipped.
		/// </summary>
		protected virtual Rectangle GetClipRect()
		{
			return Rectangle.Empty;
		}
		#endregion
		#region Status/Tool-tip
		public virtual string StatusText
		{
			get
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// The base setter discards the value.
		/// </summary>
		public virtual string ToolTipText
		{
			get { return string.Empty; }
			set { }
		}
		#endregion
        #endregion
        #endregion

        #region Methods

		#region Protected
		protected virtual GlyphStateEnum GetRepaintMask()
		{
			return GlyphStateEnum.All;
		}
		protected virtual void Init()
		{
		}

		/// <summary>
		/// Default target for left-click selection in OnMouseDown is the designer's control.
		/// </summary>
		protected virtual System.ComponentModel.Component GetComponentForSelection(Point mouseLoc)
		{
			return Control;
		}
		#endregion
		#region Public
		#region Painting
		protected virtual void InternalPaint(PaintEventArgs pe){}
		#endregion
		#region Positioning
		/// <summary>
		/// If GetAreas or GetClipRect throws, the glyph is left with no areas and no clip, so hit
		/// tests return null and Invalidate does nothing until a later update succeeds.
		/// </summary>
		public void UpdatePosition()
		{
			try
			{
				m_Areas = GetAreas();
				_clipRect = GetClipRect();
			}
			catch { m_Areas = null; _clipRect = Rectangle.Empty;}
		}

		/// <summary>
		/// Shifts r by the control's client origin in the adorner window: with the control at
		/// (100,50) and a 2-pixel border, (2,10) becomes (104,62).
		/// </summary>
		public Rectangle ControlToAdornerWindow(Rectangle r)
		{
			r.Offset(ControlToAdornerWindow(Point.Empty));
			return r;
		}

		/// <summary>
		/// Returns Point.Empty instead of a shifted p when the control or its parent has no handle,
		/// so the Rectangle overload then leaves r unshifted.
		/// </summary>
		public Point ControlToAdornerWindow(Point p)
		{
			if (!Designer.Control.IsHandleCreated)
			{
				return Point.Empty;
			}
		
			if (Designer.Control.Parent == null || !Designer.Control.Parent.IsHandleCreated)
			{ 
				return Point.Empty; 
			}
			// The behavior service gives the control's outer top-left corner. The border width
			// added next moves p to the client-area origin.
			p.Offset(Designer.BehaviorService.ControlToAdornerWindow(Designer.Control));
			Size borderWidth = GlyphUtil.GetBorderWidth(Control);
			p.X += borderWidth.Width;
			p.Y += borderWidth.Height;
			return p;
		}

		public Rectangle AdornerWindowToScreen(Rectangle r)
		{
			// The adorner window's screen location is added to r, turning adorner-window
			// coordinates into screen coordinates.
			Point adornerWindowLocation = Designer.BehaviorService.AdornerWindowToScreen();
			r.Offset(adornerWindowLocation);
			return r;
		}

		public Point AdornerWindowToScreen(Point p)
		{
			p.Offset(Designer.BehaviorService.AdornerWindowToScreen());
			return p;
		}
		#endregion
		#region GlyphBase
		public virtual void Invalidate()
		{
			if (!HasAreas)
			{
				return;
			}
			// The repainted region is the union of all areas, cut down to the clip rectangle when
			// one is set.
			using (Region invalid = new Region(Areas[0]))
			{
				for (int i = 1; i < Areas.Length; i++)
				{ 
					invalid.Union(Areas[i]); 
				}
				if (HasClip)
				{ 
					invalid.Intersect(ClipRect); 
				}
				Designer.BehaviorService.Invalidate(invalid);
			}
		}

		/// <summary>
		/// Returns Cursors.Default for the first area that contains p, so with overlapping areas
		/// the lower index is reported.
		/// </summary>
		private Cursor GetHitTest(Point p, out int areaIndex)
		{
			areaIndex = -1;
			if (!Visible || !HasAreas || !Designer.AllowHitTest(this) || (HasClip && !ClipRect.Contains(p)))
			{ return null; }

			for (int i = 0; i < Areas.Length; i++)
			{
				if (Areas[i].Contains(p))
				{
					areaIndex = i;
					return Cursors.Default;
				}
			}

			return null;
		}

		/// <summary>
		/// Tests run in this order: no control, application inactive, designer UI disabled, control
		/// handling the mouse at p (converted from adorner window to screen to control client), and
		/// p over a system glyph. Only then are the areas tested, which records the hit area in
		/// _lastArea.
		/// </summary>
		public override Cursor GetHitTest(Point p)
		{
			if (Control == null)
                return null;
			_lastArea = -1;

            // Hit testing on inactive applications wouldn't work correctly.
            if (!C1.Util.Design.Floaties.Util.InActiveApplication)
            {
                return null;
            }

			if (!Designer.EnableUI)
			{
				return null;
			}
			if(Designer.ControlIsHandlingMouse(Control.PointToClient(AdornerWindowToScreen(p))))
			{
				return null;
			}

			if(Manager.IsPointInSystemGlyph(p))
				return null;


			return GetHitTest(p,out _lastArea);
		}

		public override void Paint(PaintEventArgs pe)
		{
			if (!Visible || !Designer.EnableUI)
				return;
			this.InternalPaint(pe);
		}
		#endregion
		#region Mouse handling
		/// <summary>
		/// A left click selects GetComponentForSelection's component. It returns false, which the
		/// manager passes back unchanged to the behavior service.
		/// </summary>
		public virtual bool OnMouseDown(MouseButtons button, Point mouseLoc)
		{
			if(button == MouseButtons.Left && Designer.SelectionService != null)
			{
				Designer.SelectionService.SetSelectedComponents(new object[]{GetComponentForSelection(mouseLoc)},SelectionTypes.Auto);
			}
			return false;
		}

		public virtual bool OnMouseUp(MouseButtons button)
		{
			return false;
		}
		#endregion
		#endregion

		#endregion

		#region Properties
		public bool HasAreas
		{
			get { return m_Areas != null && m_Areas.Length > 0; }
		}

		public Rectangle[] Areas
		{
			get { return m_Areas; }
		}

		public int LastArea
		{
			get { return _lastArea; }
		}

		public Rectangle ClipRect
		{
			get { return _clipRect; }
		}
		
		public bool HasClip
		{
			get { return _clipRect.Width > 0 && _clipRect.Height > 0; }
		}

		public GlyphBaseCollection Owner
		{
			get { return _owner; }
			set
			{
				_owner = value;
			} 
		}

		/// <summary>
		/// The glyph whose Children collection holds this one. Top-level glyphs are owned by the
		/// manager's collection, whose Owner is the GlyphManager, so they get null.
		/// </summary>
		public GlyphBase Parent
		{
			get 
			{
				if(_owner != null)
					return _owner.Owner as GlyphBase;
				return null;
			}
		}

		public FenleVelDesignerBase Designer
		{
			get { return _designer; }
		}

		public GlyphManager Manager
		{
			get { return _manager; }
		}

		public Control Control
		{
			get 
			{
				if(Designer != null)
					return Designer.Control;
				return null;
			}
		}

		public override Behavior Behavior
		{
			get 
			{
				if(Manager != null)
					return Manager.ManagerBehavior;
				return null;
			}
		}

		public GlyphStateEnum TempState
		{
            get { return _tempState; }
            set
            {
                _tempState = value;
            }
        }

        public GlyphStateEnum State
        {
            get { return _state; }
            set
            {
                // Assigning the same value does nothing and raises no change.
                if (_state == value)
                    return;

                GlyphStateEnum old = _state;
                _state = value;
                // TempState is synced so that later staging in GlyphManager starts from the
                // committed value.
                _tempState = value;
                OnStateChanged(old,_state);
            }
        }

        /// <summary>
        /// Writes the state without syncing TempState and without OnStateChanged, so nothing
        /// repaints.
        /// </summary>
        public GlyphStateEnum StateInt
		{
			get { return _state; }
			set
			{
                _state = value;
			}
		}
		
		public GlyphBaseCollection Children
		{
			get 
			{
				// Created on first access; HasChildren checks the field so that reading it never
				// creates an empty collection.
				if(_children == null)
					_children = new GlyphBaseCollection(this); 
				return _children;
			}
		}

		public bool HasChildren
		{
			get { return _children != null && _children.Count > 0; }
		}

		/// <summary>
		/// Smallest rectangle that holds every area: (0,0,10,10) and (20,5,10,10) give right 30 and
		/// bottom 15, so the result is (0,0,30,15).
		/// </summary>
		public override Rectangle Bounds
		{
			get 
			{
				if(!HasAreas)
					return Rectangle.Empty;

				Rectangle r = m_Areas[0];

				for(int i=1;i<m_Areas.Length;i++)
				{
					int right = Math.Max(r.Right,m_Areas[i].Right);
					int bottom = Math.Max(r.Bottom,m_Areas[i].Bottom);
					r.X = Math.Min(r.X,m_Areas[i].X);
					r.Y = Math.Min(r.Y,m_Areas[i].Y);
					r.Width = right - r.X;
					r.Height = bottom - r.Y;
				}

				return r;
			}
		}

		public bool Visible
		{
			get { return (State & GlyphStateEnum.Visible)!=0; }
			set
			{
				// Goes through State, so the repaint-mask check applies to visibility changes.
				if(value)
					State |= GlyphStateEnum.Visible;
				else
					State &= ~GlyphStateEnum.Visible;
			}
		}

		public bool Active
		{
			get { return (State & GlyphStateEnum.Active)!=0; }
			set
			{
				if(value)
					State |= GlyphStateEnum.Active;
				else
					State &= ~GlyphStateEnum.Active;
			}
		}

		public bool UnderMouse
		{
			get { return (State & GlyphStateEnum.UnderMouse)!=0; }
			set
			{
				if(value)
					State |= GlyphStateEnum.UnderMouse;
				else
					State &= ~GlyphStateEnum.UnderMouse;
			}
		}

        #endregion

        #region IGlyphCollectionOwner Members

        /// <summary>
        /// Lets a Children collection owned by this glyph reach the manager, so that changes to
        /// nested glyphs also trigger RebuildGlyphs.
        /// </summary>
        GlyphManager IGlyphCollectionOwner.Manager
        {
            get { return this.Manager; }
        }

        #endregion
	}
}
