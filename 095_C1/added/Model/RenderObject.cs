// The render objects of the document model (the tree under C1Document.Body), written from their callers:
// DocumentBody, RenderArea, PageLayout(s), the fragments, the document sources, the export filters.
// The layout into pages is a document source's (a report engine, the SSRS import...) or, for a document made in
// code, C1DocumentLayout's (added/Layout): both create C1Page objects whose fragments point back to these objects.
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace C1.Win.Document
{
    /// <summary>
    /// An owner of render objects that can find one by name (the document, a page layout...).
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IRenderObjectOwner
    {
        /// <summary>
        /// Returns the first render object with the given name (searched recursively), or null.
        /// </summary>
        RenderObject FindRenderObject(string name);
    }

    /// <summary>
    /// The position of a render object: its left (X) and top (Y) within the parent, its width and height. An object
    /// without one (null) is laid out in the flow of its parent.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class C1Position
    {
        public C1Position(Unit x, Unit y, Unit width, Unit height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public Unit X { get; set; }

        public Unit Y { get; set; }

        public Unit Width { get; set; }

        public Unit Height { get; set; }
    }

    /// <summary>
    /// The base of all the objects that make up a document's content.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class RenderObject : DocumentObject, IRenderObjectOwner, IDocumentObjectOwner
    {
        private C1Position _position;
        private C1Hyperlink _hyperlink;
        private string _bookmark;
        private string _toolTip;
        private int _zOrder;
        private object _tag;
        private SpecialInfo _specialInfo;
        private LayoutBreak _layoutBreak;
        private BordersSplitMode _bordersSplitHorzMode;
        private BordersSplitMode _bordersSplitVertMode;
        private object _renderingCache;

        /// <summary>
        /// Gets or sets the position and size of the object.
        /// </summary>
        public C1Position Position
        {
            get { return _position; }
            set { _position = value; }
        }

        /// <summary>
        /// Gets the render object that contains this one, or null for a top object.
        /// </summary>
        public RenderObject Parent
        {
            get
            {
                // The owner of a child is the child collection; the collection's owner is the parent.
                object owner = base.Owner;
                while (owner != null)
                {
                    RenderObject ro = owner as RenderObject;
                    if (ro != null)
                        return ro;
                    IOwnedObject owned = owner as IOwnedObject;
                    if (owned == null)
                        break;
                    owner = owned.Owner;
                }
                return null;
            }
        }

        /// <summary>
        /// Gets or sets the hyperlink of the object.
        /// </summary>
        public C1Hyperlink Hyperlink
        {
            get { return _hyperlink; }
            set { _hyperlink = value; }
        }

        /// <summary>
        /// Gets or sets the bookmark (link target name) of the object.
        /// </summary>
        public string Bookmark
        {
            get { return _bookmark; }
            set { _bookmark = value; }
        }

        /// <summary>
        /// Gets or sets the tool tip shown over the object.
        /// </summary>
        public string ToolTip
        {
            get { return _toolTip; }
            set { _toolTip = value; }
        }

        /// <summary>
        /// Gets or sets the z-order of the object among its siblings; negative values are drawn under the others.
        /// </summary>
        public int ZOrder
        {
            get { return _zOrder; }
            set { _zOrder = value; }
        }

        /// <summary>
        /// Gets or sets arbitrary data of the user.
        /// </summary>
        public object Tag
        {
            get { return _tag; }
            set { _tag = value; }
        }

        /// <summary>
        /// Gets or sets the special rendering information (page number formats...).
        /// </summary>
        public SpecialInfo SpecialInfo
        {
            get { return _specialInfo; }
            set { _specialInfo = value; }
        }

        /// <summary>
        /// Gets or sets the breaks inserted before or after the object.
        /// </summary>
        public LayoutBreak LayoutBreak
        {
            get { return _layoutBreak; }
            set { _layoutBreak = value; }
        }

        /// <summary>
        /// Gets or sets how borders are drawn where the object is split horizontally between pages.
        /// </summary>
        public BordersSplitMode BordersSplitHorzMode
        {
            get { return _bordersSplitHorzMode; }
            set { _bordersSplitHorzMode = value; }
        }

        /// <summary>
        /// Gets or sets how borders are drawn where the object is split vertically between pages.
        /// </summary>
        public BordersSplitMode BordersSplitVertMode
        {
            get { return _bordersSplitVertMode; }
            set { _bordersSplitVertMode = value; }
        }

        /// <summary>
        /// Gets or sets the cache the drawing code keeps for this object between draws.
        /// </summary>
        public object RenderingCache
        {
            get { return _renderingCache; }
            set { _renderingCache = value; }
        }

        /// <summary>
        /// Drops the drawing cache.
        /// </summary>
        public virtual void ClearCache()
        {
            _renderingCache = null;
        }

        /// <summary>
        /// Gets whether the object has child objects.
        /// </summary>
        public virtual bool HasChildObjects
        {
            get { return false; }
        }

        /// <summary>
        /// Gets the child objects, or null for an object that has none.
        /// </summary>
        public virtual RenderObjectCollection ChildObjects
        {
            get { return null; }
        }

        /// <summary>
        /// Returns the first descendant with the given name (depth first), or null.
        /// </summary>
        public RenderObject FindChildObject(string name)
        {
            if (!HasChildObjects)
                return null;
            foreach (RenderObject child in ChildObjects)
            {
                if (child.Name == name)
                    return child;
                RenderObject found = child.FindChildObject(name);
                if (found != null)
                    return found;
            }
            return null;
        }

        RenderObject IRenderObjectOwner.FindRenderObject(string name)
        {
            if (Name == name)
                return this;
            return FindChildObject(name);
        }

        public override void AssignFrom(object source)
        {
            base.AssignFrom(source);
            RenderObject ro = source as RenderObject;
            if (ro != null)
            {
                Name = ro.Name;
                _position = ro._position;
                _hyperlink = ro._hyperlink;
                _bookmark = ro._bookmark;
                _toolTip = ro._toolTip;
                _zOrder = ro._zOrder;
                _tag = ro._tag;
                _specialInfo = ro._specialInfo;
                _layoutBreak = ro._layoutBreak;
                _bordersSplitHorzMode = ro._bordersSplitHorzMode;
                _bordersSplitVertMode = ro._bordersSplitVertMode;
            }
        }
    }

    /// <summary>
    /// The child objects of a render object.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class RenderObjectCollection : DocumentObjectCollection<RenderObject>
    {
    }

    /// <summary>
    /// A render object that holds other render objects.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class RenderContainer : RenderObject
    {
        private RenderObjectCollection _children;

        protected override void Init()
        {
            _children = new RenderObjectCollection();
            _children.Owner = this;
            base.Init();
        }

        public override bool HasChildObjects
        {
            get { return _children.Count > 0; }
        }

        public override RenderObjectCollection ChildObjects
        {
            get { return _children; }
        }

        public override void AssignFrom(object source)
        {
            base.AssignFrom(source);
            RenderContainer rc = source as RenderContainer;
            if (rc != null)
                _children.AssignFrom(rc._children);
        }

        public override void Clear()
        {
            base.Clear();
            _children.Clear();
        }
    }

    /// <summary>
    /// A section of the document: its content and the page layouts (size, margins, header, footer) of its pages.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class RenderSection : RenderContainer
    {
        private PageLayouts _pageLayouts;

        protected override void Init()
        {
            _pageLayouts = new PageLayouts();
            _pageLayouts.Owner = this;
            base.Init();
        }

        public override object CreateSame()
        {
            return new RenderSection();
        }

        public override void AssignFrom(object source)
        {
            base.AssignFrom(source);
            RenderSection rs = source as RenderSection;
            if (rs != null)
                _pageLayouts.AssignFrom(rs._pageLayouts);
        }

        /// <summary>
        /// Gets the page layouts of the section's pages.
        /// </summary>
        public PageLayouts PageLayouts
        {
            get { return _pageLayouts; }
        }
    }

    /// <summary>
    /// The sections of the document body.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class RenderSectionCollection : RenderObjectCollection
    {
        /// <summary>
        /// Gets the section at the given index.
        /// </summary>
        public new RenderSection this[int index]
        {
            get { return (RenderSection)base[index]; }
        }
    }
}
