namespace C1.Win.FlexGrid.Util.Styles
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
#if GRIDBLOCKS
    using C1.Win.FlexGridBlocks;
#elif C1REPORT
    using C1.Win.C1Report;
#else
    using C1.Win.FlexGrid.Util;
#endif

    // flex grid style - attributes and context
    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class Style
    {
        //------------------------------------------------------------
        #region ** fields

        internal StyleContext _context;          // style rendering context
        internal String _name;              // style name
        internal Style _parent;             // style inheritance
        internal Hashtable _atts;           // style attributes
        private Boolean _drawBackImage;
        #endregion

        //------------------------------------------------------------
        #region ** ctor, init

        // ctor (defined externally)
        internal Style(String name)
        {
            CheckNameLength(name);
            CheckNameExistance(_context, name);
            _name = name;
        }

        // ctor (reconstruct from XML)
        private Style(StyleContext context, Style parent)
        {
            CheckContext(context);
            CheckParent(context, parent);
            InitStyle(context, parent);
        }

        // ctor (from style map)
        internal Style(StyleContext context, String name, Style parent)
        {
            CheckContext(context);
            CheckNameLength(name);
            CheckNameExistance(context, name);
            CheckParent(context, parent);
            InitStyle(context, parent);
            _name = name;
        }

        // initialize style
        void InitStyle(StyleContext context, Style parent)
        {
            _context = context;
            _parent = parent;
            _atts = new Hashtable();
        }

        // validation of context parameter
        void CheckContext(StyleContext context)
        {
            if (context == null)
            {
                throw new ArgumentException("Invalid style context (null).");
            }
        }

        // validation of name parameter
        void CheckNameLength(String name)
        {
            if (String.IsNullOrEmpty(name))
            {
                throw new ArgumentException("Invalid style name (null or empty).");
            }
        }
        void CheckNameExistance(StyleContext context, String name)
        {
            if (context != null && context.HasStyle(name))
            {
                throw new ArgumentException("Style is already defined.", name);
            }
        }

        // validation of parent parameter
        void CheckParent(StyleContext context, Style parent)
        {
            if (parent != null && parent.GetContext() != context)
            {
                throw new ArgumentException("Invalid parent style (null or different context).");
            }
        }
        #endregion

        //------------------------------------------------------------
        #region ** public methods

        // deep clone of this style (copy parent, attributes, etc...)
        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Style DeepClone(bool notify = true)
        {
            var s = new Style(_context, _parent);
            s.MergeWith(this, notify);
            return s;
        }

        // access to attribute hashtable
        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Hashtable GetAttributeHashTable()
        {
            return _atts;
        }
        #endregion

        //------------------------------------------------------------
        #region ** internal methods

        // get context
        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public StyleContext GetContext()
        {
            return _context;
        }

        // set context
        internal void SetContext(StyleContext context)
        {
            CheckContext(context);
            CheckNameExistance(context, _name);
            CheckParent(context, _parent);
            _context = context;
            InitStyle(_context, _parent);
        }

        // get name
        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public String GetName()
        {
            return _name;
        }

        // get parent
        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Style GetParent()
        {
            return _parent;
        }

        // set name
        internal bool SetName(String newName)
        {
            return _context.RenameStyle(this, newName);
        }

        // set parent style
        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Style SetParent(Style parent, bool notify)
        {
            if (IsValidParent(parent))
            {
                _parent = parent;
            }
            if (notify)
                _context.NotifyChange(this);

            return this;
        }
        internal Style SetParent(Style parent)
        {
            return SetParent(parent, true);
        }

        // clone: same parent, shares the attribute table with this style
        internal Style Clone()
        {
            var s = new Style(_context, _parent);
            s._atts = _atts;
            return s;
        }

        // check whether the specified style is a valid parent for this style
        internal bool IsValidParent(Style parent)
        {
            if (parent == null)
            {
                return true;
            }
            for (var p = parent; p != null; p = p.GetParent())
            {
                if (p == this)
                {
                    return false;
                }
            }
            return true;
        }
        #endregion

        //------------------------------------------------------------
        #region ** attribute access

        // set attribute
        public void SetAttribute(String name, Object attVal, bool notify = true)
        {
            if (_context.GetBaseStyle() == this 
                && !_atts.Contains(name))
            {
                _atts.Add(name, attVal);
                _context.NotifyChange(this);
                return;
            }
            // check if it's a change
            if (Equals(attVal, _atts[name]))
            {
                return;
            }
            _atts[name] = attVal;
            // notify context
            if (notify)
            {
                _context.NotifyChange(this);
            }
        }

        // get attribute (merge with parent and base)
        public Object GetAttribute(String name)
        {
            // lookup this style's attributes
            var val = _atts[name];
            if (val != null)
            {
                return val;
            }

            // not found here, check parent
            if (_parent != null)
            {
                return _parent.GetAttribute(name);
            }

            // not found here, return default (from base style)
            if (name == "Font" && !_context._baseStyle.HasAttribute("Font"))
            {
                return _context.DefaultFont;
            }
            return _context._baseStyle._atts[name];
        }

        // check attribute (does not merge with parent or base)
        public bool HasAttribute(String name)
        {
            return _atts.Contains(name);
        }

        // check attribute (multiple lookup)
        internal bool HasAttribute(String name, bool checkParent)
        {
            return HasAttribute(name) || checkParent && _parent != null && _parent.HasAttribute(name, true);
        }

        // remove attribute
        internal void RemoveAttribute(String name)
        {
            _atts.Remove(name);
            _context.NotifyChange(this);
        }
        public void Clear()
        {
            _atts.Clear();
            _context.NotifyChange(this);
        }

        // check if there are any explicit attributes in this style
        internal bool IsEmpty()
        {
            return _atts.Count == 0;
        }

        // access to all attribute names
        internal ICollection GetAttributes()
        {
            return _atts.Keys;
        }

        // merge this style with a source style, overwriting attributes in the destination style
        internal void MergeWith(Style src, bool notify = true)
        {
            foreach (var name in src._atts.Keys)
            {
                // just overwrite the destination values
                _atts[name] = src._atts[name];
            }

            // notify container style that content changed
            if (notify)
                _context.NotifyChange(this);
        }
        #endregion

        //------------------------------------------------------------
        #region ** render
        
        internal void Render(Graphics g, Rectangle rc, String str, String search, Int32 startSearchIndex, Image img, RenderFlags flags, Sparkline sparkline, bool drawTopEdge = false)
        {
            _context.Render(this, g, rc, str, search, startSearchIndex, img, flags, sparkline, drawTopEdge);
        }
        internal void Render(Graphics g, Rectangle rc, String str, Image img, RenderFlags flags)
        {
            Render(g, rc, str, null, -1, img, flags, null);
        }
        internal void Render(Graphics g, Rectangle rc, String str, Image img)
        {
            Render(g, rc, str, null, -1, img, RenderFlags.All, null);
        }
        internal void Render(Graphics g, Rectangle rc, String str)
        {
            Render(g, rc, str, null, -1, null, RenderFlags.All, null);
        }
        internal void Render(Graphics g, Rectangle rc, Image img)
        {
            Render(g, rc, null, null, -1, img, RenderFlags.All, null);
        }
        internal void RenderContent(Graphics g, Rectangle rc, String str, Image img)
        {
            _context.RenderContent(this, g, rc, str, null, -1, img);
        }
        internal Int32 GetWidth(Graphics g, Boolean forceGDIP, String str, Image img)
        {
            return _context.GetWidth(this, g, forceGDIP, str, img);
        }
        internal Int32 GetWidth(Graphics g, String str, Image img)
        {
            return _context.GetWidth(this, g, false, str, img);
        }
        internal Int32 GetWidth(Graphics g, String str)
        {
            return _context.GetWidth(this, g, false, str, null);
        }
        internal Int32 GetWidth(Graphics g, Image img)
        {
            return _context.GetWidth(this, g, false, null, img);
        }
        internal Int32 GetHeight(Graphics g, Int32 wid, String str, Image img, Boolean measureSymbol, out int symbolRight)
        {
            return _context.GetHeight(this, g, wid, str, img, measureSymbol, out symbolRight);
        }
        internal Int32 GetHeight(Graphics g, Int32 wid, String str, Image img)
        {
            return _context.GetHeight(this, g, wid, str, img);
        }
        internal Int32 GetHeight(Graphics g, Int32 wid, String str)
        {
            return _context.GetHeight(this, g, wid, str, null);
        }
        internal Int32 GetHeight(Graphics g, Int32 wid, Image img)
        {
            return _context.GetHeight(this, g, wid, null, img);
        }
        internal Rectangle GetContentRectangle(Rectangle r)
        {
            return _context.GetContentRectangle(this, r);
        }
        internal Rectangle GetImageRectangle(Rectangle r, Image img)
        {
            return _context.GetImageRectangle(this, r, img);
        }
        internal Rectangle GetTextRectangle(Rectangle r, Image img)
        {
            return RenderUtils.GetTextRectangle(this, r, img, _context.Rtl);
        }
        internal StringFormat GetStringFormat()
        {
            _context.UpdateStringFormat(this, string.Empty, false);
            return _context._format;
        }
        #endregion

        //------------------------------------------------------------
        #region ** object model

        internal static bool FontEquals(Font font, Font other)
        {
            return Equals(font, other);
        }

        internal Boolean DrawBackImage
        {
            get
            {
                return _drawBackImage;
            }
            set
            {
                _drawBackImage = value;
            }
        }

        #endregion
    }
}
