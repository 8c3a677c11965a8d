using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Xml.Serialization;
using C1.Win.TrueDBGrid.Styles;
using C1.Win.TrueDBGrid.Styles.Borders;
using C1.Win.TrueDBGrid.Design;
using C1.Win.TrueDBGrid.Localization;
using C1.Win.TrueDBGrid.Util;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

namespace C1.Win.TrueDBGrid
{
	/// <summary>
	/// Defines draw-time behavior and appearance for the cells and other 
	/// elements that make up the tdbGrid control.
	/// </summary>
	[TypeConverter(typeof(GenericTypeConverter))]
	[Editor("C1.Win.C1TrueDBGrid.Design.StyleUITypeEditor", typeof(UITypeEditor))]
	public class Style : IDisposable 
	{
		/// <summary>
		/// The grid frame that this style belongs to. A null reference
		/// denotes a control level style that does not belong to any 
		/// particular grid. A valid reference denotes a "view" style.
		/// </summary>
		internal C1.Win.TrueDBGrid.BaseGrid.Frame m_owner = null;
        internal bool _isBuiltIn = false;

        /// <summary>
		/// Specialized style used for format, this allows styles to inherit
		/// from other styles.
		/// </summary>
		internal C1.Win.TrueDBGrid.Styles.BaseStyle	m_style  = null;

		/// <summary>
		/// C1GridBorders object for this style.
		/// </summary>
		private GridBorders						m_borders = null;

		/// <summary>
		/// Index of the background image in the images collection.
		/// </summary>
		private int								m_backImg;

		/// <summary>
		/// Index of the foreground image in the images collection.
		/// </summary>
		private int								m_foreImg;

		/// <summary>
		/// Fire change event.
		/// </summary>
		private bool							m_fire = true;

		/// <summary>
		/// Name of the parent style, used when attaching.
		/// </summary>
		private string							m_parent = string.Empty;

		/// <summary>
		/// Name of this style, used when attaching.
		/// </summary>
		internal string							m_name = string.Empty;

		/// <summary>
        /// By default created Style object, should not effect on serialization
		/// </summary>
		internal bool IsDefault { get; set; } = true;

		/// <summary>
		/// Create a default style.
		/// </summary>
		public Style()
		{
			// A default style owns a fresh base style and borders built on it; no owner is set and
			// no border handler is hooked.
			m_style = new C1.Win.TrueDBGrid.Styles.BaseStyle();
			m_borders = new GridBorders(m_style);
		}
		
		/// <summary>
		/// Construct a new view style.
		/// </summary>
		internal Style(C1.Win.TrueDBGrid.BaseGrid.Frame owner)
		{
			// Only the owner is set; m_style and m_borders stay null until Clone or Attach fills
			// them.
			m_owner = owner;
		}

		internal Style(C1.Win.TrueDBGrid.BaseGrid.View v)
		{
		}

		/// <summary>
		/// Create a new style that inherits from a parent style.
		/// </summary>
		/// <param name="s">The parent style.</param>
		/// <param name="owner">Across w/ this grid.</param>
		internal Style(C1.Win.TrueDBGrid.Styles.BaseStyle s, C1.Win.TrueDBGrid.BaseGrid.Frame owner)
		{
			// The given base style is used as is, so this wrapper and any other wrapper on s see
			// each other's changes.
			m_owner = owner;
			m_style = s;
			m_borders = new GridBorders(s);
			// Border changes are forwarded to OnChanged so listeners of StyleChanged hear about
			// them.
			m_borders.BorderChanged += new GridBorderEventHandler(OnBorderChanged);
		}

		/// <summary>
		/// The copy is a new base style in the same context and with the same parent as g, so it
		/// inherits the same chain.
		/// </summary>
		internal Style(Style g)
		{
			m_owner = g.m_owner;
			C1.Win.TrueDBGrid.Styles.BaseStyle p = g.m_style;
			C1.Win.TrueDBGrid.Styles.StyleContext c = p.GetContext();
			m_style = c.AddStyle(null, p, p.GetParent());
			// The border is copied explicitly when g sets one, so the copy draws the same border
			// before any further edits.
			if(p.HasAttribute(AttributeFlags.Border))
				m_style.SetAttribute(AttributeFlags.Border, p.GetAttribute(AttributeFlags.Border));
			m_borders = new GridBorders(m_style);
			// The border handler is hooked so border edits on the copy raise StyleChanged with the
			// Border flag.
			m_borders.BorderChanged +=new GridBorderEventHandler(OnBorderChanged);
		}

		/// <summary>
		/// Sets the name of the parent style.
		/// </summary>
		internal void SetParentName(string name)
		{
			m_parent = name;
		}

		/// <summary>
		/// Construct a clone of this style.
		/// </summary>
		/// <returns></returns>
		internal Style Clone()
		{
			// The clone shares the owner but gets its own base style and borders, and it starts
			// with change events off so that edits to the copy raise no StyleChanged.
			Style s = new Style(m_owner);
			s.m_style = m_style.Clone();
			s.m_borders = m_borders.Clone(s.m_style);
			// m_fire stays false for the life of the clone, so OnChanged on it only clears
			// IsDefault and never notifies listeners.
			s.m_fire = false;
			return s;
		}

		/// <summary>
		/// Create a new style that inherits from a parent style.
		/// </summary>
		/// <param name="s">The name for this style.</param>
		/// <param name="parent">The parent specialized style.</param>
		/// <returns>The new style.</returns>
		internal static Style AddStyle(string s, Style parent)
		{
			C1.Win.TrueDBGrid.Styles.BaseStyle p = parent.m_style;
			// The new base style is registered in the parent's context under name s with the
			// parent as its parent, and the wrapper keeps the parent's owner.
			return new Style(p.GetContext().AddStyle(s, p), parent.m_owner);
		}

		/// <summary>
		/// Create a new sibling of the given style.
		/// </summary>
		/// <param name="s">Style.</param>
		/// <param name="style">Style.</param>
		/// <returns>The new style.</returns>
		static internal Style AddSibling(string s, Style style)
		{
			// A sibling is added under the same parent base style, so it inherits what the given
			// style inherits but none of its own attributes.
			return new Style(style.Parent.GetContext().AddStyle(s, style.Parent), style.m_owner);
		}

		#region IDisposable
		/// <summary>
		/// Called by Dispose.
		/// </summary>
		/// <param name="disposing">Whether the call came from another managed object.</param>
		public virtual void Dispose(bool disposing)
		{
			// Repeated calls do nothing after the first.
			if(!this.disposed) 
			{
				if(disposing)
				{
					// Removing the base style from its context and unhooking the border handler
					// happen only on the managed path.
					m_style.GetContext().RemoveStyle(m_style);
					m_borders.BorderChanged -= new GridBorderEventHandler(OnBorderChanged);
				}
				this.disposed = true;
			}
		}
		/// <summary>
		/// Called by user code to destroy all resources related to this Style object.
		/// </summary>
		public void Dispose() 
		{
			this.Dispose(true);
		}
		#endregion

		/// <summary>
		/// Whether this style has been disposed.
		/// </summary>
		private bool disposed = false;

		/// <summary>
		/// To String method
		/// </summary>
		public override string ToString()
		{
			return "";
		}

		/// <summary>
		/// Accessor Method.
		/// </summary>
		internal C1.Win.TrueDBGrid.Styles.BaseStyle getBaseStyle()
		{
			return m_style;
		}

		/// <summary>
		/// See if we have a certain attribute defined.
		/// </summary>
		internal bool hasAttribute(C1.Win.TrueDBGrid.Styles.AttributeFlags a)
		{
			return m_style.HasAttribute(a);
		}

		/// <summary>
		/// Copy all style attributes from one style to this one.
		/// </summary>
		internal void setAttributes(Style other)
		{
			// Only attributes set directly on other are copied; inherited values are not.
			_consumeAttrs(other, other.getBaseStyle().GetMask());
		}

		/// <summary>
		/// Get a mask tha will cover all the possible attributes set on this
		/// style and its parent styles.
		/// </summary>
		private C1.Win.TrueDBGrid.Styles.AttributeFlags _getMask()
		{
			// Only styles that have a parent add their mask, so the root of the chain is never
			// counted. A chain own -> named -> root gives own|named.
			C1.Win.TrueDBGrid.Styles.AttributeFlags mask  = 0;
			C1.Win.TrueDBGrid.Styles.BaseStyle p = m_style, n = null;
			// n is read before the step so the loop can both test for a parent and advance with
			// one lookup.
			for(; p != null; p = n)
			{
				n = p.GetParent();
				if(n != null)
					mask |= p.GetMask();
			}
			return mask;
		}

		/// <summary>
		/// Copy all style attributes from one style to this one.
		/// </summary>
		internal void _consumeAttrs(Style other, C1.Win.TrueDBGrid.Styles.AttributeFlags mask)
		{
			// Each attribute named in mask is copied as the value other resolves for it;
			// attributes outside mask are left untouched on this style.
			C1.Win.TrueDBGrid.Styles.BaseStyle p = other.m_style;

			if((mask&C1.Win.TrueDBGrid.Styles.AttributeFlags.BackColor) != 0)
				m_style.SetAttribute(C1.Win.TrueDBGrid.Styles.AttributeFlags.BackColor, p.GetAttribute(C1.Win.TrueDBGrid.Styles.AttributeFlags.BackColor));
			if((mask&C1.Win.TrueDBGrid.Styles.AttributeFlags.ForeColor) != 0)
				m_style.SetAttribute(C1.Win.TrueDBGrid.Styles.AttributeFlags.ForeColor, p.GetAttribute(C1.Win.TrueDBGrid.Styles.AttributeFlags.ForeColor));
			if((mask&C1.Win.TrueDBGrid.Styles.AttributeFlags.Opaque) != 0)
				m_style.SetAttribute(C1.Win.TrueDBGrid.Styles.AttributeFlags.Opaque, p.GetAttribute(C1.Win.TrueDBGrid.Styles.AttributeFlags.Opaque));
			if((mask&C1.Win.TrueDBGrid.Styles.AttributeFlags.Font) != 0)
				m_style.SetAttribute(C1.Win.TrueDBGrid.Styles.AttributeFlags.Font, p.GetAttribute(C1.Win.TrueDBGrid.Styles.AttributeFlags.Font));
			if((mask&C1.Win.TrueDBGrid.Styles.AttributeFlags.Trimming) != 0)
				m_style.SetAttribute(C1.Win.TrueDBGrid.Styles.AttributeFlags.Trimming, p.GetAttribute(C1.Win.TrueDBGrid.Styles.AttributeFlags.Trimming));
			if((mask&C1.Win.TrueDBGrid.Styles.AttributeFlags.WrapText) != 0)
				m_style.SetAttribute(C1.Win.TrueDBGrid.Styles.AttributeFlags.WrapText, p.GetAttribute(C1.Win.TrueDBGrid.Styles.AttributeFlags.WrapText));
			if((mask&C1.Win.TrueDBGrid.Styles.AttributeFlags.Margins) != 0)
				m_style.SetAttribute(C1.Win.TrueDBGrid.Styles.AttributeFlags.Margins, p.GetAttribute(C1.Win.TrueDBGrid.Styles.AttributeFlags.Margins));
			// Padding has its own accessor and is copied through SetPadding rather than
			// SetAttribute.
			if((mask & AttributeFlags.Padding) != 0)
				m_style.SetPadding(p.GetPadding());
			if((mask&C1.Win.TrueDBGrid.Styles.AttributeFlags.Border) != 0)
				m_style.SetAttribute(C1.Win.TrueDBGrid.Styles.AttributeFlags.Border, p.GetAttribute(C1.Win.TrueDBGrid.Styles.AttributeFlags.Border));
			if((mask&C1.Win.TrueDBGrid.Styles.AttributeFlags.AlignHorz) != 0)
				m_style.SetAttribute(C1.Win.TrueDBGrid.Styles.AttributeFlags.AlignHorz, p.GetAttribute(C1.Win.TrueDBGrid.Styles.AttributeFlags.AlignHorz));
			if((mask&C1.Win.TrueDBGrid.Styles.AttributeFlags.AlignVert) != 0)
				m_style.SetAttribute(C1.Win.TrueDBGrid.Styles.AttributeFlags.AlignVert, p.GetAttribute(C1.Win.TrueDBGrid.Styles.AttributeFlags.AlignVert));
			if((mask&C1.Win.TrueDBGrid.Styles.AttributeFlags.AlignImage) != 0)
				m_style.SetAttribute(C1.Win.TrueDBGrid.Styles.AttributeFlags.AlignImage, p.GetAttribute(C1.Win.TrueDBGrid.Styles.AttributeFlags.AlignImage));
			if((mask&C1.Win.TrueDBGrid.Styles.AttributeFlags.Spacing) != 0)
				m_style.SetAttribute(C1.Win.TrueDBGrid.Styles.AttributeFlags.Spacing, p.GetAttribute(C1.Win.TrueDBGrid.Styles.AttributeFlags.Spacing));
			if((mask&C1.Win.TrueDBGrid.Styles.AttributeFlags.BackgroundImage) != 0)
				m_style.SetAttribute(C1.Win.TrueDBGrid.Styles.AttributeFlags.BackgroundImage, p.GetAttribute(C1.Win.TrueDBGrid.Styles.AttributeFlags.BackgroundImage));
			if((mask&C1.Win.TrueDBGrid.Styles.AttributeFlags.ForegroundImage) != 0)
				m_style.SetAttribute(C1.Win.TrueDBGrid.Styles.AttributeFlags.ForegroundImage, p.GetAttribute(C1.Win.TrueDBGrid.Styles.AttributeFlags.ForegroundImage));
			if((mask&C1.Win.TrueDBGrid.Styles.AttributeFlags.ForegroundImagePos) != 0)
				m_style.SetAttribute(C1.Win.TrueDBGrid.Styles.AttributeFlags.ForegroundImagePos, p.GetAttribute(C1.Win.TrueDBGrid.Styles.AttributeFlags.ForegroundImagePos));
			if((mask&C1.Win.TrueDBGrid.Styles.AttributeFlags.Locked) != 0)
				m_style.SetAttribute(C1.Win.TrueDBGrid.Styles.AttributeFlags.Locked, p.GetAttribute(C1.Win.TrueDBGrid.Styles.AttributeFlags.Locked));
			if((mask&C1.Win.TrueDBGrid.Styles.AttributeFlags.CellCondition) != 0)
				m_style.SetAttribute(C1.Win.TrueDBGrid.Styles.AttributeFlags.CellCondition, p.GetAttribute(C1.Win.TrueDBGrid.Styles.AttributeFlags.CellCondition));
			if((mask&C1.Win.TrueDBGrid.Styles.AttributeFlags.Alpha) != 0)
				m_style.SetAttribute(C1.Win.TrueDBGrid.Styles.AttributeFlags.Alpha, p.GetAttribute(C1.Win.TrueDBGrid.Styles.AttributeFlags.Alpha));
			if((mask&C1.Win.TrueDBGrid.Styles.AttributeFlags.GammaCorrection) != 0)
				m_style.SetAttribute(C1.Win.TrueDBGrid.Styles.AttributeFlags.GammaCorrection, p.GetAttribute(C1.Win.TrueDBGrid.Styles.AttributeFlags.GammaCorrection));
			if((mask&C1.Win.TrueDBGrid.Styles.AttributeFlags.GradientMode) != 0)
				m_style.SetAttribute(C1.Win.TrueDBGrid.Styles.AttributeFlags.GradientMode, p.GetAttribute(C1.Win.TrueDBGrid.Styles.AttributeFlags.GradientMode));
			if((mask&C1.Win.TrueDBGrid.Styles.AttributeFlags.BackColor2) != 0)
				m_style.SetAttribute(C1.Win.TrueDBGrid.Styles.AttributeFlags.BackColor2, p.GetAttribute(C1.Win.TrueDBGrid.Styles.AttributeFlags.BackColor2));
			if((mask&C1.Win.TrueDBGrid.Styles.AttributeFlags.MarqueeBorderColor) != 0)
				m_style.SetAttribute(C1.Win.TrueDBGrid.Styles.AttributeFlags.MarqueeBorderColor, p.GetAttribute(C1.Win.TrueDBGrid.Styles.AttributeFlags.MarqueeBorderColor));
		}

		/// <summary>
		/// Merge two specialized styles by matching attributes.
		/// </summary>
		/// <param name="other">The other style to merge.</param>
		/// <param name="current">Whether the given style is current specialized one.</param>
		internal void _mergeWithNameStyle(Style other, bool current)
		{
			// The mask starts with the attributes set directly on the other style.
			C1.Win.TrueDBGrid.Styles.AttributeFlags mask = other.m_style.GetMask();
			C1.Win.TrueDBGrid.Styles.BaseStyle p = other.m_style;

			// When the style is not the current one, every non-root level of its parent chain adds
			// its own mask plus the full chain mask of the named style of the same name.
			if(!current)
			{
				for( ; p != null; p = p.GetParent())
				{
					C1.Win.TrueDBGrid.Styles.BaseStyle parent = p.GetParent();
					if(parent != null)
					{
						mask |= p.GetMask();

						// A level whose name is not in the owner's named styles adds nothing
						// beyond its own mask.
						Style sp = m_owner.m_namedStyles[p.GetName()];
						if(sp != null)
							mask |= sp._getMask();
					}
				}
			}
			else
			{
				// For the current style only the named style of the same name is widened into the
				// mask; the parent chain of other is not walked.
				if(p.GetName() != null && (Style)m_owner.m_namedStyles[p.GetName()]!= null )
					mask |= ((Style)m_owner.m_namedStyles[p.GetName()])._getMask();
			}
			// Values are read from the other style's base style for every bit in the mask.
			_consumeAttrs(other, mask);
		}

		/// <summary>
		/// Merge two specialized styles that have a common parent style.
		/// </summary>
		/// <param name="other">The other style.</param>
		/// <param name="withparents">Merge with parents</param>
		internal void _mergeSpecialized(Style other, bool withparents)
		{
			// Same as _getMask but over other, and other's own mask is always included even when
			// it has no parent.
			C1.Win.TrueDBGrid.Styles.AttributeFlags mask = other.m_style.GetMask();

			for(C1.Win.TrueDBGrid.Styles.BaseStyle p = other.m_style; p != null; p = p.GetParent())
			{
				C1.Win.TrueDBGrid.Styles.BaseStyle parent = p.GetParent();
				if(parent != null)
					mask |= p.GetMask();
			}

			// With parents, attributes this style already sets are removed from the mask, so its
			// own values survive the merge and only missing ones are filled in.
			if(withparents)
				mask &= ~m_style.GetMask();

			_consumeAttrs(other, mask);
		}

		/// <summary>
		/// Inner rectangle
		/// </summary>
		internal Rectangle innerRect(Rectangle r)
		{
			return m_style.GetContentRectangle(r);
		}

		/// <summary>
		/// Inner Rectangle
		/// </summary>
		internal Rectangle innerRectNOBDR(Rectangle r)
		{
			return m_style.GetContentRectangle(r, false);
		}

		/// <summary>
		/// ContentAlignment
		/// </summary>
		internal ContentAlignment contentAlignment
		{
			get 
			{
				// TopLeft stays the result when the vertical alignment matches none of Top, Center
				// or Bottom.
				ContentAlignment align = ContentAlignment.TopLeft;
					
				switch (this.HorizontalAlignment) 
				{
					// General, Near and any other horizontal value map to the left column.
					case AlignHorzEnum.General :
					case AlignHorzEnum.Near :
					default :
						switch (this.VerticalAlignment) 
						{
							case AlignVertEnum.Top :
								align = ContentAlignment.TopLeft;
								break;
							case AlignVertEnum.Center :
								align = ContentAlignment.MiddleLeft;
								break;
							case AlignVertEnum.Bottom :
								align = ContentAlignment.BottomLeft;
								break;
						}
						break;
					case AlignHorzEnum.Center :
						switch (this.VerticalAlignment) 
						{
							case AlignVertEnum.Top :
								align = ContentAlignment.TopCenter;
								break;
							case AlignVertEnum.Center :
								align = ContentAlignment.MiddleCenter;
								break;
							case AlignVertEnum.Bottom :
								align = ContentAlignment.BottomCenter;
								break;
						}
						break;
					case AlignHorzEnum.Far :
						switch (this.VerticalAlignment) 
						{
							case AlignVertEnum.Top :
								align = ContentAlignment.TopRight;
								break;
							case AlignVertEnum.Center :
								align = ContentAlignment.MiddleRight;
								break;
							case AlignVertEnum.Bottom :
								align = ContentAlignment.BottomRight;
								break;
						}
						break;
				}
				return align;
			}
		}

		/// <summary>
		/// Called when the state of this style is changed.
		/// </summary>
		internal event GridStyleEventHandler StyleChanged;
		internal delegate void GridStyleEventHandler(object sender, C1.Win.TrueDBGrid.Styles.GridStyleEventArgs e);

		/// <summary>
		/// Called when a property is changed.
		/// </summary>
		/// <param name="ae">The specific attributes that changed.</param>
		private void OnChanged(C1.Win.TrueDBGrid.Styles.AttributeFlags ae)
		{
			// IsDefault is cleared on any change, even when events are off, so an edited style is
			// no longer treated as default.
			IsDefault = false;
			// No event is raised while m_fire is false, as on clones.
			if(m_fire && StyleChanged != null)
				StyleChanged(this, new C1.Win.TrueDBGrid.Styles.GridStyleEventArgs(ae));
		}
		/// <summary>
		/// Called when a GridBorder is changes.
		/// </summary>
		/// <param name="sender">The sending object.</param>
		/// <param name="e">Not used.</param>
		private void OnBorderChanged(object sender, EventArgs e)
		{
			// Every border change is reported as a Border attribute change.
			OnChanged(C1.Win.TrueDBGrid.Styles.AttributeFlags.Border);
		}

		/// <summary>
		/// Find first index of a specified CellCond object.
		/// </summary>
		/// <param name="cs">CellCond object.</param>
		/// <returns>Index of cs object in attribute array, or -1 if not found.</returns>
		/// <seealso cref="CellCond"/>
		/// <seealso cref="cellCond"/>
		private int _findCellCondition(cellCond cs)
		{
			ArrayList conds = null;
			if(m_style.GetAttribute(C1.Win.TrueDBGrid.Styles.AttributeFlags.CellCondition) != null)
				conds = (ArrayList)m_style.GetAttribute(C1.Win.TrueDBGrid.Styles.AttributeFlags.CellCondition);
			if(conds != null)
			{
				int n = conds.Count;
				for(int i = 0; i < n; ++i)
					if( ((cellCond)conds[i]).isEqual(cs))
						return i;
			}
			return -1;
		}

		private void _addCellCondition(cellCond cs)
		{
			int	 pos;
			ArrayList conds = null;

			// The list object is stored in the attribute before use, so later changes to conds act
			// on the stored list directly.
			if(m_style.HasAttribute(C1.Win.TrueDBGrid.Styles.AttributeFlags.CellCondition))
				conds = (ArrayList)m_style.GetAttribute(C1.Win.TrueDBGrid.Styles.AttributeFlags.CellCondition);
			else
			{
				conds = new ArrayList();
				m_style.SetAttribute(C1.Win.TrueDBGrid.Styles.AttributeFlags.CellCondition, conds);
			}
		
			// A condition equal to an existing one replaces it in place and keeps its position, so
			// re-adding never creates a duplicate.
			if((pos=_findCellCondition(cs))!= -1)
				conds[pos] = cs;
			else
			{
				// AllCells conditions go to the front and others to the back. _match stops at the
				// first hit, so an AllCells entry is always tested before the status-specific ones
				// added to the same style.
				if(cs.status == CellStyleFlag.AllCells)
					conds.Insert(0, cs);
				else
					conds.Add(cs);
			}
		}

		/// <summary>
		/// Add status conditional cell style, overriding base one.
		/// </summary>
		/// <param name="status">Status(s) to match.</param>
		/// <param name="style">Style to use for matching</param>
		internal void addStatusCondition(CellStyleFlag status, Style style)
		{
			cellCond cs = new cellCond(status, style);
			_addCellCondition(cs);
		}

		/// <summary>
		/// Add regular expression conditional cell style, overriding base one.
		/// </summary>
		/// <param name="status">Status(s) to match.</param>
		/// <param name="regExpr">Regular expression to use for matching.</param>
		/// <param name="style">Style to use for matching</param>
		internal void addRegexCondition(CellStyleFlag status, string regExpr, Style style)
		{
			cellCondRegex cs = new cellCondRegex(status, style, regExpr);
			_addCellCondition(cs);
		}

		/// <summary>
		/// Given a status, text, and style find conditional style that matches.
		/// </summary>
		/// <param name="result">Style, If a conditional style is found, style is set to it.</param>
		/// <param name="style">Starting style.</param>
		/// <param name="status">Status.</param>
		/// <param name="text">Text.</param>
		/// <returns>Whether a style matched.</returns>
		private bool _match(out Style result, C1.Win.TrueDBGrid.Styles.BaseStyle style, CellStyleFlag status, string text)
		{
			result = null;
			// A style's own conditions are tried first, in list order; only when none matches does
			// the search move up to the parent, so a child condition overrides a parent one.
			if(style.GetAttribute(C1.Win.TrueDBGrid.Styles.AttributeFlags.CellCondition) != null)
			{
				ArrayList conds = (ArrayList)style.GetAttribute(C1.Win.TrueDBGrid.Styles.AttributeFlags.CellCondition);
				int n = conds.Count;
				for(int i = 0; i < n; ++i)
				{
					cellCond cs = (cellCond)conds[i];
					if(cs.match(out result, status, text) )
						return true;
				}
			}
			// The recursion ends at the root, where GetParent is null; result stays null when
			// nothing matched anywhere in the chain.
			return style.GetParent() != null && _match(out result, style.GetParent(), status, text);
		}

		/// <summary>
		/// Given a status, and text find conditional style that matches.
		/// </summary>
		/// <param name="result">Conditional style.</param>
		/// <param name="status">Status.</param>
		/// <param name="text">Text.</param>
		/// <returns>Whether a style matched.</returns>
		internal bool match(out Style result, CellStyleFlag status, string text)
		{
			return _match(out result, m_style, status, text);
		}

		/// <summary>
		/// Clear conditional cell styles.
		/// </summary>
		/// <param name="ccmask"></param>
		/// <returns>Whether there were conditional conditions.</returns>
		private bool _clearCellConditions(CellCondEnum ccmask)
		{
			ArrayList conds = null;
			if(m_style.GetAttribute(C1.Win.TrueDBGrid.Styles.AttributeFlags.CellCondition) != null)
				conds = (ArrayList)m_style.GetAttribute(C1.Win.TrueDBGrid.Styles.AttributeFlags.CellCondition);
			if(conds == null) return false;
			bool removed = false;
			// Walking from the end means RemoveAt never shifts an entry that has not been visited
			// yet.
			int  i	     = conds.Count;
			while(i-->0)
			{
				cellCond cs = (cellCond)conds[i];
				// Entries are removed only when their type equals ccmask exactly, so clearing
				// status conditions leaves regex conditions in place and the reverse.
				if(ccmask == cs.getType())
				{
					conds.RemoveAt(i);
					removed = true;
				}
			}
			// An empty list is dropped from the style entirely, so HasAttribute(CellCondition) and
			// _hasCellCondition report false afterwards.
			if(conds.Count == 0)
				m_style.RemoveAttribute(C1.Win.TrueDBGrid.Styles.AttributeFlags.CellCondition);

			return removed;
		}

		/// <summary>
		/// Clear conditional cell styles based upon status.
		/// </summary>
		/// <param name="status">Status flag to clear.</param>
		/// <returns>Whether a condition was found and cleared.</returns>
		internal bool clearStatusCondition(CellStyleFlag status)
		{
			// AllCells clears every status condition at once; any other status removes only the
			// single entry equal to a condition built with that status.
			if(status == CellStyleFlag.AllCells)
				return _clearCellConditions(CellCondEnum.CCOND_STATUS);
			else
			{
				// The probe uses this style only to build a comparable condition; the match is
				// made by isEqual on the stored entries.
				cellCond cs = new cellCond(status, this);
				int pos;
				if((pos=_findCellCondition(cs))!= -1)
				{
					ArrayList conds = null;
					if(m_style.GetAttribute(C1.Win.TrueDBGrid.Styles.AttributeFlags.CellCondition) != null)
						conds = (ArrayList)m_style.GetAttribute(C1.Win.TrueDBGrid.Styles.AttributeFlags.CellCondition);
					cellCond c = (cellCond)conds[pos];
					conds.RemoveAt(pos);
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Clear conditional cell styles based upon status and regular expession.
		/// </summary>
		/// <param name="status">Status flag to clear.</param>
		/// <param name="regExpr">Expression to clear.</param>
		/// <returns>Whether a condition was found and cleared.</returns>
		internal bool clearRegexCondition(CellStyleFlag status, string regExpr)
		{
			ArrayList conds = null;
			if(m_style.GetAttribute(C1.Win.TrueDBGrid.Styles.AttributeFlags.CellCondition) != null)
				conds = (ArrayList)m_style.GetAttribute(C1.Win.TrueDBGrid.Styles.AttributeFlags.CellCondition);
			if(conds == null) return false;
			bool removed = false;
			// With AllCells, an empty expression clears all regex conditions and a non-empty one
			// removes every regex entry whose text is exactly equal.
			if(status == CellStyleFlag.AllCells)
			{
				if(regExpr.Length == 0)
					return _clearCellConditions(CellCondEnum.CCOND_REGEX);
				else
				{
					int i = conds.Count;
					// Reverse walk again, so removal keeps the remaining indices valid.
					while(i-->0)
					{
						cellCondRegex c = conds[i] as cellCondRegex;
						// Regex entries with empty text are never removed by text comparison here.
						if(c != null && c.expr_text.Length > 0)
							if(regExpr.CompareTo(c.expr_text) == 0)
							{
								conds.RemoveAt(i);
								removed = true;
							}
					}
				}
				return removed;
			}
			else
			{
				// For a specific status, an empty expression removes every condition with that
				// status, of any type, while a non-empty one removes only the matching regex
				// entry.
				if(regExpr.Length == 0)
				{
					int i = conds.Count;
					while(i-->0)
						if( ((cellCond)conds[i]).status == status )
						{
							conds.RemoveAt(i);
							removed = true;
						}
					return removed;
				}
				else
				{
					cellCondRegex cs = new cellCondRegex(status, this, regExpr);
					int pos;
					if((pos=_findCellCondition(cs))!= -1)
					{
						conds.RemoveAt(pos);
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// See whether the style, or any parent, has cell conditions.
		/// </summary>
		private bool _hasCellCondition(C1.Win.TrueDBGrid.Styles.BaseStyle style)
		{
			if(style.HasAttribute(C1.Win.TrueDBGrid.Styles.AttributeFlags.CellCondition))
				return true;
			return style.GetParent()!=null && _hasCellCondition(style.GetParent());
		}

		/// <summary>
		/// See whether the style has cell conditions.
		/// </summary>
		internal bool hasCellCondition()
		{
			return _hasCellCondition(m_style);
		}

		/// <summary>
		/// Get style conditions.
		/// </summary>
		/// <seealso cref="CellStyle.CellCond"/>
		internal ArrayList CellCond
		{
			get
			{
				// The getter returns a shallow copy of the list, so adding or removing entries on
				// it does not change the style.
				return (ArrayList)((ArrayList)m_style.GetAttribute(C1.Win.TrueDBGrid.Styles.AttributeFlags.CellCondition)).Clone();
			}
			set
			{
				m_style.SetAttribute(C1.Win.TrueDBGrid.Styles.AttributeFlags.CellCondition, value);
			}
		}

		/// <summary>
		/// Get or set the parent base style of this object.
		/// </summary>
		internal C1.Win.TrueDBGrid.Styles.BaseStyle Parent
		{
			get{return m_style.GetParent();}
			// Setting the parent changes inheritance for every attribute this style does not set
			// itself.
			set{m_style.SetParent(value);}
		}

		/// <summary>
		/// Computes/Queries preferred width of text "str" with this style, gdi version
		/// </summary>
		/// <param name="g">graphic</param>
		/// <param name="text">string</param>
		internal int computeWidth(Graphics g, string text)
		{
			return m_style.GetWidth(g, text, null);
		}

		/// <summary>
		/// Computes preferred height of text "str" with this style
		/// </summary>
		/// <param name="g">graphic</param>
		/// <param name="wid">max width for this control</param>
		/// <param name="text">string text</param>
		internal int computeHeight(Graphics g, int wid, string text)
		{
			return m_style.GetHeight(g, wid, text, null);
		}

		/// <summary>
		/// Draw (paint) on object with a specific style.
		/// </summary>
		/// <param name="g">Graphics</param>
		/// <param name="r">Rectangle</param>
		internal void Draw(Graphics g, Rectangle r, string s, bool selected, bool pressed)
		{
			Draw(g, r, s, selected, pressed, Rectangle.Empty, DrawCellFlags.All);
		}
		internal void Draw(Graphics g, Rectangle r, string s, bool selected, bool pressed, DrawCellFlags flags)
		{
			Draw(g, r, s, selected, pressed, Rectangle.Empty, flags);
		}
		internal void Draw(Graphics g, Rectangle r, string s, bool selected, bool pressed, Rectangle clip)
		{
			Draw(g, r, s, selected, pressed, clip, DrawCellFlags.All);
		}
		internal void Draw(Graphics g, Rectangle r, string s, bool selected, bool pressed, Rectangle clip, DrawCellFlags flags)
		{
			// The themed header path is taken only when the grid uses system flat mode and visual
			// styles are available; every other case falls through to the plain render at the end.
			if(m_owner != null && m_owner.m_flatMode == FlatModeEnum.System && C1XpTheme.Available)
			{
				// In design mode the hot state is suppressed, so only pressed or normal headers
				// are drawn there.
				selected &= !m_owner.isDesignMode();
				Brush b = (Brush)m_style.GetAttribute(AttributeFlags.BackColor);
				Image img = (Image)m_style.GetAttribute(AttributeFlags.BackgroundImage);
				C1.Win.TrueDBGrid.Styles.Borders.Border bdr = (C1.Win.TrueDBGrid.Styles.Borders.Border)m_style.GetAttribute(AttributeFlags.Border);
				// The themed header is drawn only for a solid back colour with no background image
				// and a theme object on the owner.
				if(b is SolidBrush && img==null && m_owner._theme != null)
				{
					Color c = ((SolidBrush)b).Color;
					Margins g_b = bdr.GetInsets();
					// The border must look like the plain header border: flat, one pixel on the
					// right and bottom, none on the left and top, in ControlDark.
					bool brdersmatch = (bdr.BorderType == BorderTypeEnum.Flat
						&& g_b.Bottom == 1 && g_b.Left == 0 && g_b.Right == 1 && g_b.Top == 0
						&& bdr.GetColor() == SystemColors.ControlDark);
					// The back colour must be the system Control colour itself; an equal RGB value
					// that is not the named system colour does not qualify.
					if(c.IsSystemColor && c.IsNamedColor && c.Name == "Control" && brdersmatch)
					{
						// Pressed wins over selected; neither gives the normal state.
						ThemeStateEnum state = ThemeStateEnum.Normal;
						if(pressed)
							state = ThemeStateEnum.Pressed;
						else if(selected)
							state = ThemeStateEnum.Hot;
						int dif = 0;
						// With no right border the header is drawn 2 pixels wider, so a 100 pixel
						// cell paints 102 pixels; the width is restored before the content is
						// placed.
						if(this.Borders.Right == 0)
							dif = 2;
						r.Width += dif;
						if((flags & DrawCellFlags.Background) != 0)
						{
							// An empty clip means draw the full header; otherwise only the
							// intersection with the clip is painted.
							if(clip.IsEmpty)
								m_owner._theme.DrawHeader(g, r, state);
							else
								m_owner._theme.DrawHeader(g, Rectangle.Intersect(r, clip), state);
						}
						r.Width -= dif;
						// Content is laid out inside the padding of the restored rectangle, not
						// the widened one.
						Margins p = m_style.GetPadding();
						r = StyleContext.InnerRect(r, p);
						if((flags & DrawCellFlags.Content) != 0)
							m_style.m_Context.RenderContent(m_style, g, r, s);
						// The themed path returns here, so the style's own background and border
						// are not drawn.
						return;
					}
				}
			}
			// With padding, background and borders cover the full rectangle while content is drawn
			// inside it. Padding 2, 3, 4, 5 on 100 by 20 at 0,0 gives content at 2,3 sized 94 by
			// 12.
			Margins m = m_style.GetPadding();
			if(m.Left != 0 || m.Right != 0 || m.Top != 0 || m.Bottom != 0)
			{
				// Content is masked out of the first pass so it is drawn only once, in the shrunk
				// rectangle.
				m_style.Render(g, r, s, flags & ~DrawCellFlags.Content);
				r = new Rectangle(r.X + m.Left, r.Y + m.Top, r.Width-(m.Left+m.Right), r.Height-(m.Top+m.Bottom));
				if((flags & DrawCellFlags.Content) != 0)
					m_style.Render(g, r, s, DrawCellFlags.Content);
			}
			else
				m_style.Render(g, r, s, flags);
		}

		/// <summary>
		/// Draw (paint) image
		/// </summary>
		internal void Draw(Graphics g, Rectangle r, Image img, bool selected, bool pressed)
		{
			Draw(g, r, img, selected, pressed, Rectangle.Empty, DrawCellFlags.All);
		}
		internal void Draw(Graphics g, Rectangle r, Image img, bool selected, bool pressed, DrawCellFlags flags)
		{
			Draw(g, r, img, selected, pressed, Rectangle.Empty, flags);
		}
		internal void Draw(Graphics g, Rectangle r, Image img, bool selected, bool pressed, Rectangle clip, DrawCellFlags flags)
		{
			if(m_owner.m_flatMode == FlatModeEnum.System && C1XpTheme.Available)
			{
				Brush b = (Brush)m_style.GetAttribute(AttributeFlags.BackColor);
				Image backImg = (Image)m_style.GetAttribute(AttributeFlags.BackgroundImage);
				// The image overload uses the same solid Control colour test as the text overload
				// but does not check the border shape.
				if(b is SolidBrush && backImg == null && m_owner._theme != null)
				{
					Color c = ((SolidBrush)b).Color;
					if(c.IsSystemColor && c.IsNamedColor && c.Name == "Control")
					{
						ThemeStateEnum state = ThemeStateEnum.Normal;
						if(pressed)
							state = ThemeStateEnum.Pressed;
						else if(selected)
							state = ThemeStateEnum.Hot;
						int dif = 0;
						if(this.Borders.Right == 0)
							dif = 2;
						r.Width += dif;
						if((flags & DrawCellFlags.Background) != 0)
						{
							if(clip.IsEmpty)
								m_owner._theme.DrawHeader(g, r, state);
							else
								m_owner._theme.DrawHeader(g, Rectangle.Intersect(r, clip), state);
						}
						r.Width -= dif;
						Margins p = m_style.GetPadding();
						r = StyleContext.InnerRect(r, p);
						if((flags & DrawCellFlags.Content) != 0)
							m_style.m_Context.RenderContent(m_style, g, r, null, img);
						return;
					}
				}
			}
			// Image cells apply no padding step here; the whole flag set goes to the base style.
			m_style.Render(g, r, img, flags);
		}

		/// <summary>
		/// Render on r
		/// </summary>
		/// <param name="g">Graphics</param>
		/// <param name="r">Rectangle</param>
		public void Render(Graphics g, Rectangle r, string s)
		{
			Render(g, r, s, DrawCellFlags.All);
		}
		/// <summary>
		/// Render on r
		/// </summary>
		/// <param name="g">Graphics</param>
		/// <param name="r">Rectangle</param>
		/// <param name="flags">Flags</param>
		public void Render(Graphics g, Rectangle r, string s, DrawCellFlags flags)
		{
			Draw(g, r, s, flags);
		}

		/// <summary>
		/// Draw (paint) on object with a specific style.
		/// </summary>
		/// <param name="g">Graphics</param>
		/// <param name="r">Rectangle</param>
		internal void Draw(Graphics g, Rectangle r, string s)
		{
			Draw(g, r, s, false, false, DrawCellFlags.All);
		}
		internal void Draw(Graphics g, Rectangle r, string s, DrawCellFlags flags)
		{
			Draw(g, r, s, false, false, flags);
		}
		internal void DrawNoBDR(Graphics g, Rectangle r, string s)
		{
			// Empty or negative rectangles are skipped before rendering.
			if(r.Height <= 0 || r.Width <= 0)
				return;
			m_style.RenderNoBDR(g, r, s);
		}
		internal void Draw(Graphics g, Rectangle r, Image img)
		{
			Draw(g, r, img, false, false, DrawCellFlags.All);
		}
		internal void Draw(Graphics g, Rectangle r, Image img, DrawCellFlags flags)
		{
			Draw(g, r, img, false, false, flags);
		}

		/// <summary>
		/// Compute the text size
		/// </summary>
		internal SizeF GetTextSize(Graphics g, string str, SizeF sz)
		{
			return m_style.GetTextSize(g, str, sz);
		}

        /// <summary>
        /// Gets the GridBorders that this style renders.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("Style.Borders", "Retrieves the GridBorders that this style renders.")]
        public GridBorders Borders
        {
            get { return m_borders; }
        }

        /// <summary>
        /// Use to reset style property.
        /// </summary>
        public void ResetBackColor()
        {
            if (m_style.HasAttribute(AttributeFlags.BackColor))
            {
                m_style.RemoveAttribute(AttributeFlags.BackColor);
                OnChanged(C1.Win.TrueDBGrid.Styles.AttributeFlags.BackColor);
            }
        }

        /// <summary>
        /// Gets or sets the background color associated with a style.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("Style.BackColor", "Sets or retrieves the background color associated with a style.")]
        public Color BackColor
        {
            get { return ((SolidBrush)m_style.GetAttribute(AttributeFlags.BackColor)).Color; }
            set
            {
                // The setter always stores a new SolidBrush, so the getter reads the colour back
                // from that brush type.
                m_style.SetAttribute(AttributeFlags.BackColor, new SolidBrush(value));
                OnChanged(C1.Win.TrueDBGrid.Styles.AttributeFlags.BackColor);
            }
        }

        /// <summary>
        /// Gets or sets the background color that represents the ending color of a linear gradient.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("Style.BackColor2", "Sets or retrieves the background color that represents the ending color of a linear gradient.")]
        public Color BackColor2
        {
            get { return ((SolidBrush)m_style.GetAttribute(AttributeFlags.BackColor2)).Color; }
            set
            {
                m_style.SetAttribute(AttributeFlags.BackColor2, new SolidBrush(value));
                OnChanged(C1.Win.TrueDBGrid.Styles.AttributeFlags.BackColor2);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether gamma correction is enabled when a linear gradient style is rendered.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("Style.GammaCorrection", "Gets or sets a value indicating whether gamma correction is enabled when a linear gradient style is rendered.")]
        [DefaultValue(false)]
        public bool GammaCorrection
        {
            get
            {
                return (bool)m_style.GetAttribute(AttributeFlags.GammaCorrection);
            }
            set
            {
                m_style.SetAttribute(AttributeFlags.GammaCorrection, value);
                OnChanged(C1.Win.TrueDBGrid.Styles.AttributeFlags.GammaCorrection);
            }
        }

        /// <summary>
        /// Specifies the direction of a linear gradient.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("Style.GradientMode", "Specifies the direction of a linear gradient.")]
        [DefaultValue(GradientModeEnum.None)]
        public GradientModeEnum GradientMode
        {
            get
            {
                return (GradientModeEnum)m_style.GetAttribute(AttributeFlags.GradientMode);
            }
            set
            {
                m_style.SetAttribute(AttributeFlags.GradientMode, value);
                OnChanged(C1.Win.TrueDBGrid.Styles.AttributeFlags.GradientMode);
            }
        }

        /// <summary>
        /// Gets or sets the alpha component when the style is rendered.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("Style.Alpha", "Gets or sets the alpha component when the style is rendered.")]
        [DefaultValue(255)]
        public int Alpha
        {
            get
            {
                return (int)m_style.GetAttribute(AttributeFlags.Alpha);
            }
            set
            {
                // Alpha outside 0 to 255 is rejected before anything is stored, so no change event
                // fires.
                if (value < 0 || value > 255)
                    throw new ArgumentOutOfRangeException(DesignStrings.ValueMustBetweenZeroAnd255);
                m_style.SetAttribute(AttributeFlags.Alpha, value);
                OnChanged(C1.Win.TrueDBGrid.Styles.AttributeFlags.Alpha);
            }
        }

        internal Brush BackBrush
        {
            get
            {
                return (Brush)m_style.GetAttribute(AttributeFlags.BackColor);
            }
        }

        /// <summary>
        /// Use to reset style property.
        /// </summary>
        public void ResetForeColor()
        {
            if (m_style.HasAttribute(AttributeFlags.ForeColor))
            {
                m_style.RemoveAttribute(AttributeFlags.ForeColor);
                OnChanged(C1.Win.TrueDBGrid.Styles.AttributeFlags.ForeColor);
            }
        }

        /// <summary>
        /// Sets or retrieves the foreground color associated with a style.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("Style.ForeColor", "Sets or retrieves the foreground color associated with a style.")]
        public Color ForeColor
        {
            get
            {
                return ((SolidBrush)m_style.GetAttribute(AttributeFlags.ForeColor)).Color;
            }
            set
            {
                m_style.SetAttribute(AttributeFlags.ForeColor, new SolidBrush(value));
                OnChanged(C1.Win.TrueDBGrid.Styles.AttributeFlags.ForeColor);
            }
        }

        /// <summary>
        /// Use to reset style property.
        /// </summary>
        public void ResetFont()
        {
            if (m_style.HasAttribute(AttributeFlags.Font))
            {
                m_style.RemoveAttribute(AttributeFlags.Font);
                OnChanged(C1.Win.TrueDBGrid.Styles.AttributeFlags.Font);
            }
        }

        /// <summary>
        /// Sets or retrieves the font associated with a style.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("Style.Font", "Sets or retrieves the font associated with a style.")]
        public Font Font
        {
            get
            {
                return (Font)m_style.GetAttribute(AttributeFlags.Font);
            }
            set
            {
                m_style.SetAttribute(AttributeFlags.Font, value);
                OnChanged(C1.Win.TrueDBGrid.Styles.AttributeFlags.Font);
            }
        }

        /// <summary>
        /// Use to reset style property.
        /// </summary>
        public void ResetHorizontalAlignment()
        {
            if (m_style.HasAttribute(AttributeFlags.AlignHorz))
            {
                m_style.RemoveAttribute(AttributeFlags.AlignHorz);
                OnChanged(C1.Win.TrueDBGrid.Styles.AttributeFlags.AlignHorz);
            }
        }

        /// <summary>
        /// Sets or retrieves the horizontal text alignment.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("Style.HorizontalAlignment", "Sets or retrieves the horizontal text alignment.")]
        public AlignHorzEnum HorizontalAlignment
        {
            get
            {
                return (AlignHorzEnum)m_style.GetAttribute(AttributeFlags.AlignHorz);
            }
            set
            {
                m_style.SetAttribute(AttributeFlags.AlignHorz, value);
                OnChanged(C1.Win.TrueDBGrid.Styles.AttributeFlags.AlignHorz);
            }
        }


        /// <summary>
        /// Use to reset style property.
        /// </summary>
        public void ResetVerticalAlignment()
        {
            if (m_style.HasAttribute(AttributeFlags.AlignVert))
            {
                m_style.RemoveAttribute(AttributeFlags.AlignVert);
                OnChanged(C1.Win.TrueDBGrid.Styles.AttributeFlags.AlignVert);
            }
        }

        /// <summary>
        /// Sets or retrieves the vertical text alignment.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("Style.VerticalAlignment", "Sets or retrieves the vertical text alignment.")]
        public AlignVertEnum VerticalAlignment
        {
            get
            {
                return (AlignVertEnum)m_style.GetAttribute(AttributeFlags.AlignVert);
            }
            set
            {
                m_style.SetAttribute(AttributeFlags.AlignVert, value);
                OnChanged(C1.Win.TrueDBGrid.Styles.AttributeFlags.AlignVert);
            }
        }

        /// <summary>
        /// Use to reset style property.
        /// </summary>
        public void ResetBackgroundPictureDrawMode()
        {
            if (m_style.HasAttribute(AttributeFlags.AlignImage))
            {
                m_style.RemoveAttribute(AttributeFlags.AlignImage);
                OnChanged(C1.Win.TrueDBGrid.Styles.AttributeFlags.AlignImage);
            }
        }

        /// <summary>
        /// Sets or retrieves the background picture draw mode associated with a style.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("Style.BackgroundPictureDrawMode", "Sets or retrieves the background picture draw mode associated with a style.")]
        public BackgroundPictureDrawModeEnum BackgroundPictureDrawMode
        {
            get
            {
                return (BackgroundPictureDrawModeEnum)m_style.GetAttribute(AttributeFlags.AlignImage);
            }
            set
            {
                m_style.SetAttribute(AttributeFlags.AlignImage, (C1.Win.TrueDBGrid.Styles.AlignImageEnum)value);
                OnChanged(C1.Win.TrueDBGrid.Styles.AttributeFlags.AlignImage);
            }
        }

        /// <summary>
        /// Use to reset style property.
        /// </summary>
        public void ResetBackgroundImage()
        {
            if (m_style.HasAttribute(AttributeFlags.BackgroundImage))
            {
                // The reset goes through the setter, so the attribute is removed and a change
                // event is raised before the owner is marked dirty.
                this.BackgroundImage = null;
                // only if not null
                if (m_owner != null)
                    m_owner.setControlDirty();
            }
        }

        /// <summary>
        /// Sets or retrieves the background image associated with a style.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [RefreshProperties(RefreshProperties.All)]
        [C1Description("Style.BackgroundImage", "Sets or retrieves the background image associated with a style.")]
        [Editor(typeof(ImageEditor), typeof(UITypeEditor))]
        public Image BackgroundImage
        {
            get
            {
                return (Image)m_style.GetAttribute(AttributeFlags.BackgroundImage);
            }
            set
            {
                // Null removes the attribute instead of storing null, so the value is inherited
                // again; a change event fires either way.
                if (value == null)
                {
                    if (m_style.HasAttribute(AttributeFlags.BackgroundImage))
                        m_style.RemoveAttribute(AttributeFlags.BackgroundImage);
                }
                else
                    m_style.SetAttribute(AttributeFlags.BackgroundImage, value);
                OnChanged(C1.Win.TrueDBGrid.Styles.AttributeFlags.BackgroundImage);
            }
        }

        /// <summary>
        /// Use to reset style property.
        /// </summary>
        public void ResetForeGroundPicturePosition()
        {
            if (m_style.HasAttribute(AttributeFlags.ForegroundImagePos))
            {
                m_style.RemoveAttribute(AttributeFlags.ForegroundImagePos);
                OnChanged(C1.Win.TrueDBGrid.Styles.AttributeFlags.ForegroundImagePos);
            }
        }

        /// <summary>
        /// Sets or retrieves the foreground image position associated with a style.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("Style.ForeGroundPicturePosition", "Sets or retrieves the foreground image position associated with a style.")]
        public ForeGroundPicturePositionEnum ForeGroundPicturePosition
        {
            get
            {
                return (ForeGroundPicturePositionEnum)m_style.GetAttribute(AttributeFlags.ForegroundImagePos);
            }
            set
            {
                m_style.SetAttribute(AttributeFlags.ForegroundImagePos, value);
                OnChanged(C1.Win.TrueDBGrid.Styles.AttributeFlags.ForegroundImagePos);
            }
        }

        /// <summary>
        /// Use to reset style property.
        /// </summary>
        public void ResetForegroundImage()
        {
            if (m_style.HasAttribute(AttributeFlags.ForegroundImage))
            {
                m_style.RemoveAttribute(AttributeFlags.ForegroundImage);
                OnChanged(C1.Win.TrueDBGrid.Styles.AttributeFlags.ForegroundImage);
                // only if not null
                if (m_owner != null)
                    m_owner.setControlDirty();
            }
        }

        /// <summary>
        /// Sets or retrieves the foreground image associated with a style.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("Style.ForegroundImage", "Sets or retrieves the foreground image associated with a style.")]
        [Editor(typeof(ImageEditor), typeof(UITypeEditor))]
        public Image ForegroundImage
        {
            get
            {
                return (Image)m_style.GetAttribute(AttributeFlags.ForegroundImage);
            }
            set
            {

                // Same rule as BackgroundImage: null clears the attribute so the parent's image
                // applies.
                if (value == null)
                {
                    if (m_style.HasAttribute(AttributeFlags.ForegroundImage))
                        m_style.RemoveAttribute(AttributeFlags.ForegroundImage);
                }
                else
                    m_style.SetAttribute(AttributeFlags.ForegroundImage, value);
                OnChanged(C1.Win.TrueDBGrid.Styles.AttributeFlags.ForegroundImage);
            }
        }

        /// <summary>
        /// Use to reset style property.
        /// </summary>
        public void ResetLocked()
        {
            if (m_style.HasAttribute(AttributeFlags.Locked))
            {
                m_style.RemoveAttribute(AttributeFlags.Locked);
                OnChanged(C1.Win.TrueDBGrid.Styles.AttributeFlags.Locked);
            }
        }

        /// <summary>
        /// Sets or retrieves whether data entry is permitted for the associated object.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("Style.Locked", "Sets or retrieves whether data entry is permitted for the associated object.")]
        public bool Locked
        {
            get
            {
                return (bool)m_style.GetAttribute(AttributeFlags.Locked);
            }
            set
            {
                m_style.SetAttribute(AttributeFlags.Locked, value);
                OnChanged(C1.Win.TrueDBGrid.Styles.AttributeFlags.Locked);
            }
        }

        /// <summary>
        /// Use to reset style property.
        /// </summary>
        public void ResetMarqueeBorderColor()
        {
            if (m_style.HasAttribute(AttributeFlags.MarqueeBorderColor))
            {
                m_style.RemoveAttribute(AttributeFlags.MarqueeBorderColor);
                OnChanged(C1.Win.TrueDBGrid.Styles.AttributeFlags.MarqueeBorderColor);
            }
        }

        /// <summary>
        /// Sets or retrieves the marquee border color associated with a style.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("Style.MarqueeBorderColor", "Sets or retrieves the marquee border color associated with a style.")]
        public Color MarqueeBorderColor
        {
            get
            {
                return ((SolidBrush)m_style.GetAttribute(AttributeFlags.MarqueeBorderColor)).Color;
            }
            set
            {
                m_style.SetAttribute(C1.Win.TrueDBGrid.Styles.AttributeFlags.MarqueeBorderColor, new SolidBrush(value));
                OnChanged(C1.Win.TrueDBGrid.Styles.AttributeFlags.MarqueeBorderColor);
            }
        }
        /// <summary>
        /// Resets Style's WrapText property back to default value.
        /// </summary>
        public void ResetWrapText()
        {
            ResetWrap();
        }
        /// <summary>
        /// Sets or retrieves whether text is word-wrapped in the associated object.
        /// </summary>
        /// <remarks>
        /// <para>
        /// WrapText should be set to <b>false</b> - in this case text will
        /// not be wrapped when it exceeds cell's width. This allows to use
        /// multiline rows.
        /// </para>
        /// <para>
        /// For multiline rows it't recommended to set MultiLine property
        /// to <b>true</b></para>
        /// </remarks>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("Style.WrapText", "Sets or retrieves whether text is word-wrapped in the associated object.")]
        [Obsolete("Use Wrap property instead.")]
        public bool WrapText
        {
            get
            {
                // Only WrapWithOverflow reads as true; every other Wrap value reads as false.
                return this.Wrap == TextWrapping.WrapWithOverflow;
            }
            set
            {
                if (value)
                    this.Wrap = TextWrapping.WrapWithOverflow;
                else
                    this.Wrap = TextWrapping.NoWrap;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether text is wrapped when it does not fit into a layout shape.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Wrap should be set to <b>NoWrap</b> - in this case text will not be wrapped when it exceeds cell's width. 
        /// This allows to use multiline rows.
        /// For multiline rows it't recommended to set MultiLine property to <b>true</b>.
        /// </para>
        /// <para>
        /// Default value is <b>TextWrapping.NoWrap</b>.
        /// </para>
        /// </remarks>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("Style.Wrap", "Gets or sets a value indicating whether text is wrapped when it does not fit into a layout shape.")]
        public TextWrapping Wrap
        {
            get
            {
                return (TextWrapping)m_style.GetAttribute(AttributeFlags.WrapText);
            }
            set
            {
                m_style.SetAttribute(AttributeFlags.WrapText, value);
                OnChanged(C1.Win.TrueDBGrid.Styles.AttributeFlags.WrapText);
            }
        }

        /// <summary>
        /// Resets Wrap property to its default value.
        /// </summary>
        public void ResetWrap()
        {
            if (m_style.HasAttribute(AttributeFlags.WrapText))
            {
                m_style.RemoveAttribute(AttributeFlags.WrapText);
                OnChanged(C1.Win.TrueDBGrid.Styles.AttributeFlags.WrapText);
            }
        }

        /// <summary>
        /// Gets or sets the name of the style.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("Style.Name", "Sets or retrieves the name of the style.")]
        public string Name
        {
            get { return m_style.GetName(); }
            set
            {
                // Built-in styles cannot be renamed, and SetName returning false signals an
                // invalid or duplicate name; the name is unchanged in both cases.
                if (_isBuiltIn)
                    throw new ArgumentException(DesignStrings.CanNotRenamedBuiltInStyle);
                if (!m_style.SetName(value))
                    throw new System.ArgumentException(DesignStrings.InvalidOrDuplicateName);
            }
        }

        /// <summary>
        /// Use to reset style property.
        /// </summary>
        public void ResetTrimming()
        {
            if (m_style.HasAttribute(AttributeFlags.Trimming))
            {
                m_style.RemoveAttribute(AttributeFlags.Trimming);
                OnChanged(C1.Win.TrueDBGrid.Styles.AttributeFlags.Trimming);
            }
        }

        /// <summary>
        /// Sets or retrieves how to trim characters from a string that does not completely fit into a layout shape.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("Style.Trimming", "Sets or retrieves how to trim characters from a string that does not completely fit into a layout shape.")]
        public StringTrimming Trimming
        {
            get
            {
                return (StringTrimming)m_style.GetAttribute(AttributeFlags.Trimming);
            }
            set
            {
                m_style.SetAttribute(AttributeFlags.Trimming, value);
                OnChanged(C1.Win.TrueDBGrid.Styles.AttributeFlags.Trimming);
            }
        }


        /// <summary>
        /// Gets or sets the spacing between cell content and its edges, in pixels.
        /// </summary>
        /// <value>The padding, in pixels, for the cell style.</value>
        [C1Description("Style.Padding", "Gets or sets the spacing between cell content and its edges, in pixels.")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Margins Padding
        {
            get { return m_style.GetPadding(); }
            set { m_style.SetPadding(value); OnChanged(C1.Win.TrueDBGrid.Styles.AttributeFlags.Padding); }
        }

        /// <summary>
        /// Reset style attributes.
        /// </summary>
        public void Reset()
        {
            // All attributes on this style are cleared; the single change event carries the Font
            // flag.
            m_style.Clear();
            OnChanged(C1.Win.TrueDBGrid.Styles.AttributeFlags.Font);
        }

	    /// <summary>
		/// Holds the name of a defined style's parent.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[XmlAttribute()]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected string parent
		{
			get
			{
				// A root style serialises an empty parent name.
				if(m_style.GetParent() != null)
				{
					return m_style.GetParent().GetName();
				}
				else
				{
					return System.Convert.ToString(string.Empty);
				}
			}
			set
			{
				// The setter only records the name; the link to the parent is made later in
				// Attach.
				m_parent = value;
			}
		}

		/// <summary>
		/// Holds the name of a defined style.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[XmlAttribute()]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected string me
		{
			get{return m_style.GetName();}
			// The name is only recorded here and resolved against the owner's styles in Attach.
			set{ m_name = value; }
		}

        /// <summary>
		/// Holds the index of a current Background Image in images collection-
		/// RowStyle property. Null index mean no BackgroundImage is in use.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[XmlAttribute()]
		[DefaultValue(0)]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected int backimgIdx
		{
			get
			{
				// The index is recomputed from the current image on every read, and is 0 when no
				// background image is set on this style.
				m_backImg = 0;
                if (m_style.HasAttribute(C1.Win.TrueDBGrid.Styles.AttributeFlags.BackgroundImage))
                {
					Image v = (Image)m_style.GetAttribute(C1.Win.TrueDBGrid.Styles.AttributeFlags.BackgroundImage);
					// IndexOf gives -1 when the image is not in the owner's image collection.
					m_backImg = m_owner.m_propImages.IndexOf(v);
				}
				return m_backImg;
			}
			set
			{
				m_backImg = value;
			}
		}

		/// <summary>
		/// Holds the index of a current Foreground Image in images collection-
		/// RowStyle property. Null index mean no ForegroundImage is in use.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[XmlAttribute()]
		[DefaultValue(0)]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected int foreimgIdx
		{
			get
			{
				// Recomputed on each read in the same way as backimgIdx.
				m_foreImg = 0;
                if (m_style.HasAttribute(C1.Win.TrueDBGrid.Styles.AttributeFlags.ForegroundImage))
                {
					Image v = (Image)m_style.GetAttribute(C1.Win.TrueDBGrid.Styles.AttributeFlags.ForegroundImage);
					m_foreImg = m_owner.m_propImages.IndexOf(v);
				}
				return m_foreImg;
			}
			set
			{
				m_foreImg = value;
			}
		}

		/// <summary>
		/// Attach the Style to its parent
		/// </summary>
		internal void Attach(C1.Win.TrueDBGrid.BaseGrid.Frame owner)
		{
			// Attach it to its parent
			m_owner = owner;
			// Attach the Style to its parent
			m_style = owner.m_styles.GetStyle(m_name);
			// An empty parent name leaves the looked-up style's parent as it is.
			if ( m_parent.Length > 0 )
			{
				m_style.SetParent(owner.m_styles.GetStyle(m_parent), false);
			}
			// Borders are rebuilt on the attached base style and hooked, since the old ones belong
			// to a different base style.
			m_borders = new GridBorders(m_style);
			m_borders.BorderChanged += new GridBorderEventHandler(OnBorderChanged);
			// Only an index above 0 that lies inside the owner's image collection is restored; the
			// image is set after borders exist so its change event has a complete style.
			if (m_foreImg > 0  &&  m_owner.m_propImages.Count > m_foreImg)
				this.ForegroundImage = m_owner.m_propImages[m_foreImg];
			if (m_backImg > 0  &&  m_owner.m_propImages.Count > m_backImg)
				this.BackgroundImage = m_owner.m_propImages[m_backImg];
		}

 
	}
}
