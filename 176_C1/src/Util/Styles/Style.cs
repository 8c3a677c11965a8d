using System;
using System.Collections;
using System.Drawing;

namespace C1.Util.Styles
{
	using LocalizationX = C1.Util.Localization.C1Localizer;

	/// <summary>
	/// The Style class actually specifies a style while the StyleContext contains all style information.
	/// </summary>
	internal class Style
	{
		internal StyleContext	m_Context;
		internal string			m_Name;
		internal Style			m_Parent;
		internal Hashtable		m_Atts;

		/// <summary>
		/// Style class constructor
		/// </summary>
		public Style(StyleContext context, string name, Style parent) 
		{
			if (context == null) 
			{
				throw new ArgumentException(LocalizationX.GetString("Invalid context"));
			}
			// Names must be unique within the context. The private constructor used by Clone and
			// DeepClone bypasses this check and uses an empty name.
			if (name==null || name.Length==0 || context.HasStyle(name))
			{
				throw new ArgumentException(LocalizationX.GetString("Invalid name"));
			}
			// Styles from another context are rejected, because attribute lookups fall back to
			// this context's base style.
			if (parent != null && parent.GetContext() != context) 
			{
				throw new ArgumentException(LocalizationX.GetString("Invalid parent style"));
			}
			m_Context = context;
			m_Atts = new Hashtable();
			m_Name = name;
			m_Parent = parent;
		}

		/// <summary>
		/// StyleChanged event indicates one of style's property value has been changed.
		/// </summary>
		public event StyleEventHandler StyleChanged;

		/// <summary>
		/// Fires the StyleChanged event and then lets the style context know about the change.
		/// </summary>
		/// <param name="e">
		/// The event args for the change.
		/// </param>
		public virtual void OnStyleChanged(StyleEventArgs e) 
		{
			// Handlers on this style run first, then the context is told. This runs even when the
			// style has no subscribers.
			if (StyleChanged != null) 
			{
				StyleChanged(this, e);
			}
			// Every change is also forwarded to the context, so listeners there see changes from
			// all of its styles.
			m_Context.OnStyleChanged(e);
		}

		/// <summary>
		/// The virtual wrapper that formats a event argument and calls OnStyleChanged method. 
		/// </summary>
		public virtual void NotifyChange(string attName, object oldValue, object newValue)
		{
			StyleEventArgs e = new StyleEventArgs(this, attName, oldValue, newValue);
			OnStyleChanged(e);
		}

		/// <summary>
		/// Return current style class's name.
		/// </summary>
		/// <returns>Current style class's name.</returns>
		public string GetName()
		{
			return m_Name;
		}

		/// <summary>
		/// Return up level style.
		/// </summary>
		/// <returns>The up level style.</returns>
		public Style GetParent() 
		{
			return m_Parent;
		}

		/// <summary>
		/// Setup up level style. If the new parent is the base style, set it to null.
		/// </summary>
		/// <param name="parent">The up level style.</param>
		/// <param name="notify">Indiate if this call should issue OnStyleChanged event</param>
		public void SetParent(Style parent, bool notify) 
		{
			// Same parent style return directly.
			if (parent == m_Parent) 
			{
				return;
			}
			// if the input parent style is the base style, set parent style to be null;
			if (parent == m_Context.GetBaseStyle()) 
			{
				parent = null;
			}
			object oldp = m_Parent;
			m_Parent = parent;
			// Passing notify false lets callers rewire parents in bulk without firing StyleChanged
			// on this style or on the context.
			if (notify)
				NotifyChange("Parent", oldp, m_Parent);
		}
		/// <summary>
		/// Setup up level style. If the new parent is the base style, set it to null.
		/// </summary>
		/// <param name="parent">The up level style.</param>
		public void SetParent(Style parent) 
		{
			SetParent( parent, true);
		}

		/// <summary>
		/// Return the style context this style belongs to.
		/// </summary>
		/// <returns>The style context this style belongs to.</returns>
		public StyleContext GetContext() 
		{
			return m_Context;
		}

		/// <summary>
		/// Setup an attribute in style class. Only "legal attribute" could be setup. 
		/// </summary>
		/// <param name="name">The name of the attribute.</param>
		/// <param name="attVal">The value of the attribute.</param>
		public void SetAttribute(string name, object attVal) 
		{
			object oldv;
			// The base style serves as the registry of legal attribute names and their types. A
			// name the base has no value for is rejected, even if the name is valid elsewhere.
			object baseValue = m_Context.GetBaseStyle().GetAttribute(name);
			if (baseValue == null) 
			{
				throw new ArgumentException(LocalizationX.GetString("Invalid attribute name"));
			}

			// The new value's type must be the base value's type or derive from it. A null attVal
			// throws NullReferenceException here, not ArgumentException, so nulls cannot be stored
			// by this path.
			if (!baseValue.GetType().IsAssignableFrom(attVal.GetType()))
			{
				throw new ArgumentException(LocalizationX.GetString("Incompatible attribute value for") + " '" + name + "'");
			}

			// oldv is the value set on this style only, not the resolved one. It is null when the
			// attribute was inherited before the call.
			oldv = m_Atts[name];
			m_Atts[name] = attVal;
			// The event fires even when the new value equals the old one.
			NotifyChange(name, oldv, attVal);
		}

		/// <summary>
		/// Setup an attribute in style class. Only "legal attribute" could be setup. 
		/// </summary>
		/// <param name="sa"> Enums to represent a style attribute.</param>
		/// <param name="attVal">The value of the attribute.</param>
		public void SetAttribute(StyleAttributesEnum sa, object attVal) 
		{
			// The enum member's name is used as the attribute key, so enum names must match the
			// keys held in the base style.
			SetAttribute(sa.ToString(), attVal);
		}
		/// <summary>
		/// Resolve an attribute's name to it's value.
		/// 1. Try current style, if it exist return its value.
		/// 2. Try up level style, if it exist return up level style's value. 
		/// 3. Try base style, return base style's value.
		/// 4. If all the actions above can't find it, return null.
		/// </summary>
		/// <param name="name">Attribute's name.</param>
		/// <returns>The attribute's value.</returns>
		public object GetAttribute(string name) 
		{
			// A null in m_Atts counts as missing, so lookup falls through to the parent.
			// SetAttribute never stores null, so this only matters for values written directly
			// into m_Atts.
			object att = m_Atts[name];
			if (att != null) 
				return att;

			// The parent chain is walked recursively. A parent cycle would recurse without end,
			// and nothing in this class prevents one.
			if (m_Parent != null) 
				return m_Parent.GetAttribute(name);

			// A missing name yields null here because Hashtable returns null for an absent key.
			// This lookup reads the base's own table, not its GetAttribute, so the base's parent
			// is never consulted.
			return m_Context.GetBaseStyle().m_Atts[name];
		}

		/// <summary>
		/// Resolve an attribute's name to it's value.
		/// 1. Try current style, if it exist return its value.
		/// 2. Try up level style, if it exist return up level style's value. 
		/// 3. Try base style, return base style's value.
		/// 4. If all the actions above can't find it, return null.
		/// </summary>
		/// <param name="sa"> Enums to represent a style attribute.</param>
		/// <returns>The attribute's value.</returns>
		public object GetAttribute(StyleAttributesEnum sa) 
		{
			return GetAttribute(sa.ToString());
		}

		/// <summary>
		/// Indicate if a certain attribute has been setup in current style class.
		/// </summary>
		/// <param name="name">Attribute's name.</param>
		/// <returns>Indicate if the attribute has been setup in this style class.</returns>
		public bool HasAttribute(string name) 
		{
			return m_Atts.Contains(name);
		}
		
		/// <summary>
		/// Indicate if a certain attribute has been setup in current style class.
		/// </summary>
		/// <param name="sa"> Enums to represent a style attribute.</param>
		/// <returns>Indicate if the attribute has been setup in this style class.</returns>
		public bool HasAttribute(StyleAttributesEnum sa) 
		{
			return HasAttribute(sa.ToString());
		}

		/// <summary>
		/// Remove an attribute from current style class.
		/// </summary>
		/// <param name="name">The attribute's name.</param>
		public void RemoveAttribute(string name)
		{
			// Removing a key that is absent does not throw. The change event still fires, and both
			// old and new values in it are null whether or not the key was present.
			m_Atts.Remove(name); 
			NotifyChange(name, null, null );
		}

		/// <summary>
		/// Remove an attribute from current style class.
		/// </summary>
		/// <param name="sa"> Enums to represent a style attribute.</param>
		public void RemoveAttribute(StyleAttributesEnum sa)
		{
			RemoveAttribute(sa.ToString());
		}

		/// <summary>
		/// Clear all style attributes in this style.
		/// </summary>
		public void Clear() 
		{
			m_Atts.Clear();
			// The attribute name in the event is "clear", so handlers can tell a whole reset apart
			// from a single-attribute change.
			NotifyChange("clear", null, null );
		}

		/// <summary>
		///  Clear all style attributes in this style and dose not trigger event. 
		/// </summary>
		public void ClearQuietly() 
		{
			// No event is raised, so neither StyleChanged handlers nor the context learn of the
			// reset.
			m_Atts.Clear();
		}

		/// <summary>
		/// Enumerate all attributes in the current style class.
		/// </summary>
		/// <returns>All attributes in the current style.</returns>
		public ICollection GetAttributes() 
		{
			// This returns the live values view of this style's own attributes only, without
			// inherited ones. It has no keys, and it changes as the table changes.
			return m_Atts.Values;
		}

		/// <summary>
		/// Indicate if this style has attributes or not. Return 0 if there is no attribute.
		/// </summary>
		/// <returns>Return the number of attributes in this style.</returns>
		public int HasAttributes() 
		{
			// Despite the name this is a count, with 0 meaning no attributes are set on this style
			// itself.
			return m_Atts.Count;
		}

		/// <summary>
		/// Clone this style to a new one, or retain a snapshot of itself.
		/// </summary>
		/// <returns>The cloned style.</returns>
		public Style Clone() 
		{
			// The clone is made with the private constructor, so it has an empty name and skips
			// the name checks. It keeps the same parent and context, fires no change event, and a
			// second clone of the same style does not clash.
			Style style = new Style(m_Context, m_Parent);
			// Shallow copy of the table: the clone gets its own key set, so later Set/Remove on
			// either style do not affect the other, but the attribute value objects themselves are
			// shared.
			style.m_Atts = (Hashtable)m_Atts.Clone();
			return style;
		}

		private Style( StyleContext context, Style parent ) 
		{
			m_Context = context;
			m_Atts = new Hashtable();
			m_Name = "";
			m_Parent = parent;
		}

		/// <summary>
		///	Deep clone will take current style class fully, which contains all attributes and their value, 
		///	it dosen't contain parent style. So if you want to keep all style attributes deep clone will be
		///	the right choice. The result style contains all attributes, and its parent will be the base style.
		/// </summary>
		/// <returns>The attribute deep cloned style</returns>
		public Style DeepClone() 
		{
			// The result has no parent, so lookups fall straight to the base style. This is what
			// lets the result keep its values if the original parent changes later.
			Style result = new Style(m_Context, null);

			// Only keys the base style defines are walked. Each one is resolved through this
			// style, its parent chain and the base, so every value the base defines is copied.
			foreach (string key in m_Context.GetBaseStyle().m_Atts.Keys) 
			{
				// A value set on the base style itself is copied too, so the result no longer
				// tracks later changes to the base.
				result.m_Atts[key] = GetAttribute(key);
			}
			return result;
		}

		/// <summary>
		/// Apply the current style's specialized attributes to another style, which means all attributes that
		/// contained in the current style will be copied to the target style.
		/// </summary>
		/// <param name="s">The target style.</param>
		public void ApplySpecializedAttributes(Style s) 
		{
			// Values are written straight into the target's table. This skips the base-style type
			// check and sends no change event on the target, and it overwrites keys the target
			// already set.
			if (m_Atts.Count > 0)
			{
				foreach (object key in m_Atts.Keys)
				{
					s.m_Atts[key] = m_Atts[key];
				}
			}
		}

		internal int half(int num) 
		{
			return m_Context.half(num);
		}

		/// <summary>
		/// Render a certain style's border and content. w 
		/// </summary>
		/// <param name="g">System.Drawing.Graphics object that need to be rendered.</param>
		/// <param name="r">The size of the rectangle to draw</param>
		/// <param name="str">Text that need to be showed on the rectangle.</param>
		public void Render(Graphics g, Rectangle r, string str) 
		{
			m_Context.Render(this, g, r,str);
		}

		/// <summary>
		/// Render a certain style's border and content. w 
		/// </summary>
		/// <param name="g">System.Drawing.Graphics object that need to be rendered.</param>
		/// <param name="r">The size of the rectangle to draw</param>
		/// <param name="img">Image that need to be showed on the rectangle.</param>
		public void Render(Graphics g, Rectangle r, System.Drawing.Image img) 
		{
			m_Context.Render(this, g, r,img);
		}

		/// <summary>
		/// Render a certain style's border and content. 
		/// </summary>
		/// <param name="g">System.Drawing.Graphics object that need to be rendered.</param>
		/// <param name="r">The size of the rectangle to draw</param>
		/// <param name="str">Text that need to be showed on the rectangle.</param>
		/// <param name="img">Image that need to be showed on the rectangle.</param>
		public void Render(Graphics g, Rectangle r, string str, System.Drawing.Image img) 
		{
			m_Context.Render(this, g, r, str, img);
		}

		/// <summary>
		/// Render a certain style's border and content with orientation.
		/// </summary>
		/// <param name="g">System.Drawing.Graphics object that need to be rendered</param>
		/// <param name="r">The size of the rectangle to draw</param>
		/// <param name="str">Text that need to be showed on the rectangle</param>
		/// <param name="img">Image that need to be showed on the rectangle</param>
		/// <param name="orientationAngle">Rotate angle of the rectangle</param>
		public void Render(Graphics g, Rectangle r, string str, System.Drawing.Image img, double orientationAngle) 
		{
			m_Context.Render(this, g,r,str, img, orientationAngle);
		}

		/// <summary>
		/// Render a certain style's border and content with orientation.
		/// </summary>
		/// <param name="g">System.Drawing.Graphics object that need to be rendered</param>
		/// <param name="r">The size of the rectangle to draw</param>
		/// <param name="str">Text that need to be showed on the rectangle</param>
		/// <param name="img">Image that need to be showed on the rectangle</param>
		/// <param name="orientationAngle">Rotate angle of the rectangle</param>
		/// <param name="orientationPivot">The pivot point of rotation</param>
		public void Render(Graphics g, Rectangle r, string str, System.Drawing.Image img, double orientationAngle, PointF orientationPivot) 
		{
			m_Context.Render(this, g, r, str, img, orientationAngle, orientationPivot);
		}

		/// <summary>
		/// Render a certain style's border and content.
		/// </summary>
		/// <param name="g">System.Drawing.Graphics object that need to be rendered.</param>
		/// <param name="r">The size of the rectangle to draw</param>
		/// <param name="str">Text that need to be showed on the rectangle.</param>
		/// <param name="img">Image that need to be showed on the rectangle.</param>
		public void RenderContent(Graphics g, Rectangle r, string str, System.Drawing.Image img) 
		{
			m_Context.RenderContent(this, g, r,str, img);
		}

		/// <summary>
		/// Render only the border of the style, no content.
		/// </summary>
		/// <param name="g">System.Drawing.Graphics object that need to be rendered.</param>
		/// <param name="r">The position that need to render.</param>
		public void RenderBorder(Graphics g, Rectangle r) 
		{
			m_Context.RenderBorder(this, g, r);
		}

		/// <summary>
		/// Render a certain style's content ,no border.
		/// </summary>
		/// <param name="g">System.Drawing.Graphics object that need to be rendered.</param>
		/// <param name="r">The size of the rectangle to draw</param>
		/// <param name="str">Text that need to be showed on the rectangle.</param>
		/// <param name="img">Image that need to be showed on the rectangle.</param>
		public void RenderNoBorder(Graphics g, Rectangle r, string str, System.Drawing.Image img) 
		{
			m_Context.RenderNoBorder(this, g, r, str, img);
		}

		/// <summary>
		/// Calculate a certain style's width in a graphic.
		/// </summary>
		/// <param name="g">The graphic object that need to calculate.</param>
		/// <param name="str">Text in the certain style.</param>
		/// <param name="img">Image in the certain style.</param>
		/// <returns>the width of a certain style.</returns>
		public virtual int GetWidth(Graphics g, string str, System.Drawing.Image img)
		{
			return m_Context.GetWidth(this, g, str, img);
		}
		/// <summary>
		/// Calculate a certain style's width in a graphic. (Text Only).
		/// </summary>
		/// <param name="g">The graphic object that need to calculate.</param>
		/// <param name="str">Text in the certain style.</param>
		/// <returns>the width of a certain style.</returns>
		public virtual int GetWidth(Graphics g, string str)
		{
			// The casts select the context overload that takes a string and an image, passing null
			// for the part that is not measured.
			return m_Context.GetWidth(this, g, str, (System.Drawing.Image)null);
		}
		/// <summary>
		/// Calculate a certain style's width in a graphic. (Image Only).
		/// </summary>
		/// <param name="g">The graphic object that need to calculate.</param>
		/// <param name="img">Image in the certain style.</param>
		/// <returns>the width of a certain style.</returns>
		public virtual int GetWidth(Graphics g, System.Drawing.Image img)
		{
			return m_Context.GetWidth(this, g, (string)null, img);
		}
		/// <summary>
		/// Calculate a certain style's width in a graphic. With a specified height.
		/// </summary>
		/// <param name="g">The graphic object that need to calculate.</param>
		/// <param name="height">The height need to be used.</param>
		/// <param name="str">Text in the certain style.</param>
		/// <param name="img">Image in the certain style.</param>
		/// <returns>the width of a certain style.</returns>
		public virtual int GetWidth(Graphics g, int height, string str, System.Drawing.Image img)
		{
			return m_Context.GetWidth(this, g, height, str, img);
		}
		/// <summary>
		/// Calculate a certain style's width in a graphic. With a specified height.(Text Only)
		/// </summary>
		/// <param name="g">The graphic object that need to calculate.</param>
		/// <param name="height">The height need to be used.</param>
		/// <param name="str">Text in the certain style.</param>
		/// <returns>the width of a certain style.</returns>
		public virtual int GetWidth(Graphics g, int height, string str)
		{
			return m_Context.GetWidth(this, g, height, str, (System.Drawing.Image)null);
		}
		/// <summary>
		/// Calculate a certain style's width in a graphic. With a specified height.(Image Only)
		/// </summary>
		/// <param name="g">The graphic object that need to calculate.</param>
		/// <param name="height">The height need to be used.</param>
		/// <param name="img">Image in the certain style.</param>
		/// <returns>the width of a certain style.</returns>
		public virtual int GetWidth(Graphics g, int height, System.Drawing.Image img)
		{
			return m_Context.GetWidth(this, g, height, (string)null, img);
		}
		/// <summary>
		/// Calculate a certain style's height in a graphic. With a specified width.
		/// </summary>
		/// <param name="g">The graphic object that need to calculate.</param>
		/// <param name="wid">The width need to be used.</param>
		/// <param name="str">Text in the certain style.</param>
		/// <param name="img">Image in the certain style.</param>
		/// <returns>the height of a certain style.</returns>
		public virtual int GetHeight(Graphics g, int wid, string str, System.Drawing.Image img)
		{
			return m_Context.GetHeight(this, g, wid, str, img);
		}
		/// <summary>
		/// Calculate a certain style's height in a graphic. With a specified width. (Text only)
		/// </summary>
		/// <param name="g">The graphic object that need to calculate.</param>
		/// <param name="wid">The width need to be used.</param>
		/// <param name="str">Text in the certain style.</param>
		/// <returns>the height of a certain style.</returns>
		public virtual int GetHeight(Graphics g, int wid, string str)
		{
			return m_Context.GetHeight(this, g, wid, str, null);
		}

		/// <summary>
		/// Calculate a certain style's height in a graphic. With a specified width. (Image Only)
		/// </summary>
		/// <param name="g">The graphic object that need to calculate.</param>
		/// <param name="wid">The width need to be used.</param>
		/// <param name="img">Image in the certain style.</param>
		/// <returns>the height of a certain style.</returns>
		public virtual int GetHeight(Graphics g, int wid, System.Drawing.Image img)
		{
			return m_Context.GetHeight(this, g, wid, null, img);
		}

		/// <summary>
		/// Get the total size that the given style and content will take when rendered.
		/// </summary>
		/// <param name="g">The target graphics object.</param>
		/// <param name="sz">The size.</param>
		/// <param name="str">The string that will fit at the center of the given size.</param>
		/// <param name="img">The image that will fit at the center of the given size.</param>
		/// <returns>The actual size</returns>
		public virtual SizeF GetSize(Graphics g, SizeF sz, string str, System.Drawing.Image img)
		{
			return m_Context.GetSize(this, g, sz, str, img);
		}

		/// <summary>
		/// Get the total size that the given style and content will take when rendered.
		/// </summary>
		/// <param name="g">The target graphics object.</param>
		/// <param name="sz">The size.</param>
		/// <param name="str">The string that will fit at the center of the given size.</param>
		/// <returns>The actual size</returns>
		public virtual SizeF GetSize(Graphics g, SizeF sz, string str)
		{
			return m_Context.GetSize(this, g, sz, str, null);
		}
		/// <summary>
		/// Get the total size that the given style and content will take when rendered.
		/// </summary>
		/// <param name="g">The target graphics object.</param>
		/// <param name="sz">The size.</param>
		/// <param name="img">The image that will fit at the center of the given size.</param>
		/// <returns>The actual size</returns>
		public virtual SizeF GetSize(Graphics g, SizeF sz, System.Drawing.Image img)
		{
			return m_Context.GetSize(this, g, sz, null, img);
		}

		/// <summary>
		/// Get the width of text and image in certain style.
		/// </summary>
		/// <param name="g">System.Drawing.Graphics object that want to calculate.</param>
		/// <param name="str">Text content to be calculated.</param>
		/// <param name="img">Image to be calculated.</param>
		/// <returns>The width of the content(text and image).</returns>
		public virtual int GetContentWidth(Graphics g, string str, System.Drawing.Image img)
		{
			return m_Context.GetContentWidth(this, g, str, img);
		}

		/// <summary>
		/// Get the width of text and image in certain style.
		/// </summary>
		/// <param name="g">System.Drawing.Graphics object that want to calculate.</param>
		/// <param name="height">The height of the content container.</param>
		/// <param name="str">Text content to be calculated.</param>
		/// <param name="img">Image to be calculated.</param>
		/// <returns>The width of the content(text and image).</returns>
		public virtual int GetContentWidth(Graphics g, int height, string str, System.Drawing.Image img)
		{
			return m_Context.GetContentWidth(this, g, height, str, img);
		}

		/// <summary>
		/// Get the height of text and image in certain style.
		/// </summary>
		/// <param name="g">System.Drawing.Graphics object that want to calculate.</param>
		/// <param name="wid">The width of the content container.</param>
		/// <param name="str">Text content to be calculated.</param>
		/// <param name="img">Image to be calculated.</param>
		/// <returns>The height of the content(text and image).</returns>
		public virtual int GetContentHeight(Graphics g, int wid, string str, System.Drawing.Image img)
		{
			return m_Context.GetContentHeight(this, g, wid, str, img);
		}
		/// <summary>
		/// Get the size of text and image in certain style.
		/// </summary>
		/// <param name="g">The target graphics object.</param>
		/// <param name="sz">The size.</param>
		/// <param name="str">The string that will fit at the center of the given size.</param>
		/// <param name="img">The image that will fit at the center of the given size.</param>
		/// <returns>The actual size of the content (text and image).</returns>
		public virtual SizeF GetContentSize(Graphics g, SizeF sz, string str, System.Drawing.Image img)
		{
			return m_Context.GetContentSize(this, g, sz, str, img);
		}
		/// <summary>
		/// Calculate the inner most position in certain style.
		/// </summary>
		/// <param name="r">The calculated total rectangle.</param>
		/// <returns>System.Drawing.Rectangle which represents the inner most rect in certain style.</returns>
		public virtual Rectangle GetInnermostRect(Rectangle r)
		{
			return m_Context.GetInnermostRect(this, r);
		}

		/// <summary>
		/// Get the general alignment in certain style based on input string.
		/// </summary>
		/// <param name="str">The string that need to calculate the align.</param>
		/// <returns>Text align(AlignHorzEnum.Far means right adjustment,AlignHorzEnum.Near means left adjustment)</returns>
		public virtual AlignHorzEnum GetGeneralAlignment(string str)
		{
			// Only Far maps to Far. Any other StringAlignment, including Center, is reported as
			// Near.
			if (m_Context._getGeneralAlignment( str) == StringAlignment.Far)
				return AlignHorzEnum.Far;
			else
				return AlignHorzEnum.Near;
		}

		/// <summary>
		/// Get the string format in certain style based on input string.
		/// </summary>
		/// <param name="str">Text to be calculated.</param>
		/// <param name="g">System.Drawing.Graphics object.</param>
		/// <param name="f">System.Drawing.Font.</param>
		/// <returns>System.Draiwng.StringFormat object</returns>
		public StringFormat GetStringFormat(string str, Graphics g, Font f)
		{
			return m_Context.GetStringFormat(this, str, g, f);
		}

		public override string ToString()
		{
			// Clones have an empty name, so they print as "{Style: }".
			return "{Style: "+this.GetName()+"}";
		}
	}
}
