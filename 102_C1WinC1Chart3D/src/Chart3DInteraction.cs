namespace C1.Win.C1Chart3D
{
  using System;
  using System.Windows.Forms;
  using System.Drawing;
  using System.Collections;
  using System.Globalization;
  using System.ComponentModel;
  using System.Drawing.Design;
	
	/// <summary>
	/// Maps chart mouse and keyboard events to view actions through an ordered list of event maps;
	/// the first map that matches an event decides the action.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class Chart3DInteraction
	{
		internal EventMapCollection EventMaps
		{
			get { return m_events; }
		}

		/// <summary>
		/// Area and view are borrowed from the caller; this class never creates or disposes them.
		/// </summary>
		internal Chart3DArea m_area;
		internal Chart3DView m_view;
		/// <summary>
		/// Last modifier state seen on KeyDown or KeyUp; mouse and KeyPress lookups match against
		/// this rather than reading the keyboard directly.
		/// </summary>
		internal Keys modifiers;
		internal AxisTypeEnum rotAxis;
		/// <summary>
		/// Holds ZoomUpdate while a zoom rectangle is being dragged; doZoomEnd sets it to None.
		/// </summary>
		internal ActionEnum m_action = ActionEnum.Rotate;
		/// <summary>
		/// Anchor of the current drag: set when modifying starts, then moved along by rotate,
		/// translate and scale so each step uses only the last displacement.
		/// </summary>
		internal Point prevPoint = new Point(0,0);
		internal Point curPoint = new Point(0,0);
		/// <summary>
		/// True between ModifyStart and ModifyEnd; rotate, translate, scale and zoom do nothing
		/// while it is false.
		/// </summary>
		internal bool _isCapture;
		internal Pen pen;

		internal EventMapCollection m_events = new EventMapCollection();
		
		internal Chart3DInteraction(Chart3DArea area, Chart3DView view)
		{
			m_area = area;
			m_view = view;
			pen = new Pen(Color.Black);
			pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
			// The default map must be added here, since lookups return None on an empty collection
			// and no action would ever fire.
			setDefaultMap();
		}

		internal bool IsCapture { get { return _isCapture; }}
		internal AxisTypeEnum RotationAxis { get { return rotAxis; }}

		void KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			modifiers = e.Modifiers;
		}

		void KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			modifiers = e.Modifiers;
		}

		void KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// A KeyPress carries no modifier state of its own, so the value stored by KeyDown or
			// KeyUp is passed along.
			ActionEnum action = m_events.getAction(new EventArgsEx(InteractiveEventTypeEnum.KeyPress, e, this.modifiers), _isCapture);
			if(action != ActionEnum.None)
				doAction(action, e);
		}

		void MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			ActionEnum action = m_events.getAction(new EventArgsEx(InteractiveEventTypeEnum.MouseDown, e, this.modifiers), _isCapture);
			if(action != ActionEnum.None)
				doAction(action, e);
		}

		void MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			ActionEnum action = m_events.getAction(new EventArgsEx(InteractiveEventTypeEnum.MouseUp, e, this.modifiers), _isCapture);
			if(action != ActionEnum.None)
				doAction(action, e);
		}

		void MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Recorded before the lookup so that a ModifyStart raised by a key press, which has no
			// mouse position, can anchor at the latest pointer position.
			this.curPoint.X = e.X;
			this.curPoint.Y = e.Y;
			ActionEnum action = m_events.getAction(new EventArgsEx(InteractiveEventTypeEnum.MouseMove, e, this.modifiers), _isCapture);
			if(action != ActionEnum.None)
				doAction(action, e);
			else
				doModifyEnd(e);
		}

		/// <summary>
		/// Each call with true adds another handler set, so calls have to alternate between true
		/// and false; removing works because delegates to the same instance method compare equal.
		/// </summary>
		internal void setHandlers(bool bEnable)
		{
			if (bEnable)
			{
				this.m_area.mChart.KeyPress += new KeyPressEventHandler(KeyPress);
				this.m_area.mChart.KeyDown += new System.Windows.Forms.KeyEventHandler(KeyDown);
				this.m_area.mChart.KeyUp += new System.Windows.Forms.KeyEventHandler(KeyUp);
				this.m_area.mChart.MouseDown += new MouseEventHandler(MouseDown);
				this.m_area.mChart.MouseUp += new MouseEventHandler(MouseUp);
				this.m_area.mChart.MouseMove += new MouseEventHandler(MouseMove);
			}
			else
			{
				this.m_area.mChart.KeyPress -= new KeyPressEventHandler(KeyPress);
				this.m_area.mChart.KeyDown -= new System.Windows.Forms.KeyEventHandler(KeyDown);
				this.m_area.mChart.KeyUp -= new System.Windows.Forms.KeyEventHandler(KeyUp);
				this.m_area.mChart.MouseDown -= new MouseEventHandler(MouseDown);
				this.m_area.mChart.MouseUp -= new MouseEventHandler(MouseUp);
				this.m_area.mChart.MouseMove -= new MouseEventHandler(MouseMove);
			}
		}

		/// <summary>
		/// Draws only while a zoom drag is active; Min and Abs keep the width and height positive
		/// whichever way the drag goes.
		/// </summary>
		internal void drawZoomRectangle(Graphics g)
		{
			if(this.m_action == ActionEnum.ZoomUpdate)
			{
				int x1 = Math.Min(prevPoint.X, curPoint.X);
				int y1 = Math.Min(prevPoint.Y, curPoint.Y);
				g.DrawRectangle(pen, x1, y1, Math.Abs(curPoint.X - prevPoint.X), Math.Abs(curPoint.Y - prevPoint.Y));
			}
		}

		private void doAction(ActionEnum action, System.EventArgs args)
		{
			// Nothing is done at design time, so the designer view is never transformed by mouse
			// input.
			if(this.m_area.m_chart.IsDesign)
				return;
			// Any other action, ModifyEnd included, first applies the pending zoom rectangle, so
			// releasing the button commits the zoom.
			if(this.m_action == ActionEnum.ZoomUpdate && action != ActionEnum.ZoomUpdate)
				this.doZoomEnd();
			// start new action
			switch(action)
			{
				case ActionEnum.ModifyStart:
					this.doModifyStart(args);
					break;
				case ActionEnum.ModifyEnd:
					this.doModifyEnd(args);
					break;
				case ActionEnum.Rotate:
					this.doRotate(args);
					break;
				case ActionEnum.Reset:
					this.doReset();
					break;
				case ActionEnum.SetAxisNone:
					doSetAxis(AxisTypeEnum.None);
					break;
				case ActionEnum.SetAxisX:
					doSetAxis(AxisTypeEnum.AxisX);
					break;
				case ActionEnum.SetAxisY:
					doSetAxis(AxisTypeEnum.AxisY);
					break;
				case ActionEnum.SetAxisZ:
					doSetAxis(AxisTypeEnum.AxisZ);
					break;
				case ActionEnum.Translate:
					doTranslate(args);
					break;
				case ActionEnum.Scale:
					doScale(args);
					break;
				case ActionEnum.ZoomUpdate:
					doZoomUpdate(args);
					break;
			}
		}

		void doModifyStart(System.EventArgs args)
		{
			MouseEventArgs mouseArgs = null;
			if(args is MouseEventArgs)
				mouseArgs = (MouseEventArgs) args;
			// start only if not yet capture
			if(!_isCapture)
			{
				_isCapture = true;
				// fix first point
				if(mouseArgs != null)
				{
					this.prevPoint.X = mouseArgs.X;
					this.prevPoint.Y = mouseArgs.Y;
				}
				else
				{
					this.prevPoint.X = this.curPoint.X;
					this.prevPoint.Y = this.curPoint.Y;
				}
				// Every new drag begins with rotation about no fixed axis; the x, y and z keys
				// have to be pressed again during the drag.
				rotAxis = AxisTypeEnum.None;
				m_area.Invalidate();
			}
		}

		void doModifyEnd(System.EventArgs args)
		{
			MouseEventArgs mouseArgs = null;
			if(args is MouseEventArgs)
				mouseArgs = (MouseEventArgs) args;
			// end only if capture
			if(_isCapture)
			{
				if(mouseArgs != null)
				{
					this.curPoint.X = mouseArgs.X;
					this.curPoint.Y = mouseArgs.Y;
				}
				_isCapture = false;
				rotAxis = AxisTypeEnum.None;
				// In Virtual preview mode the chart is marked dirty so the full chart is rendered
				// again once interaction stops.
				if(m_area.View.PreviewMethod == PreviewMethodEnum.Virtual)
					m_area.mChart.Dirty = true;
				m_area.mChart.Invalidate();
			}
		}

		void doRotate(System.EventArgs args)
		{
			if(_isCapture)
			{
				MouseEventArgs mouseArgs = null;
				if(args is MouseEventArgs)
					mouseArgs = (MouseEventArgs) args;
				if(mouseArgs != null)
				{
					// MouseXY Shift
					float mouseDispX, mouseDispY;
					// Location
					float xrot = 0;
					float yrot = 0;
					float zrot = 0;
					// calculate angles
					mouseDispX = mouseArgs.X - prevPoint.X;
					mouseDispY = mouseArgs.Y - prevPoint.Y;
					// A zero displacement is skipped so no empty rotation event is raised and the
					// anchor stays put.
					if(mouseDispX != 0 || mouseDispY != 0)
					{
						m_view.CalcRotation(mouseDispX, mouseDispY, rotAxis, ref xrot, ref yrot, ref zrot);
						m_view.OnRotate(new RotateEventArgs(xrot, yrot, zrot));
						prevPoint.X = mouseArgs.X;
						prevPoint.Y = mouseArgs.Y;
					}
				}			
			}
		}

		void doSetAxis(AxisTypeEnum axis)
		{
			rotAxis = axis;
		}

		void doReset()
		{
			m_view.ResetTransformation();
		}

		void doTranslate(System.EventArgs args)
		{
			if(_isCapture)
			{
				MouseEventArgs mouseArgs = null;
				if(args is MouseEventArgs)
					mouseArgs = (MouseEventArgs) args;
				if(mouseArgs != null)
				{
					double newShiftX = 0;
					double newShiftY = 0;
					// MouseXY Shift
					float mouseDispX, mouseDispY;
					mouseDispX = mouseArgs.X - prevPoint.X;
					mouseDispY = mouseArgs.Y - prevPoint.Y;
					// The shift is a fraction of the view size: dragging 100 px right over a 400
					// px wide area lowers the horizontal shift by 0.25.
					newShiftX = m_view.ViewportHorizontalShift - mouseDispX / m_area._width;
					newShiftY = m_view.ViewportVerticalShift - mouseDispY / m_area._height;
	
					m_view.OnTransform(new TransformEventArgs(newShiftX, newShiftY, m_view.ViewportScale));

					// initialize previous state
					prevPoint.X = mouseArgs.X;
					prevPoint.Y = mouseArgs.Y;
				}
			}		
		}

		void doScale(System.EventArgs args)
		{
			if(_isCapture)
			{
				MouseEventArgs mouseArgs = null;
				if(args is MouseEventArgs)
					mouseArgs = (MouseEventArgs) args;
				if(mouseArgs!=null)
				{
					float dy = mouseArgs.Y - prevPoint.Y;
					// Dragging up enlarges exponentially: moving one full area height upward
					// multiplies the scale by 10, and moving down by the same amount divides it by
					// 10.
					float newScale = (float)(Math.Pow(10,(double)(-dy/m_area._height))*m_view.ViewportScale);
					
					// rb is the visible window at the old scale and rn the one at the new scale;
					// both start at the same shifted origin.
					RectangleF r0 = m_view.m_view2d;
					RectangleF rb = new RectangleF(r0.X, r0.Y, r0.Width, r0.Height);
					rb.X += (float)(rb.Width*m_view.ViewportHorizontalShift);
					rb.Y += (float)(rb.Height*m_view.ViewportVerticalShift);
					rb.Width	/= (float)m_view.ViewportScale;
					rb.Height /= (float)m_view.ViewportScale;
					
					RectangleF rn = new RectangleF(r0.X, r0.Y, r0.Width, r0.Height);
					
					rn.X += (float)(rn.Width*m_view.ViewportHorizontalShift);
					rn.Y += (float)(rn.Height*m_view.ViewportVerticalShift);
					rn.Width	/= newScale;
					rn.Height /= newScale;
					// Moving rn by half the size difference keeps the window centred, so scaling
					// zooms about the middle. Y uses the opposite sign because the view's vertical
					// axis runs opposite to pixel Y.
					rn.X += (rb.Width-rn.Width)/2;
					rn.Y -= (rb.Height-rn.Height)/2;
					float newShiftX = (rn.X - r0.X)/r0.Width;
					float newShiftY = (rn.Y - r0.Y)/r0.Height;
					
					m_view.OnTransform(new TransformEventArgs(newShiftX, newShiftY, newScale));
					prevPoint.X = mouseArgs.X;
					prevPoint.Y = mouseArgs.Y;
				}
			}
		}

		void doZoomUpdate(System.EventArgs args)
		{
			if(_isCapture)
			{
				MouseEventArgs mouseArgs = null;
				if(args is MouseEventArgs)
					mouseArgs = (MouseEventArgs) args;
				if(mouseArgs != null)
				{
					this.curPoint.X = mouseArgs.X;
					this.curPoint.Y = mouseArgs.Y;
					// The corner is clamped to the plot area; right and bottom are exclusive
					// edges, hence the minus 1.
					if(curPoint.X > m_area._right-1)
						curPoint.X = m_area._right-1;
					if(curPoint.X < m_area._left)
						curPoint.X = m_area._left;
					if(curPoint.Y < m_area._top)
						curPoint.Y = m_area._top;
					if(curPoint.Y > m_area._bottom-1)
						curPoint.Y = m_area._bottom-1;
					m_action = ActionEnum.ZoomUpdate;
					m_area.Invalidate();
				}
			}
		}

		void doZoomEnd()
		{
			if(this.m_action != ActionEnum.ZoomUpdate)
				return;

			// Cleared before the early return, so a click with no drag still ends zoom mode
			// without changing the view.
			m_action = ActionEnum.None;
			if(curPoint.X == prevPoint.X && curPoint.Y == prevPoint.Y)
				return;
			System.Drawing.Drawing2D.Matrix matInv = this.m_view.m_Mat2dInv;
			Rectangle pixRect = Rectangle.Empty;
			RectangleF rectTrans = RectangleF.Empty;
			
			pixRect.X		= Math.Min(prevPoint.X,curPoint.X);
			pixRect.Y		= Math.Min(prevPoint.Y,curPoint.Y);
			// Width and Height first take the maximum corner and are turned into sizes on the next
			// lines.
			pixRect.Width = Math.Max(prevPoint.X,curPoint.X);
			pixRect.Height= Math.Max(prevPoint.Y,curPoint.Y);
			pixRect.Width -= pixRect.X;
			pixRect.Height-= pixRect.Y;
			
			// Uses only the scale and offset elements of the inverse 2D matrix, so rotation or
			// shear are not taken into account. The bottom pixel edge maps to the view's minimum
			// Y.
			rectTrans.X			= pixRect.X*matInv.Elements[0]+matInv.Elements[4];
			rectTrans.Y			= matInv.Elements[5]+(pixRect.Y+pixRect.Height)*matInv.Elements[3];
			rectTrans.Width	= pixRect.Width*matInv.Elements[0];
			rectTrans.Height= Math.Abs(pixRect.Height*matInv.Elements[3]);

			float scaleX = m_view.m_view2d.Width/rectTrans.Width;
			float scaleY = m_view.m_view2d.Height/rectTrans.Height;
			// The smaller ratio fits the whole dragged rectangle into the view; for example ratios
			// of 4 and 2 give a scale of 2.
			float newScale = Math.Min(scaleX, scaleY);
			
			float shiftX = (rectTrans.X-m_view.m_view2d.X)/m_view.m_view2d.Width;
			float shiftY = (rectTrans.Y-m_view.m_view2d.Y)/m_view.m_view2d.Height;
			m_view.OnTransform(new TransformEventArgs(shiftX, shiftY, newScale));
			// initialize previous state
			prevPoint.X = curPoint.X;
			prevPoint.Y = curPoint.Y;
		}

		/// <summary>
		/// Maps are matched in this order. The Keys.None move map matches only when no modifier is
		/// held, because move maps compare modifiers exactly.
		/// </summary>
		internal void setDefaultMap()
		{
			m_events.AddEventMap(new MouseDownEventMap(MouseButtons.Left,ActionEnum.ModifyStart));
			m_events.AddEventMap(new MouseUpEventMap(MouseButtons.Left,ActionEnum.ModifyEnd));
			m_events.AddEventMap(new MouseMoveEventMap(Keys.None, ActionEnum.Rotate));
			m_events.AddEventMap(new MouseMoveEventMap(Keys.Shift, ActionEnum.Translate));
			m_events.AddEventMap(new MouseMoveEventMap(Keys.Control, ActionEnum.Scale));
			m_events.AddEventMap(new MouseMoveEventMap(Keys.Alt, ActionEnum.ZoomUpdate));
			// Key characters are stored in upper case, so 'r' and 'R' both reset.
			m_events.AddEventMap(new KeyPressEventMap('r',ActionEnum.Reset));
			m_events.AddEventMap(new KeyPressEventMap('x',ActionEnum.SetAxisX));
			m_events.AddEventMap(new KeyPressEventMap('y',ActionEnum.SetAxisY));
			m_events.AddEventMap(new KeyPressEventMap('z',ActionEnum.SetAxisZ));
			m_events.AddEventMap(new KeyPressEventMap('n',ActionEnum.SetAxisNone));
		}
	}

	public class RotateEventArgs : EventArgs
	{
		float 	xrot;
		float		yrot;
		float		zrot;

		public float RotationX { get	{	return xrot;	}}
		public float RotationY { get	{	return yrot;	}}
		public float RotationZ { get	{	return zrot;	}}

		public RotateEventArgs()
		{}

		public RotateEventArgs(float x, float y, float z)
		{
			xrot = x;
			yrot = y;
			zrot = z;
		}
	}

	/// <summary>
	/// Shift values are fractions of the 2D view size, not pixels.
	/// </summary>
	class TransformEventArgs : EventArgs
	{
		private float xshift;
		private float yshift;
		private float m_scale;
		public float ShiftX{ get {return xshift;} }
		public float ShiftY{ get {return yshift;} }
		public float Scale{ get {return m_scale;} }

		public TransformEventArgs(float _xshift, float _yshift, float _scale)
		{
			this.xshift = _xshift;
			this.yshift = _yshift;
			this.m_scale = _scale;
		}

		public TransformEventArgs(double _xshift, double _yshift, double _scale)
		{
			this.xshift = (float)_xshift;
			this.yshift = (float)_yshift;
			this.m_scale = (float)_scale;
		}
	}

	class EventArgsEx
	{
		protected InteractiveEventTypeEnum m_event;
		protected EventArgs m_args;		
		protected Keys m_modifiers;

		internal EventArgsEx(InteractiveEventTypeEnum ev, EventArgs args, Keys modifiers)
		{
			m_event = ev;
			m_args = args;			
			m_modifiers = modifiers;
		}
		public InteractiveEventTypeEnum Event
		{
			get { return m_event; }
		}

		public EventArgs Args 
		{
			get { return m_args; }
		}

		public Keys Modifiers 
		{
			get { return m_modifiers; }
		}
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class EventMap
	{
		internal InteractiveEventTypeEnum m_event;
		internal ActionEnum m_action;
		protected internal MouseButtons m_button;
		protected internal Keys m_modifiers;
		protected internal char m_keychar;
		protected internal bool isCaseSensitive = false;
		internal bool m_enabled = true;

		internal EventMap() {}
		
		internal EventMap(InteractiveEventTypeEnum ev, MouseButtons button, ActionEnum action)
		{
			m_event = ev;
			m_action = action;
			m_button = button;
		}

		internal EventMap(InteractiveEventTypeEnum ev, MouseButtons button, Keys modifiers, ActionEnum action)
		{
			m_event = ev;
			m_action = action;
			m_button = button;
			m_modifiers = modifiers;
		}

		internal EventMap(InteractiveEventTypeEnum ev, Keys modifiers, ActionEnum action)
		{
			m_event = ev;
			m_action = action;
			m_modifiers = modifiers;
		}

		internal EventMap(InteractiveEventTypeEnum ev, char keychar, ActionEnum action)
		{
			m_event = ev;
			m_action = action;
			if(isCaseSensitive)
				m_keychar = keychar;
			else
				m_keychar = Char.ToUpper(keychar,CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// A map with no modifiers matches any modifier state; this check is used only for button
		/// down and button up maps.
		/// </summary>
		private bool checkModifiers(EventArgsEx args)
		{
			return m_modifiers == Keys.None || m_modifiers == args.Modifiers;
		}

		/// <summary>
		/// Determines whether the specified T:System.Object is equal to the current
		/// T:System.Object.
		/// </summary>
		/// <param name="o">The T:System.Object to compare with the current T:System.Object.
		/// </param>
		
		public override bool Equals(object o)
		{
			EventMap eventMap = o as EventMap;
			if (eventMap == null)
				return false;
			return 
				(eventMap.m_event==m_event &&
				eventMap.m_button==m_button && 
				eventMap.m_modifiers==m_modifiers &&
				eventMap.m_enabled==m_enabled &&
				eventMap.m_action==m_action &&
				eventMap.m_keychar==m_keychar &&
				eventMap.isCaseSensitive==isCaseSensitive);
		}

		/// <summary>
		/// Built from the same fields that Equals compares, so equal maps always give equal hashes.
		/// Earlier fields are shifted left and may overflow, and wider enum values overlap lower
		/// bits; either only weakens the spread.
		/// </summary>
		public override int GetHashCode()
		{
			int hash = m_keychar; // char
			hash = hash<<1 | (isCaseSensitive?1:0); // bool
			hash = hash<<1 | (m_enabled?1:0); // bool
			hash = hash<<4 | (int)m_action; // ActionEnum
			hash = hash<<2 | (int)m_modifiers; // System.Windows.Forms.Keys
			hash = hash<<2 | (int)m_button; // MouseButtons
			hash = hash<<3 | (int)m_event; // InteractiveEventTypeEnum
			return hash;
		}

		/// <summary>
		/// Gets an action from passed EventArgs parameters.
		/// </summary>
		/// <param name="args">The event and its arguments.</param>
		/// <returns>An interactive action.</returns>
		internal ActionEnum getAction(EventArgsEx args)
		{
			if(m_enabled == false || m_event != args.Event)
				return ActionEnum.None;

			switch(m_event)
			{
				case InteractiveEventTypeEnum.MouseDown:
				case InteractiveEventTypeEnum.MouseUp:
					MouseEventArgs mouseArgs = null;
					if(args.Args is MouseEventArgs)
						mouseArgs = (MouseEventArgs) args.Args;
					if(mouseArgs!= null && m_button == ((MouseEventArgs)args.Args).Button && checkModifiers(args))
					{
						return m_action;
					}
					break;
				case InteractiveEventTypeEnum.MouseMove:
					MouseEventArgs mouseArgs1 = null;
					if(args.Args is MouseEventArgs)
						mouseArgs1 = (MouseEventArgs) args.Args;
					// Move maps require exact modifier equality. A move map with no button matches
					// whatever buttons are reported during the move.
					if(mouseArgs1 != null && m_modifiers == args.Modifiers && (m_button == MouseButtons.None || m_button == ((MouseEventArgs)args.Args).Button))
					{
						return m_action;
					}
					break;
				case InteractiveEventTypeEnum.KeyPress:
					KeyPressEventArgs keyArgs = null;
					if(args.Args is KeyPressEventArgs)
						keyArgs = (KeyPressEventArgs) args.Args;
					if(keyArgs != null)
					{
						if(isCaseSensitive)
						{
							if(m_keychar == keyArgs.KeyChar)
								return m_action;
						}
						else
						{
							if(m_keychar == Char.ToUpper(keyArgs.KeyChar, CultureInfo.CurrentCulture))
								return m_action;
						}
					}
					break;
			}
			return ActionEnum.None;
		}
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	class KeyPressEventMap : EventMap
	{
		public KeyPressEventMap()
		{
			m_event = InteractiveEventTypeEnum.KeyPress;
		}
		public KeyPressEventMap(char keychar, ActionEnum action)
			:base(InteractiveEventTypeEnum.KeyPress, keychar, action)
		{}
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	class MouseMoveEventMap : EventMap
	{
		public MouseMoveEventMap()
		{
			m_event = InteractiveEventTypeEnum.MouseMove;
		}
		public MouseMoveEventMap(Keys modifiers, ActionEnum action)
			:base(InteractiveEventTypeEnum.MouseMove, modifiers, action)
		{}

		public MouseMoveEventMap(ActionEnum action)
			:base(InteractiveEventTypeEnum.MouseMove, Keys.None, action)
		{}
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	class MouseDownEventMap : EventMap
	{
		public MouseDownEventMap()
		{
			m_event = InteractiveEventTypeEnum.MouseDown;
		}
		public MouseDownEventMap(MouseButtons button, Keys modifiers, ActionEnum action)
			:base(InteractiveEventTypeEnum.MouseDown, button, modifiers,action)
		{}
		public MouseDownEventMap(MouseButtons button, ActionEnum action)
			:base(InteractiveEventTypeEnum.MouseDown, button, action)
		{}
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	class MouseUpEventMap : EventMap
	{
		public MouseUpEventMap()
		{
			m_event = InteractiveEventTypeEnum.MouseUp;
		}
		public MouseUpEventMap(MouseButtons button, Keys modifiers, ActionEnum action)
			:base(InteractiveEventTypeEnum.MouseUp, button, modifiers,action)
		{}
		public MouseUpEventMap(MouseButtons button, ActionEnum action)
			:base(InteractiveEventTypeEnum.MouseUp, button, action)
		{}
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	class EventMapCollection : System.Collections.CollectionBase 
	{
		internal EventMapCollection()
		{}

		[System.Runtime.CompilerServices.IndexerName("Item")]
		public EventMap this[int i]{ get {return (EventMap)this.List[i];}	}

		/// <summary>
		/// Adds an <see cref="EventMap"/> to the
		/// <see cref="EventMapCollection"/>.
		/// </summary>
		/// <param name="map">The <see cref="EventMap"/> to add.</param>

		internal void AddEventMap(EventMap map)
		{	this.List.Add(map);}

		internal ActionEnum getAction(EventArgsEx args, bool isModifying)
		{
			foreach(object o in this.List)
			{
				ActionEnum actionTemp = ((EventMap)o).getAction(args);
				// While capturing, ModifyStart is skipped and the search goes on, so a later map
				// can still match the same event.
				if(actionTemp == ActionEnum.ModifyStart && isModifying)
					continue;
				if(actionTemp != ActionEnum.None)
					return actionTemp;
			}
			return ActionEnum.None;
		}
	
		/// <summary>
		/// Determines whether a value is in the
		/// <see cref="EventMapCollection"/>.
		/// </summary>
		/// <param name="em">The value to locate in the
		/// <see cref="EventMapCollection"/>.
		/// The value can be <see langword="null"/>.</param>
		/// <returns><see langword="true"/> if the <see cref="EventMap"/> is found in the
		/// <see cref="EventMapCollection"/>; otherwise, <see langword="false"/>.</returns>
	
		public bool Contains(EventMap em)
		{
			return this.List.Contains(em);
		}

		/// <summary>
		/// Copies the entire <see cref="EventMapCollection"/> to a one-dimensional
		/// <see cref="EventMap"/> array, starting at the specified
		/// index of the target array.
		/// </summary>
		/// <param name="array">The one-dimensional <see cref="Array"/> that is the
		/// destination of the elements copied from
		/// <see cref="EventMapCollection"/>. The <see cref="Array"/> must have
		/// zero-based indexing.</param>
		/// <param name="index">The zero-based index in <paramref name="array"/> at
		/// which copying begins.</param>
		/// <exception cref="ArgumentNullException">
		/// <para><paramref name="array"/> is <see langword="null"/>.</para>
		/// </exception>
		/// <exception cref="ArgumentOutOfRangeException">
		/// <para><paramref name="index"/> is less than zero.</para>
		/// </exception> 
		/// <exception cref="ArgumentException">
		/// <para><paramref name="array"/> is multidimensional.</para>
		/// <para>-or-</para>
		/// <para>The number of elements in the source <see cref="EventMapCollection"/>
		/// is greater than the available space from <paramref name="index"/>
		/// to the end of the destination <paramref name="array"/>.</para>
		/// </exception>
		/// <exception cref="InvalidCastException">
		/// The type of the source <see cref="EventMapCollection"/> cannot be cast
		/// automatically to the type of the destination <paramref name="array"/>.
		/// </exception>

		public void CopyTo(EventMap[] array, int index)
		{
			this.List.CopyTo(array, index);
		}

		/// <summary>
		/// Searches for the specified <see cref="EventMap"/> and returns the zero-based
		/// index of the first occurrence within the entire
		/// <see cref="EventMapCollection"/>.
		/// </summary>
		/// <param name="em">The <see cref="EventMap"/> to locate in the
		/// <see cref="EventMapCollection"/>.</param>
		/// <returns>
		/// The zero-based index of the first occurrence of <paramref name="em"/>
		/// within the entire <see cref="EventMapCollection"/>, if found; otherwise,
		/// -1.
		/// </returns>
		
		public int IndexOf(EventMap em)
		{
			return this.List.IndexOf(em);
		}

		/// <summary>
		/// Inserts an element into the <see cref="EventMapCollection"/> at the
		/// specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which
		/// <paramref name="em"/> should be inserted.</param>
		/// <param name="em">The <see cref="EventMap"/> to insert.</param> 
		/// <exception cref="ArgumentOutOfRangeException">
		/// <para><paramref name="index"/> is less than zero.</para>
		/// <para>-or-</para>
		/// <para><paramref name="index"/> is greater than
		/// <see cref="System.Collections.CollectionBase.Count">Count</see>.</para>
		/// </exception>
		
		public void Insert(int index, EventMap em)
		{
			this.List.Insert(index, em);
		}

		public int Add(EventMap em)
		{
			return this.List.Add(em);
		}

		public void Remove(EventMap em)
		{
			this.List.Remove(em);
		}
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	class ActionConverter : TypeConverter
	{
		public override bool GetPropertiesSupported(
			ITypeDescriptorContext context)
		{
			return true;
		}

		/// <summary>
		/// Gets a collection of properties for the type of array specified by
		/// the value parameter.
		/// </summary>
		/// <param name="context">An
		/// <see cref="ITypeDescriptorContext"/> that specifies the context
		/// of the property.</param>
		/// <param name="value">An <see cref="Object"/> that specifies the
		/// type of array for which to get properties.</param>
		/// <param name="attributes">An array of type <see cref="Attribute"/>
		/// that is used as a filter.</param>
		/// <returns>
		/// A <see cref="PropertyDescriptorCollection"/> with the properties
		/// that are exposed for this data type, or <see langword="null"/>
		/// if there are no properties.
		/// </returns>
		public override PropertyDescriptorCollection GetProperties(
			ITypeDescriptorContext context,
			object value,
			Attribute[] attributes)
		{
			Action act = value as Action;
			if(act != null)
			{
				PropertyDescriptorCollection coll = TypeDescriptor.GetProperties(typeof(Action), attributes);
				// Key actions hide MouseButton and Modifier and mouse actions hide Keychar; the
				// array size assumes each of those names occurs exactly once among the Action
				// properties.
				PropertyDescriptor[] pdc = new PropertyDescriptor[act.IsKey ? coll.Count-2: coll.Count-1];
				
				int j = 0;
				for(int i = 0; i< coll.Count; i++)
				{
					if(act.IsKey == true && coll[i].Name == "MouseButton")
						continue;
					if(act.IsKey == true && coll[i].Name == "Modifier")
						continue;
					if(act.IsKey == false && coll[i].Name == "Keychar")
						continue;
					pdc[j++] = coll[i];
				}
				
				coll = new PropertyDescriptorCollection(pdc);
				return coll.Sort(new string[] {"Name", "Enabled"});
			}
			else
				return base.GetProperties(context, value, attributes);
		}
	}
}
