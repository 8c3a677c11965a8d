/*
 * A style holds attribute values keyed by AttributeFlags and resolves missing values by
 * inheritance. A bit set in m_mask means the style supplies its own value. Otherwise the lookup
 * goes to the parent chain and finally to the context's base style. Each style belongs to a
 * StyleContext, which names styles, supplies the base style and is notified after every change
 * here. Drawing and measuring are done by the context, with this style passed in. Parent links are
 * kept both ways: the child holds m_Parent and the parent's _childs holds the child.
 */
using System.Drawing;
using System.Drawing.Printing;
using System.Collections;

namespace C1.Win.TrueDBGrid.Styles
{
	internal class BaseStyle
	{
		internal StyleContext  m_Context;
		internal string m_Name;
		internal BaseStyle m_Parent;
		internal Hashtable m_Atts;
		/// <summary>
		/// Keyed by child style, with the child's name as the value. The constructor and SetParent
		/// keep it in step with m_Parent.
		/// </summary>
		internal Hashtable _childs = new Hashtable();
		/// <summary>
		/// GetAttribute tests this mask, not m_Atts, to decide between a local value and an
		/// inherited one. SetAttribute, RemoveAttribute and Clear update both together.
		/// </summary>
		internal AttributeFlags m_mask;
		private Margins _padding = new Margins(0, 0, 0, 0);

		/// <summary>
		/// Creates a standalone style with its own new context and a generated unique name. It has
		/// no parent, so lookups fall through to that context's base style.
		/// </summary>
		internal BaseStyle()
		{
			m_Context = new StyleContext();
			m_Parent = null;
			m_Atts = new Hashtable();
			m_Name = m_Context.CreateUniqueName();
		}

		/// <summary>
		/// Used only by Clone. There is no name, no validation, and no entry in the parent's
		/// _childs.
		/// </summary>
		private BaseStyle(StyleContext context, BaseStyle parent)
		{
			m_Context = context;
			m_Parent = parent;
			m_Atts = new Hashtable();
		}

		/// <summary>
		/// The name must be non-empty and not already used in the context, and any parent must
		/// belong to the same context. Otherwise an ArgumentException is thrown before any field is
		/// set.
		/// </summary>
		internal BaseStyle(StyleContext context, string name, BaseStyle parent) 
		{
			if (context == null)
				throw new System.ArgumentException(C1.Win.TrueDBGrid.Localization.Strings.InvalidContext);
			if (name == null || name.Length == 0 || context.HasStyle(name) )
				throw new System.ArgumentException(C1.Win.TrueDBGrid.Localization.Strings.InvalidName);
			if (parent != null && parent.GetContext() != context)
				throw new System.ArgumentException(C1.Win.TrueDBGrid.Localization.Strings.InvalidParentStyle);

			m_Context = context;
			m_Parent = parent;
			m_Atts = new Hashtable();
			m_Name = name;
			if (parent != null)
				parent._childs.Add(this, m_Name);
		}

		internal string GetName()
		{
			return m_Name;
		}

		internal bool SetName(string name)
		{
			return m_Context.RenameStyle(this, name);
		}

		internal BaseStyle GetParent() 
		{
			return m_Parent;
		}

		internal Margins GetPadding() 
		{
			// The value may be inherited from a parent or from the base style, not only set on
			// this style.
			return (Margins) GetAttribute(AttributeFlags.Padding);
		}

		internal void SetPadding(Margins value)
		{
			_padding = value;
			SetAttribute(AttributeFlags.Padding, value);
		}

		/// <summary>
		/// Passing false for notify lets a caller change several parents before the context is
		/// told.
		/// </summary>
		internal void SetParent(BaseStyle parent, bool notify)
		{
			if (parent == m_Parent) 
				return;

			// The base style is stored as no parent because GetAttribute falls back to it anyway
			// when m_Parent is null.
			if (parent == m_Context.GetBaseStyle())
				parent = null;

			// The style is detached from the old parent's _childs before linking, so it is never
			// listed under two parents.
			if (m_Parent != null)
				if (m_Parent._childs.Contains(this))
					m_Parent._childs.Remove(this);

			m_Parent = parent;

			if (parent != null)
				parent._childs.Add(this, m_Name);

			if (notify)
				m_Context.NotifyChange(this);
		}

		internal void SetParent(BaseStyle parent)
		{
			SetParent(parent, true);
		}

		internal StyleContext GetContext() 
		{
			return m_Context;
		}

		
		/// <summary>
		/// The copy takes this style as its parent, but it is not added to this style's _childs and
		/// it has no name. Hashtable.Clone is shallow, so attribute value objects are shared.
		/// SetPadding writes the resolved padding as the copy's own value. For example, if the
		/// original inherited padding, the copy now has the Padding bit set locally.
		/// </summary>
		internal BaseStyle Clone()
		{
			BaseStyle s = new BaseStyle(m_Context, this);
			s.m_Atts = (System.Collections.Hashtable)this.m_Atts.Clone();
			s.m_mask = m_mask;
			s.SetPadding(GetPadding());
			return s;
		}

		internal void SetAttribute(AttributeFlags a, object attVal) 
		{
			m_mask |= a;			

			// The first time the base style receives a given attribute, the value is stored
			// without a type check. This is how defaults get their types.
			if (m_Context.GetBaseStyle() == this && !m_Atts.Contains(a)) 
			{
				m_Atts.Add(a, attVal);
				m_Context.NotifyChange(this);
				return;
			}
			
			// The base style's value fixes the allowed type: the new value's type must equal it or
			// derive from it. If the base has no value for this attribute, any type is accepted.
			object o = m_Context.GetBaseStyle().GetAttribute(a);
			
			if ( o!= null && !(o.GetType().IsAssignableFrom(attVal.GetType())))
				throw new System.ArgumentException(string.Format(C1.Win.TrueDBGrid.Localization.Strings.IncompatibleAttributeValue, a.ToString()));

			m_Atts[a] = attVal;
			m_Context.NotifyChange(this);
		}

		internal AttributeFlags GetMask() 
		{
			return m_mask;
		}

		/// <summary>
		/// Lookup order is: this style if its mask bit is set, then the parent chain, then the base
		/// style's table read directly. If nothing defines the attribute, the result is null.
		/// </summary>
		internal object GetAttribute(AttributeFlags a) 
		{
			if ((m_mask & a) != 0) 
				return m_Atts[a];

			if (m_Parent != null)
				return m_Parent.GetAttribute(a);

			return m_Context.GetBaseStyle().m_Atts[a];
		}

		/// <summary>
		/// Checks only this style's own table; inherited values are not counted.
		/// </summary>
		internal bool HasAttribute(AttributeFlags a) 
		{
			return m_Atts.Contains(a);
		}

		/// <summary>
		/// After removal, the attribute resolves through the parent chain again.
		/// </summary>
		internal void RemoveAttribute(AttributeFlags a) 
		{
			m_mask &= ~a;
			m_Atts.Remove(a);
			m_Context.NotifyChange(this);
		}

		/// <summary>
		/// Every attribute on this style reverts to its inherited value.
		/// </summary>
		internal void Clear() 
		{
			m_mask = 0;
			m_Atts.Clear();
			m_Context.NotifyChange(this);
		}

		internal ICollection GetAttributes() 
		{
			return m_Atts.Keys;
		}

		/// <summary>
		/// The Opaque attribute must resolve to a bool somewhere in the chain, or the unboxing cast
		/// fails. The background fill covers the whole rectangle. Padding then shrinks the area
		/// before the context draws the text.
		/// </summary>
		internal void RenderNoBDR(Graphics g, Rectangle r, string str)
		{
			if ((bool)GetAttribute(AttributeFlags.Opaque) == true) 
			{
				Brush b = m_Context.GetBrush(this,r);
				g.FillRectangle(b, r);
			}

			Margins m = GetPadding();
			r = StyleContext.InnerRect(r, m);	

			m_Context.RenderNoBDR(this, g, r, str);
		}

 
		/// <summary>
		/// These overloads forward to the context. A null string or image selects the image-only or
		/// text-only case.
		/// </summary>
		internal void Render(Graphics g, Rectangle r, string str, DrawCellFlags flags)
		{
			m_Context.Render(this, g, r, str, flags);
		}

		internal void Render(Graphics g, Rectangle r, System.Drawing.Image img, DrawCellFlags flags)
		{
			m_Context.Render(this, g, r, img, flags);
		}

		internal virtual int GetWidth(Graphics g, string str, System.Drawing.Image img)
		{
			return m_Context.GetWidth(this, g, str, img);
		}

		internal virtual SizeF GetTextSize(Graphics g, string str, SizeF layout)
		{
			return m_Context.GetTextSize(this, g, layout, str, null);
		}

		internal virtual int GetWidth(Graphics g, string str)
		{
			return m_Context.GetWidth(this, g, str, null);
		}

		internal virtual int GetWidth(Graphics g, System.Drawing.Image img)
		{
			return m_Context.GetWidth(this, g, null, img);
		}

		internal virtual int GetHeight(Graphics g, int wid, string str, System.Drawing.Image img)
		{
			return m_Context.GetHeight(this, g, wid, str, img);
		}

		internal virtual int GetHeight(Graphics g, int wid, string str)
		{
			return m_Context.GetHeight(this, g, wid, str, null);
		}

		internal virtual int GetHeight(Graphics g, int wid, System.Drawing.Image img)
		{
			return m_Context.GetHeight(this, g, wid, null, img);
		}

		internal Rectangle GetContentRectangle(Rectangle r)
		{
			return m_Context.GetContentRectangle(this, r);
		}

		internal Rectangle GetContentRectangle(Rectangle r, bool withPadding)
		{
			return m_Context.GetContentRectangle(this, r, withPadding);
		}

		internal Rectangle GetContentRectangle(Graphics g, Rectangle r)
		{
			return m_Context.GetContentRectangle(this, g, r);
		}

		public override string ToString()
		{
			return "{Style: " + GetName() + "}";
		}

		/// <summary>
		/// Writes the name, the parent's name and each local attribute to the console.
		/// </summary>
		internal void Dump()
		{
			System.Console.WriteLine("Style: {0}",GetName());
			BaseStyle s = GetParent();
			if (s != null) 
				System.Console.WriteLine(" (inherits from {0})", s.GetName());
					
			foreach(object c in GetAttributes())
				System.Console.WriteLine(" {0} {1}", c, m_Atts[c].ToString());
		}
	}
} // namespace
