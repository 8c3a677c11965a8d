/*
 * Nested helpers of the pane: a type converter that offers the designer's document-capable
 * components by site name, a margin-drag helper that snaps to ruler ticks, plain page-placement
 * records, scope objects that bracket pane changes, the ruler controls, and the event argument
 * classes the pane raises. LayoutSection and BusySection are IDisposable scopes: the constructor
 * raises the pane's state and Dispose undoes it, so each instance must be disposed exactly once.
 * HRuler and VRuler share Ruler's scale drawing, which lays out a horizontal scale; VRuler rotates
 * the Graphics so the same routine draws downwards. MarginResizer snaps to the same tick spacing
 * that _drawRulerScale draws.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Globalization;
using System.Windows.Forms;
using C1.FenleVel;
using C1.Util;
using C1.Win.FenleVel;
using C1.Win.FenleVel.Design;
using C1.Win.FenleVel.UI;

namespace C1.Win.FenleVel
{
	public partial class FenleVelPane : Panel, INotifyPropertyChanged, ISupportInitialize, C1.FenleVel.ICollectionOwner, C1.Win.FenleVel.Design.IC1WmComponentChanged, 
		C1.Win.C1Themes.Shared.IC1ThemeControl
	{
		///<exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public class DocumentTypeConverter : TypeConverter
		{
			///<exclude/>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public override bool IsValid(ITypeDescriptorContext context, object o)
			{
				// Accepts C1 print documents (by the Utils check), C1MultiDocument, PrintDocument
				// or any IEnumerable; GetStandardValues uses this to filter the container's
				// components, so any component implementing IEnumerable is also offered.
				return Utils.IsC1PrintDocument(o) || o is C1MultiDocument || o is PrintDocument || o is IEnumerable;
			}

			///<exclude/>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public override bool CanConvertFrom(ITypeDescriptorContext context, Type type)
			{
				// String conversion both ways lets the property grid show a component by its site
				// name and parse the name back.
				if (type == typeof(string))
				{
					return true;
				}
				return base.CanConvertFrom(context, type);
			}

			///<exclude/>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
			{
				if (type == typeof(string))
				{
					return true;
				}
				return base.CanConvertTo(context, type);
			}

			///<exclude/>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object o)
			{
				if (o.GetType() == typeof(string))
				{
					string str = (string)o;
					// The localized None text maps to a null document.
					if (str == Strings.Global.None)
					{
						return null;
					}
					// Linear scan of the designer container; the first component whose site name
					// equals the text is returned, and a name that matches nothing also yields
					// null.
					foreach (IComponent component in context.Container.Components)
					{
						if (component.Site != null && component.Site.Name == str)
						{
							return component;
						}
					}
					return null;
				}
				return base.ConvertFrom(context, culture, o);
			}

			///<exclude/>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object o, Type type)
			{
				// Null shows as the None text, a sited component as its site name, and an unsited
				// component as the Unknown text.
				if (type == typeof(string))
				{
					if (o == null)
					{
						return Strings.Global.None;
					}
					Component c = o as Component;
					if (c != null)
					{
						if (c.Site != null)
						{
							return c.Site.Name;
						}
						else
						{
							return Strings.Global.Unknown;
						}
					}
					// Values that aren't Components, such as a plain enumerable, also display as
					// None, so they cannot be picked back by name.
					return Strings.Global.None;
				}
				return base.ConvertTo(context, culture, o, type);
			}

			///<exclude/>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
			{
				ArrayList arrayList = new ArrayList();
				// Null always comes first so None is selectable even when there is no context or
				// container.
				arrayList.Add(null);
				if (context == null)
				{
					return new StandardValuesCollection(arrayList);
				}
				IContainer container = context.Container;
				if (container == null)
				{
					return new StandardValuesCollection(arrayList);
				}
				// Valid components are appended in the container's enumeration order.
				foreach (object obj2 in container.Components)
				{
					if (IsValid(context, obj2))
					{
						arrayList.Add(obj2);
					}
				}
				return new StandardValuesCollection(arrayList);
			}
			///<exclude/>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
			{
				// Exclusive means the grid shows a drop-down list only, with no free-typed text.
				return true;
			}
			///<exclude/>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
			{
				return true;
			}
		}

		#region MarginResizer
		/// <summary>
		/// Tracks the drag of one page margin on a ruler: _rulerZero is the ruler edge the margin
		/// is measured from, _currValue the signed pixel distance from that edge, and MarginValue
		/// converts it back to zoom 1 by dividing by the zoom factor.
		/// </summary>
		private class MarginResizer
		{
			PageDesc _pd;
			MarginIndexEnum _marginIndex;
			Rectangle _rulerRect = Rectangle.Empty;
			int _rulerZero;
			double _zoomFactor;
			bool _metric = true;
			private double _currValue;

			public MarginResizer(PageDesc pd, MarginIndexEnum marginIndex, Rectangle rulerRect, double zoomFactor, bool metric)
			{
				_pd = pd;
				_marginIndex = marginIndex;
				_rulerRect = rulerRect;
				_zoomFactor = zoomFactor;
				_metric = metric;
				// Left and top margins are measured from the ruler's left or top edge, right and
				// bottom from its right or bottom edge; any other index leaves _rulerZero at 0.
				switch (_marginIndex)
				{
					case MarginIndexEnum.Left:
						_rulerZero = _rulerRect.Left;
						break;
					case MarginIndexEnum.Right:
						_rulerZero = _rulerRect.Right;
						break;
					case MarginIndexEnum.Top:
						_rulerZero = _rulerRect.Top;
						break;
					case MarginIndexEnum.Bottom:
						_rulerZero = _rulerRect.Bottom;
						break;
				}
			}
			/// <param name="dz">Input value likes Mouse.X or Mouse.Y</param>
			public int UpdateCoord(int dz, double dpi, bool round)
			{
				if (round)
				{
					// The snap step equals the smallest tick spacing drawn by _drawRulerScale: a
					// quarter of a metric unit, or an eighth of an inch. Imperial at 96 dpi and
					// zoom 1 gives epsilon 12 px; a pointer 29 px from the edge gives 29 / 12 =
					// 2.42, n = 2, so _currValue becomes 24.
					float epsilon = _metric ? (float)(dpi * _zoomFactor * def_maxZoomFactor / 25.4 / 4.0) : (float)(dpi * _zoomFactor / 8);
					// Math.Round on a double rounds halves to even, so a pointer exactly halfway
					// between two ticks goes to the even-numbered tick.
					int n = (int)Math.Round((dz - _rulerZero) / epsilon);
					_currValue = n * epsilon;
				}
				else
				{
					// Unsnapped, the value is the raw offset and is negative for right and bottom
					// margins, since the pointer lies before that edge; MarginValue drops the
					// sign.
					_currValue = dz - _rulerZero;
				}
				// Converts back to a coordinate in the same space as dz, so the caller can draw
				// the drag line where the snapped margin lies.
				return (int)Math.Round((double)_rulerZero + _currValue);
			}
			public void Offset(int dz)
			{
				if (TopBottom)
				{
					_rulerRect.Offset(0, dz);
				}
				else
				{
					_rulerRect.Offset(dz, 0);
				}
				// Moves the edge together with the rectangle along the drag axis only, so later
				// UpdateCoord calls measure from the moved edge while _currValue stays unchanged.
				_rulerZero += dz;
			}
			public CursorOpEnum CursorOp
			{
				get
				{
					switch (_marginIndex)
					{
						case MarginIndexEnum.Left:
							return CursorOpEnum.ResizeMarginLeft;
						case MarginIndexEnum.Right:
							return CursorOpEnum.ResizeMarginRight;
						case MarginIndexEnum.Top:
							return CursorOpEnum.ResizeMarginTop;
						case MarginIndexEnum.Bottom:
							return CursorOpEnum.ResizeMarginBottom;
						default:
							return CursorOpEnum.None;
					}
				}
			}
			public MarginIndexEnum MarginIndex
			{
				get
				{
					return _marginIndex;
				}
			}
			public Rectangle RulerRect
			{
				get
				{
					return _rulerRect;
				}
			}
			public bool TopBottom
			{
				get
				{
					return (_marginIndex == MarginIndexEnum.Top || _marginIndex == MarginIndexEnum.Bottom);
				}
			}
			public Cursor Cursor
			{
				get
				{
					// Top and bottom margins are dragged vertically, left and right horizontally.
					return TopBottom ? Cursors.SizeNS : Cursors.SizeWE;
				}
			}
			public float MarginValue
			{
				get
				{
					// E.g. a 24 px offset at zoom 2 gives a margin of 12; the result stays in
					// pixels at zoom 1, with no dpi conversion here.
					return (float)Math.Abs(_currValue / _zoomFactor);
				}
			}
		}
		#endregion

		#region private class PageDesc
		/// <summary>
		/// Mutable record of where one page lies in the preview; fields are public and written by
		/// the pane. PageIdx starts at -1 and VRuler compares it with the pane's StartPageIdx to
		/// detect a stale record.
		/// </summary>
		internal class PageDesc
		{
			public int PageIdx = -1;
			public RectangleF PreviewRect = RectangleF.Empty;
			public SizeF PageSize = SizeF.Empty;
			public PointF LocInPreview = PointF.Empty;
			public double PageZoom = 1.0;
			/// <summary>
			/// Margins start at zero, so rulers shade no unprintable area until the pane fills them
			/// in.
			/// </summary>
			public FenleVelPane.PageMargins Margins = new FenleVelPane.PageMargins(0f, 0f, 0f, 0f);
			public PointF LocInPaper = PointF.Empty;
			public PageDesc()
			{
			}
		}
		#endregion

		#region private struct PageMargins
		/// <summary>
		/// Being a struct, a copy taken from PageDesc.Margins into a local doesn't write back;
		/// assign through the field itself. Note the constructor order is left, right, top, bottom.
		/// </summary>
		internal struct PageMargins
		{
			/// <summary>
			/// Default struct value, all four margins zero.
			/// </summary>
			public static readonly FenleVelPane.PageMargins Empty;
			private float _left;
			private float _right;
			private float _top;
			private float _bottom;
			public PageMargins(float left, float right, float top, float bottom)
			{
				this._left = left;
				this._right = right;
				this._top = top;
				this._bottom = bottom;
			}
			public float Left { get { return this._left; } set { _left = value; } }
			public float Right { get { return this._right; } set { _right = value; } }
			public float Top { get { return this._top; } set { _top = value; } }
			public float Bottom { get { return this._bottom; } set { _bottom = value; } }
		}
		#endregion
		#region LayoutSection
		///<exclude/>
		public class LayoutSection : IDisposable
		{
			private FenleVelPane _pane;
			private HistorySavedActionsEnum _historyItemAction;
			///<exclude/>
			public LayoutSection(FenleVelPane pane, HistorySavedActionsEnum historyItemAction)
			{
				_pane = pane;
				_historyItemAction = historyItemAction;
				// Only the outermost section (counter 0) saves the current visited document, and
				// only for actions with the DocumentAction bit; nested sections leave that to the
				// outer one.
				if (_pane._inPageLayout == 0 && ((_historyItemAction & HistorySavedActionsEnum.DocumentAction) != 0))
				{
					_pane.SaveCurrentVisitedDocument();            
				}
				// Zoom factor and zoom mode changes never toggle Busy; every other outermost
				// section marks the pane busy until Dispose.
				if (_pane._inPageLayout == 0 && _historyItemAction != HistorySavedActionsEnum.ZoomFactor && _historyItemAction != HistorySavedActionsEnum.ZoomMode)
				{
				  _pane.Busy = true;
				}
				// Incremented after the checks so they see the state before this section; every
				// constructed section must be disposed or the counter never returns to 0.
				_pane._inPageLayout++;
			}
			///<exclude/>
			public void Dispose()
			{
				// Only the outermost section relayouts and records history, once for the whole
				// batch of nested changes; a disposed pane skips this but the counter is still
				// decremented.
				if (!_pane.IsDisposed && _pane._inPageLayout == 1)
				{
					// True when the action is nonzero and has no bits outside the Zoom mask; such
					// changes use the _updatePreviewLayout(false, false) call instead of the
					// default one.
					bool zoom = ((_historyItemAction & HistorySavedActionsEnum.Zoom) == _historyItemAction) && ((int)_historyItemAction != 0);
					if (zoom)
					{
						_pane._updatePreviewLayout(false, false);
					}
					else
					{
						_pane._updatePreviewLayout();
					}
					// Document actions go to the visited-document list; every other action becomes
					// a view-history entry labelled from the pane's state after the change, e.g.
					// the new Cols value.
					if ((_historyItemAction & HistorySavedActionsEnum.DocumentAction) != 0)
					{
						_pane.AddVisitedDocument(_historyItemAction);
					}
					else
					{
						string s;
						switch (_historyItemAction)
						{
							case HistorySavedActionsEnum.Cols:
								s = string.Format(Strings.History.Cols, _pane.Cols);
								break;
							case HistorySavedActionsEnum.Continuous:
								s = _pane.Continuous ? Strings.History.ContinuousTrue : Strings.History.ContinuousFalse;
								break;
							case HistorySavedActionsEnum.HideMarginsState:
								s = string.Format(Strings.History.HideMarginsState, _pane.HideMarginsState);
								break;
							case HistorySavedActionsEnum.PageLayout:
								s = string.Format(Strings.History.PageLayout, _pane.PageLayout);
								break;
							case HistorySavedActionsEnum.PrinterSettings:
								// A null PrinterSettings is labelled with a literal placeholder
								// instead of a printer name.
								s = string.Format(Strings.History.PrinterSettings, _pane.PrinterSettings != null ? _pane.PrinterSettings.PrinterName : "<no printer>");
								break;
							case HistorySavedActionsEnum.PrintingLayout:
								s = _pane.PrintingLayout ? Strings.History.PrintingLayoutTrue : Strings.History.PrintingLayoutFalse;
								break;
							case HistorySavedActionsEnum.Rows:
								s = string.Format(Strings.History.Rows, _pane.Rows);
								break;
							case HistorySavedActionsEnum.Scroll:
								s = Strings.History.Scroll;
								break;
							case HistorySavedActionsEnum.ShowPrintableArea:
								s = _pane.ShowPrintableArea ? Strings.History.ShowPrintableAreaTrue : Strings.History.ShowPrintableAreaFalse;
								break;
							case HistorySavedActionsEnum.ShowRulers:
								s = string.Format(Strings.History.ShowRulers, _pane.ShowRulers);
								break;
							case HistorySavedActionsEnum.ZoomFactor:
								s = string.Format(Strings.History.Zoom, _pane.ZoomFactor);
								break;
							case HistorySavedActionsEnum.ZoomMode:
								s = string.Format(Strings.History.ZoomMode, _pane.ZoomMode);
								break;
							default:
								// Actions without a dedicated label use the enum name.
								s = _historyItemAction.ToString();
								break;
						}
						_pane.AddCurrentViewStateToHistory(_historyItemAction, s, false);
					}
					// Mirrors the constructor's condition, so Busy is cleared only by a section
					// that set it.
					if (_historyItemAction != HistorySavedActionsEnum.ZoomFactor && _historyItemAction != HistorySavedActionsEnum.ZoomMode)
					{
						_pane.Busy = false;
					}
				}
				// Always decremented, including nested sections and a disposed pane, keeping the
				// counter balanced with the constructor.
				_pane._inPageLayout--;
			}
		}

		#endregion

		#region BusySection
		///<exclude/>
		public class BusySection : IDisposable
		{
			private FenleVelPane _pane;
			///<exclude/>
			public BusySection(FenleVelPane pane)
			{
				// Busy is set on construction and cleared on Dispose; this class keeps no nesting
				// count of its own, so a using block should own one instance.
				pane.Busy = true;
				_pane = pane;
			}
			///<exclude/>
			public void Dispose()
			{
				_pane.Busy = false; 
			}
		} 
		#endregion

		#region Ruler
		/// <summary>
		/// Base for the pane's rulers: it finds its pane through Parent, mirrors the pane's cursor
		/// and forwards mouse presses to it; subclasses paint through _drawRulerScale and
		/// _drawMousePosTrack.
		/// </summary>
		private class Ruler : Control
		{
			protected FenleVelPane _pane;
			protected FenleVelPane.PageDesc _pd;
			/// <summary>
			/// Half-width in pixels of the mouse-position marker.
			/// </summary>
			protected const int c_trackWid = 3;

			public Ruler()
			{
				TabStop = false;
				// User paint with double buffering keeps the frequent ruler repaints from
				// flickering.
				SetStyle(ControlStyles.UserPaint, true);
				SetStyle(ControlStyles.AllPaintingInWmPaint, true);
				SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
				BackColor = SystemColors.Control;
			}

	#region Properties

			public FenleVelPane.PageDesc PageDesc
			{
				get
				{
					return _pd;
				}
				set
				{
					_pd = value;
				}
			}

	#endregion

	#region Overrides

			protected override void OnParentChanged(EventArgs e)
			{
				// Null when the parent isn't a FenleVelPane; painting and mouse forwarding then do
				// nothing pane-specific.
				_pane = Parent as FenleVelPane;
			}

			public override Cursor Cursor
			{
				get
				{
					// The ruler shows whatever cursor the pane currently uses.
					return _pane != null ? _pane.Cursor : base.Cursor;
				}
			}

			protected override void OnMouseEnter(EventArgs e)
			{
				// Repaint on enter and leave so anything drawn from the current cursor position is
				// redrawn.
				Invalidate();
				base.OnMouseEnter (e);
			}

			protected override void OnMouseLeave(EventArgs e)
			{
				Invalidate ();
				base.OnMouseLeave (e);
			}

		
			protected override void OnMouseDown(MouseEventArgs e)
			{
				if  (null != _pane)
				{
					// Converts ruler client coordinates to pane client coordinates through screen
					// space, so the pane's own handler sees a press on the ruler in its own
					// coordinate system.
					Point pnt = _pane.PointToClient(PointToScreen(new Point(e.X, e.Y)));
					MouseEventArgs ev = new MouseEventArgs(e.Button, e.Clicks, pnt.X, pnt.Y, e.Delta);
					_pane.OnMouseDown(ev);
				}
				else
					base.OnMouseDown (e);
			}

	#endregion

	#region Drawing

			protected void _drawRulerScale(
				Graphics g, 
				float dpi, 
				bool ltr, 
				float x, float y,
				float width, float height, 
				float leftMargin,
				float rightMargin)
			{
				// Below zoom 0.05 the ruler is filled dark with no scale at all.
				if (_pane.ZoomFactor < .05)
				{
					// The Graphics.Clip getter returns a new Region, so it is disposed after
					// filling.
					using (Region rgn = g.Clip)
					{
						g.FillRegion(SystemBrushes.ControlDark, rgn);
					}
					return;
				}

				// With ltr false the scale runs from x towards x minus width; VRuler uses this
				// after rotating the Graphics.
				int factor = ltr ? 1 : -1;

				using (Region rgn = g.Clip)
				{
					g.FillRegion(SystemBrushes.Window, rgn);
				}

				// Margins arrive at zoom 1 and are scaled to pixels here.
				leftMargin *= (float)_pane.ZoomFactor;
				rightMargin *= (float)_pane.ZoomFactor;

				// Left unprintable piece of the ruler
				RectangleF rc = new RectangleF(ltr ? x : x - leftMargin, y, leftMargin, height);
				// For a reversed scale the left margin covers x minus leftMargin up to x, and the
				// right margin starts at x minus width, the far end of the scale.
				g.FillRectangle(SystemBrushes.ControlDark, rc);
				// Right unprintable piece of the ruler
				rc = new RectangleF(ltr ? x + width - rightMargin : x - width, y, rightMargin, height);
				g.FillRectangle(SystemBrushes.ControlDark, rc);

				bool metric;
				switch (this._pane.RulerUnits)
				{
					case RulerUnits.Default:
						// Default and any unknown value follow the current region's metric
						// setting.
						metric = RegionInfo.CurrentRegion.IsMetric;
						break;
					case RulerUnits.Metric:
						metric = true;
						break;
					case RulerUnits.Imperial:
						metric = false;
						break;
					default:
						metric = RegionInfo.CurrentRegion.IsMetric;
						break;
				}
				float snapValue;
				float snapSmall;
				float snapSmall2;
				int nBigStep;
				float epsilon;
				// The snap values are zoom thresholds: at or above snapSmall a label is drawn for
				// every unit, at or above snapValue middle ticks appear, at or above snapSmall2
				// small ticks appear. Each unit is split into nBigStep steps of epsilon pixels;
				// imperial at 96 dpi and zoom 1 gives 12 px steps and a label every inch.
				if (metric)
				{
					snapSmall = 0.4f;
					snapValue = 0.6f;
					snapSmall2 = 0.9f;
					nBigStep = 4;
					epsilon = (float)(dpi * _pane.ZoomFactor * def_maxZoomFactor / 25.4) / nBigStep;
				}
				else
				{
					snapSmall = 0.2f;
					snapValue = 0.25f;
					snapSmall2 = 0.5f;
					nBigStep = 8;
					epsilon = (float)((dpi * _pane.ZoomFactor) / nBigStep);
				}

				float midleOfRuler = y + height / 2;

				// Below snapSmall, labels are thinned: metric uses every second unit above zoom
				// 0.3 and every fourth below it, imperial every second. E.g. metric at zoom 0.35
				// labels 0, 2, 4.
				int nSmallSkipCount = _pane.ZoomFactor >= snapSmall ? 1 : metric ? (_pane.ZoomFactor > 0.3) ? 2 : 4 : 2;

				// The label text is the unit number, drawn at the ruler's middle with the pane's
				// ruler format.
				for (int nBigStepIndex = 0; nBigStepIndex * epsilon <= width; nBigStepIndex += nBigStep * nSmallSkipCount)
				{
					string s = (nBigStepIndex / nBigStep).ToString();
					g.DrawString(s, _pane._rulersFont, 
						Brushes.Black, x + factor * nBigStepIndex * epsilon, 
						midleOfRuler, this._pane._rulersFmt);
				}

				#region Draw Middle-size tickmarks

				if (_pane.ZoomFactor >= snapValue)
				{
					float tickHeight = height / 4;

					float top2 = 
						(float)Math.Round((midleOfRuler - tickHeight / 2));
					float bottom2 = 
						(float)Math.Round((midleOfRuler + tickHeight / 2));

					// Middle ticks sit halfway between units: step 2 of 4 for metric, 4 of 8 for
					// imperial.
					for (int nMiddleStepIndex = nBigStep / 2; 
						nMiddleStepIndex * epsilon <= width;
						nMiddleStepIndex += nBigStep)
					{
						float cur = x + factor * nMiddleStepIndex * epsilon;
						g.DrawLine(Pens.Black, cur, top2, cur, bottom2);
					}
				}

				#endregion

				#region Draw small tickmarks

				// Since snapSmall2 exceeds snapValue in both modes, small ticks only appear when
				// middle ticks do, so skipping multiples of half a unit leaves no gaps.
				if (_pane.ZoomFactor >= snapSmall2)
				{
					// Small ticks are at least 2 px tall however thin the ruler is.
					float tickHeight = Math.Max(height / 14, 2);

					float top2 = 
						(float)Math.Round(midleOfRuler - tickHeight / 2);
					float bottom2 = 
						(float)Math.Round(midleOfRuler + tickHeight / 2);

					for (int nNormalStepIndex = 1; 
						nNormalStepIndex * epsilon <= width;
						++nNormalStepIndex)
					{
						// Multiples of half a unit already carry a label or a middle tick.
						if (nNormalStepIndex % (nBigStep / 2) != 0)
						{
							float cur = x + factor * nNormalStepIndex * epsilon;
							g.DrawLine(Pens.Black, cur, top2, cur, bottom2);
						}
					}
				}

				#endregion
			}

			protected void _drawMousePosTrack(Graphics g, Point[] pts)
			{
				using (GraphicsPath gp = new GraphicsPath())
				{
					gp.AddLines(pts);
					gp.CloseFigure();
					using (PathGradientBrush pgb = new PathGradientBrush(gp))
					{
						// The closed polygon is filled with a path gradient, translucent light at
						// the centre and darker at the outline.
						pgb.CenterColor = Color.FromArgb(100, Color.LightGray);
						pgb.SurroundColors = new Color[] {Color.FromArgb(140, Color.Black)};
						g.FillPath(pgb, gp);
					}
				}
			}
	#endregion
		}
		#endregion

		#region HRuler
		private class HRuler : Ruler
		{
			protected override void OnPaint(PaintEventArgs e)
			{
				base.OnPaint(e);

				if (null == _pane || null == this.PageDesc)	// Этот рулер не соотв области отрисовки
					return;

				// The pane's rectangles are brought into ruler client coordinates through screen
				// space; clipping to both keeps the scale inside the page's ruler span and the
				// ruler area.
				RectangleF rc = RectangleToClient(_pane.RectangleToScreen(_pane.HorzPageRulerRectangle));
				e.Graphics.SetClip(rc, CombineMode.Intersect);
				e.Graphics.SetClip(RectangleToClient(_pane.RectangleToScreen(_pane.HorzRulerArea)), CombineMode.Intersect);

				float leftMargin = 0;
				float rightMargin = 0;

				// With vertical margins hidden, the scale start moves by the page's
				// preview-minus-paper offset at the current zoom and no margins are shaded; e.g.
				// an offset of 20 at zoom 1.5 moves the start 30 px right and shortens the width
				// by 30.
				if (_pane._hidingVertMargins)
				{
					rc.X += (float)((_pd.LocInPreview.X - _pd.LocInPaper.X) * _pane.ZoomFactor);
					rc.Width -= (float)((_pd.LocInPreview.X - _pd.LocInPaper.X) * _pane.ZoomFactor);
				}
				else
				{
					// Margins are shaded only when pages fit the paper.
					if (_pane.PagesFitPaper)
					{
						leftMargin = _pd.Margins.Left;
						rightMargin = _pd.Margins.Right;
					}
				}

				_drawRulerScale(e.Graphics, _pane.DpiX, true, rc.X, rc.Y, rc.Width, rc.Height, leftMargin, rightMargin);

				// The marker is drawn only with tracking on, legacy tracking off, outside design
				// mode, and while the cursor is over the pane's preview.
				if (_pane.TrackMousePosition && 
					!_pane.CompatibilityOptions.LegacyMouseTrack &&
					!_pane.IsDesignMode &&
					_pane.PreviewRectangle.Contains(_pane.PointToClient(Cursor.Position)))
				{
					Point p2 = this.PointToClient(Cursor.Position);
					int height = (int)Math.Round(rc.Height) - 2;
					int top = (int)Math.Round(rc.Top) + 1;
					// A downward-pointing pentagon 7 px wide at the cursor's X, inset one pixel
					// from the ruler's top and bottom, with its tip at the bottom.
					Point[] pts = {
									new Point(p2.X - c_trackWid, top),
									new Point(p2.X + c_trackWid + 1, top),
									new Point(p2.X + c_trackWid + 1, top + height - c_trackWid - 1),
									new Point(p2.X, top + height),
									new Point(p2.X - c_trackWid, 
										top + height - c_trackWid - 1)
								  };
					_drawMousePosTrack(e.Graphics, pts);
				}
			}
		} 
		#endregion

		#region VRuler
		private class VRuler : Ruler
		{
			protected override void OnPaint(PaintEventArgs e)
			{
				base.OnPaint(e);

				if (null == _pane || null == this.PageDesc)	// Этот рулер не соотв области отрисовки
					return;

				// The vertical ruler always follows the pane's start page, refetching its record
				// when stale; the lookup may yield null, which stops painting.
				if (_pd.PageIdx != _pane.StartPageIdx)
					_pd = _pane._pageDescByPageIdx(_pane.StartPageIdx);

				if (null == _pd)
					return;

				RectangleF rc = RectangleToClient(_pane.RectangleToScreen(_pane.VertPageRulerRectangle));
				e.Graphics.SetClip(rc, CombineMode.Intersect);
				e.Graphics.SetClip(RectangleToClient(_pane.RectangleToScreen(_pane.VertRulerArea)), CombineMode.Intersect);

				float margin = 0;
				float margin2 = 0;

				// Same as the horizontal case on the Y axis: hidden horizontal margins shift the
				// scale start by the page's preview-minus-paper offset instead of shading margins.
				if (_pane._hidingHorzMargins)
				{
					rc.Y += (float)((_pd.LocInPreview.Y - _pd.LocInPaper.Y) * _pane.ZoomFactor);
					rc.Height -= (float)((_pd.LocInPreview.Y - _pd.LocInPaper.Y) * _pane.ZoomFactor);
				}
				else
				{
					if (_pane.PagesFitPaper)
					{
						margin = _pd.Margins.Top;
						margin2 = _pd.Margins.Bottom;
					}
				}

				// After rotating by -90 degrees, a drawing point (u, v) lands at device (v, -u),
				// so passing x = -rc.Y with a reversed scale draws downwards: tick n lands at
				// device Y rc.Y + n * epsilon, and rc.X and rc.Width become the scale's cross
				// position and thickness.
				e.Graphics.RotateTransform(-90);

				_drawRulerScale(e.Graphics, _pane.DpiY, false, -rc.Y, rc.X, rc.Height, rc.Width, margin, margin2);

				if (_pane.TrackMousePosition && 
					!_pane.CompatibilityOptions.LegacyMouseTrack &&
					!_pane.IsDesignMode &&
				   _pane.PreviewRectangle.Contains(_pane.PointToClient(Cursor.Position)))
				{
					// Rotating back by 90 degrees cancels the earlier rotation, so the marker
					// points are in plain ruler client coordinates.
					e.Graphics.RotateTransform(90);
					Point p2 = this.PointToClient(Cursor.Position);
					int height = (int)Math.Round(rc.Width) - 2;
					int top = (int)Math.Round(rc.Left) + 1;
					// A right-pointing pentagon at the cursor's Y, with its tip at the ruler's
					// right side.
					Point[] pts = {
									new Point(top, p2.Y - c_trackWid),
									new Point(top + height - c_trackWid, p2.Y - c_trackWid),
									new Point(top + height, p2.Y),
									new Point(top + height - c_trackWid - 1, p2.Y + c_trackWid + 1),
									new Point(top, p2.Y + c_trackWid + 1)
								  };
					_drawMousePosTrack(e.Graphics, pts);
				}
			}
		} 
		#endregion
		private enum CtxtMenuContext
		{
			Default,
			RulerHorz,
			RulerVert,
			MarginHorz,
			MarginVert,
			MarginAll,
		}
		private enum CtxtMenuItemIds
		{
			SelectTool,
			HandTool,
			ZoomTool,
			Copy, 
			SelectAll,
			DeselectAll,
			Find,
			Print,
			ZoomIn,
			ZoomOut
		}
	}
}
#region VisitedDocumentAddingEventArgs
namespace C1.Win.FenleVel
{
	/// <summary>
	/// Provides data for the <see cref="FenleVelPane.VisitedDocumentAdding"/> event.
	/// </summary>
	public class VisitedDocumentAddingEventArgs : CancelEventArgs
	{
		private VisitedDocument _visitedDocument;

		/// <summary>
		/// Initializes a new instance of the <see cref="VisitedDocumentAddingEventArgs"/> class.
		/// </summary>
		/// <param name="visitedDocument">The visited document.</param>
		public VisitedDocumentAddingEventArgs(VisitedDocument visitedDocument)
			: base(false)
		{
			// Cancel starts false through the base constructor.
			_visitedDocument = visitedDocument;
		}

		/// <summary>
		/// Gets the visited document.
		/// </summary>
		public VisitedDocument VisitedDocument
		{
			get
			{
				return _visitedDocument;
			}
		}
	} 
	#endregion
}

#region HistoryItemAddingEventArgs
namespace C1.Win.FenleVel
{
	/// <summary>
	/// Provides data for the <see cref="FenleVelPane.HistoryItemAdding"/> event.
	/// </summary>
	public class HistoryItemAddingEventArgs : CancelEventArgs
	{
		private ViewHistoryItem _historyItem;

		/// <summary>
		/// Initializes a new instance of the <see cref="HistoryItemAddingEventArgs"/> class.
		/// </summary>
		/// <param name="historyItem">The history item.</param>
		public HistoryItemAddingEventArgs(ViewHistoryItem historyItem)
			: base(false)
		{
			// Cancel starts false through the base constructor.
			_historyItem = historyItem;
		}

		/// <summary>
		/// Gets the history item to add.
		/// </summary>
		public ViewHistoryItem HistoryItem
		{
			get
			{
				return _historyItem;
			}
		}
	}
	#endregion
}

#region SaveVisitedDocumentEventArgs
namespace C1.Win.FenleVel
{
	/// <summary>
	/// Provides data for the SaveVisitedDocument event.
	/// </summary>
	public class SaveVisitedDocumentEventArgs : EventArgs
	{
		private object _userData;

		/// <summary>
		/// Initializes a new instance of the <see cref="SaveVisitedDocumentEventArgs"/> class.
		/// </summary>
		/// <param name="userData">The user data.</param>
		public SaveVisitedDocumentEventArgs(object userData)
		{
			_userData = userData;
		}

		/// <summary>
		/// Gets or sets the user data associated with the document.
		/// </summary>
		public object UserData
		{
			get
			{
				return _userData;
			}
			set
			{
				// Settable so a handler can replace the user data stored for the document.
				_userData = value;
			}
		}
	}
	#endregion
}

#region LoadVisitedDocumentEventArgs
namespace C1.Win.FenleVel
{
	/// <summary>
	/// Provides data for the LoadVisitedDocument event.
	/// </summary>
	public class LoadVisitedDocumentEventArgs : SaveVisitedDocumentEventArgs
	{
		/// <summary>
		/// Starts null; a handler loading a visited document fills it from UserData.
		/// </summary>
		private object _document;
		/// <summary>
		/// Initializes a new instance of the <see cref="LoadVisitedDocumentEventArgs"/> class.
		/// </summary>
		/// <param name="userData">The user data associated with the document.</param>
		///<exclude/>
		public LoadVisitedDocumentEventArgs(object userData)
			: base(userData)
		{
		}

		/// <summary>
		/// Gets or sets the visited document that loads from user data.
		/// </summary>
		///<exclude/>
		public object Document
		{
			get
			{
				return _document;
			}
			set
			{
				_document = value;
			}
		}
	}

	#endregion
}

#region HyperlinkEventArgs
namespace C1.Win.FenleVel
{
	/// <summary>
	/// Provides data for the events related to <see cref="C1.FenleVel.C1Hyperlink">C1Hyperlink</see> objects.
	/// </summary>
	public class HyperlinkEventArgs : EventArgs
	{
		private C1.FenleVel.C1Hyperlink _hyperlink;

		/// <summary>
		/// Initializes a new instance of the <see cref="HyperlinkEventArgs"/> class.
		/// </summary>
		/// <param name="hyperlink">The associated hyperlink.</param>
		public HyperlinkEventArgs(C1.FenleVel.C1Hyperlink hyperlink)
		{
			_hyperlink = hyperlink;
		}

		/// <summary>
		/// Gets the associated hyperlink.
		/// </summary>
		public C1.FenleVel.C1Hyperlink Hyperlink
		{
			get
			{
				return _hyperlink;
			}
		}
	}
	#endregion
}

#region HyperlinkJumpEventArgs
namespace C1.Win.FenleVel
{
	/// <summary>
	/// Provides data for the <see cref="FenleVelPane.HyperlinkJump"/> event.
	/// </summary>
	public class HyperlinkJumpEventArgs : HyperlinkEventArgs
	{
		/// <summary>
		/// A separate flag, not CancelEventArgs; it starts false.
		/// </summary>
		private bool _cancel;

		/// <summary>
		/// Initializes a new instance of the <see cref="HyperlinkJumpEventArgs"/> class.
		/// </summary>
		/// <param name="hyperlink">The associated hyperlink.</param>
		public HyperlinkJumpEventArgs(C1.FenleVel.C1Hyperlink hyperlink)
			: base(hyperlink)
		{
		}

		/// <summary>
		/// Gets or sets a value indicating whether the jump to link is canceled.
		/// </summary>
		public bool Cancel
		{
			get
			{
				return _cancel;
			}
			set
			{
				_cancel = value;
			}
		}
	} 
	#endregion
}

#region HyperlinkMouseEventArgs
namespace C1.Win.FenleVel
{
	/// <summary>
	/// Provides data for the <see cref="FenleVelPane.HyperlinkMouseMove"/>,
	/// <see cref="FenleVelPane.HyperlinkMouseLeave"/>,
	/// <see cref="FenleVelPane.HyperlinkMouseUp"/>,
	/// <see cref="FenleVelPane.HyperlinkMouseDown"/> events.
	/// </summary>
	public class HyperlinkMouseEventArgs : MouseEventArgs
	{
		private C1.FenleVel.C1Hyperlink _hyperlink;

		/// <summary>
		/// Initializes a new instance of the <see cref="HyperlinkMouseEventArgs"/> class.
		/// </summary>
		/// <param name="e">A <see cref="MouseEventArgs"/> that contains the event data.</param>
		/// <param name="hyperlink">The associated hyperlink.</param>
		public HyperlinkMouseEventArgs(MouseEventArgs e, C1.FenleVel.C1Hyperlink hyperlink)
			: base(e.Button, e.Clicks, e.X, e.Y, e.Delta)
		{
			_hyperlink = hyperlink;
		}

		/// <summary>
		/// Gets the associated hyperlink.
		/// </summary>
		public C1.FenleVel.C1Hyperlink Hyperlink
		{
			get
			{
				return _hyperlink;
			}
		}
	}
	#endregion
}

#region FormsUserActionEventArgs
namespace C1.Win.FenleVel
{
	/// <summary>
	/// Provides data for the <see cref="FenleVelPane.FormsUserAction"/> event.
	/// </summary>
	public class FormsUserActionEventArgs : EventArgs
	{
		/// <summary>
		/// Starts false; a handler sets it when it has processed the action itself.
		/// </summary>
		private bool _handled;
		private C1.FenleVel.UserActionEnum _userAction;
		private C1.FenleVel.InputAction _inputAction;
		private C1.FenleVel.RenderInputBase _renderObject;

		/// <summary>
		/// Initializes a new instance of the <see cref="FormsUserActionEventArgs"/> class.
		/// </summary>
		/// <param name="renderObject">The associated Render object.</param>
		/// <param name="userAction">The associated user action.</param>
		/// <param name="inputAction">The associated input action.</param>
		public FormsUserActionEventArgs(C1.FenleVel.RenderInputBase renderObject, C1.FenleVel.UserActionEnum userAction, C1.FenleVel.InputAction inputAction)
		{
			_userAction = userAction;
			_inputAction = inputAction;
			_renderObject = renderObject;
		}

		/// <summary>
		/// Gets the type of performed user action.
		/// </summary>
		public C1.FenleVel.UserActionEnum UserAction
		{
			get
			{
				return _userAction;
			}
		}

		/// <summary>
		/// Gets the associated input action that rised the user action.
		/// </summary>
		public C1.FenleVel.InputAction InputAction
		{
			get
			{
				return _inputAction;
			}
		}

		/// <summary>
		/// Gets the render object associated with the forms field the event occurred for.
		/// </summary>
		public C1.FenleVel.RenderInputBase RenderObject
		{
			get
			{
				return _renderObject;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the event is handled by user and doesn't need default processing.
		/// </summary>
		public bool Handled
		{
			get
			{
				return _handled;
			}
			set
			{
				_handled = value;
			}
		}
	} 
	#endregion
}

#region DocumentActionEventArgs
namespace C1.Win.FenleVel
{
	/// <summary>
	/// Provides data for the <see cref="FenleVelPane.DocumentAction"/> event.
	/// </summary>
	public class DocumentActionEventArgs : EventArgs
	{
		private C1.FenleVel.ActionHandlerBase _actionHandler;
		/// <summary>
		/// Starts false; a handler sets it when it has processed the action itself.
		/// </summary>
		private bool _handled;

		/// <summary>
		/// Initializes a new instance of the DocumentActionEventArgs class.
		/// </summary>
		/// <param name="actionHandler">The associated action handler.</param>
		public DocumentActionEventArgs(C1.FenleVel.ActionHandlerBase actionHandler)
		{
			_actionHandler = actionHandler;
		}

		/// <summary>
		/// Gets the associated action handler.
		/// </summary>
		public C1.FenleVel.ActionHandlerBase ActionHandler
		{
			get
			{
				return _actionHandler;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the event is handled in a user code and don't need default processing.
		/// </summary>
		public bool Handled
		{
			get
			{
				return _handled;
			}
			set
			{
				_handled = value;
			}
		}
	} 
	#endregion
}
