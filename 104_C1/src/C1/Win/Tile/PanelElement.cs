namespace C1.Win.Tile
{
    using System;
    using System.ComponentModel;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Xml;
    using Localization;
    using System.Windows.Forms;

    /// <summary>
    /// Represents a panel element placed in the <see cref="Tile"/>.
    /// </summary>
    [DefaultProperty("Children")]
    public class PanelElement : BaseElement, IElementCollectionOwner
    {
        ElementCollection _children;
        LayoutOrientation _orientation;
        DockStyle _dock;
        Padding _padding = Const.DefaultPanelPadding;
        int _childSpacing = 5;

        Color _backColor = Color.Empty;
        BackColorSelector _backColorSelector = BackColorSelector.Unbound;
        bool _visible = true;
        IntValueSelector _visibleSelector = IntValueSelector.Unbound;

        /// <summary>
        /// Initializes a new instance of the <see cref="PanelElement"/>.
        /// </summary>
        public PanelElement()
        {
            _children = new ElementCollection(this);
        }

        /// <summary>
        /// Provides methods for releasing resources, used by the <see cref="PanelElement" />.
        /// </summary>
        /// <param name="disposing">
        /// ﻿<b>true</b> to release both managed and unmanaged resources; <b>false</b> to release only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
                _children.Clear(true);
            }
        }
        internal override string GetXmlNodeName()
        {
            return "panelElement";
        }

        internal override void LoadAttributes(XmlNode node)
        {
            base.LoadAttributes(node);

            Visible = C1.Framework.XmlUtil.Read(node, "visible", true);
            string s = C1.Framework.XmlUtil.Read(node, "visibleSelector", string.Empty);
            if (s.Length > 0)
            {
                VisibleSelector = (IntValueSelector)Enum.Parse(typeof(IntValueSelector), s);
            }
            else
            {
                VisibleSelector = IntValueSelector.Unbound;
            }

            s = C1.Framework.XmlUtil.Read(node, "orientation", string.Empty);
            if (s.Length > 0)
            {
                Orientation = (LayoutOrientation)Enum.Parse(typeof(LayoutOrientation), s);
            }
            else
            {
                Orientation = LayoutOrientation.Horizontal;
            }

            ChildSpacing = C1.Framework.XmlUtil.Read(node, "childSpacing", 5);

            s = C1.Framework.XmlUtil.Read(node, "backColor", string.Empty);
            if (s.Length > 0)
            {
                BackColor = Util.ParseColor(s);
            }
            else
            {
                ResetBackColor();
            }
            s = C1.Framework.XmlUtil.Read(node, "backColorSelector", string.Empty);
            if (s.Length > 0)
            {
                BackColorSelector = (BackColorSelector)Enum.Parse(typeof(BackColorSelector), s);
            }
            else
            {
                BackColorSelector = BackColorSelector.Unbound;
            }

            s = C1.Framework.XmlUtil.Read(node, "padding", string.Empty);
            if (s.Length > 0)
            {
                System.ComponentModel.TypeConverter c = TypeDescriptor.GetConverter(typeof(Padding));
                Padding = (Padding)c.ConvertFromString(null, System.Globalization.CultureInfo.InvariantCulture, s);
            }
            else
            {
                ResetPadding();
            }

            s = C1.Framework.XmlUtil.Read(node, "dock", string.Empty);
            if (s.Length > 0)
            {
                Dock = (DockStyle)Enum.Parse(typeof(DockStyle), s);
            }
            else
            {
                Dock = DockStyle.None;
            }
        }

        internal override void LoadElements(XmlNode node)
        {
            base.LoadElements(node);

            Children.Clear(true);
            Util.LoadElements(node, Children, "children");
        }

        internal override void SaveAttributes(XmlWriter writer)
        {
            base.SaveAttributes(writer);

            C1.Framework.XmlUtil.Write(writer, "visible", Visible, true);
            if (VisibleSelector != IntValueSelector.Unbound)
            {
                writer.WriteAttributeString("visibleSelector", VisibleSelector.ToString());
            }

            if (Orientation != LayoutOrientation.Horizontal)
            {
                writer.WriteAttributeString("orientation", Orientation.ToString());
            }

            C1.Framework.XmlUtil.Write(writer, "childSpacing", ChildSpacing, 5);

            if (ShouldSerializeBackColor())
            {
                writer.WriteAttributeString("backColor", Util.FormatColor(BackColor));
            }
            if (BackColorSelector != BackColorSelector.Unbound)
            {
                writer.WriteAttributeString("backColorSelector", BackColorSelector.ToString());
            }

            if (ShouldSerializePadding())
            {
                string s = TypeDescriptor.GetConverter(typeof(Padding)).ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, Padding);
                writer.WriteAttributeString("padding", s);
            }

            if (Dock != DockStyle.None)
            {
                writer.WriteAttributeString("dock", Dock.ToString());
            }
        }

        internal override void SaveElements(XmlWriter writer)
        {
            base.SaveElements(writer);

            if (ShouldSerializeChildren())
            {
                writer.WriteStartElement("children");

                foreach (BaseElement element in Children)
                {
                    element.Save(writer);
                }

                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// When overridden in the derived class creates new instance.
        /// </summary>
        /// <returns>The element.</returns>
        protected override BaseElement CreateInstance()
        {
            return new PanelElement();
        }
        /// <summary>
        /// When overridden in the derived class copies settings from another instance.
        /// </summary>
        /// <param name="element">An instance to be cloned.</param>
        protected override void CopySettingsFrom(BaseElement element)
        {
            base.CopySettingsFrom(element);

            PanelElement pe = (PanelElement)element;
            _padding = pe._padding;
            _orientation = pe._orientation;
            _childSpacing = pe._childSpacing;
            _backColor = pe._backColor;
            _backColorSelector = pe._backColorSelector;
            _dock = pe._dock;
            _visible = pe._visible;
            _visibleSelector = pe._visibleSelector;
            
            foreach (BaseElement e in pe._children)
            {
                _children.Add((BaseElement)e.Clone());
            }
        }

        #region IElementCollectionOwner

        Template IElementCollectionOwner.GetTemplate()
        {
            if (Owner != null)
                return Owner.GetTemplate();
            return null;
        }

        ElementCollection IElementCollectionOwner.GetElements()
        {
            return _children;
        }

        void IElementCollectionOwner.Invalidate()
        {
            if (_visible || _visibleSelector != IntValueSelector.Unbound)
                Invalidate();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Indicates whether the element is visible.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("PanelElement.Visible", "Indicates whether the panel element is visible.")]
        [DefaultValue(true)]
        public bool Visible
        {
            get
            {
                return _visible;
            }
            set
            {
                if (_visible != value)
                {
                    _visible = value;
                    if (_visibleSelector == IntValueSelector.Unbound)
                        Invalidate();
                }
            }
        }

        /// <summary>
        /// Specifies which property of a Tile determines the element's visibility.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("PanelElement.VisibleSelector", "Specifies which property of a Tile is checked to determine whether the panel is visible.")]
        [DefaultValue(IntValueSelector.Unbound)]
        public IntValueSelector VisibleSelector
        {
            get
            {
                return _visibleSelector;
            }
            set
            {
                if (_visibleSelector != value)
                {
                    _visibleSelector = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// The collection of child elements inside panel.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("PanelElement.Children", "The collection of child elements contained in this panel element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [System.ComponentModel.Editor("C1.Win.Tile.Design.ElementCollectionEditor, C1.Win.TileControl.6.Design", typeof(System.Drawing.Design.UITypeEditor))]
        public ElementCollection Children
        {
            get
            {
                return _children;
            }
        }

        /// <summary>
        /// Determines whether to persist the <see cref="Children"/> property.
        /// </summary>
        /// <returns>
        /// ﻿<b>true</b> if the <see cref="Children"/> property should be persisted; otherwise <b>false</b>.
        /// </returns>
        /// <remarks>This method supports the product infrastructure and is not intended to be used directly from your code.</remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeChildren()
        {
            return (_children.Count > 0);
        }

        /// <summary>
        /// Indicates whether the child elements are laid out horizontally or vertically.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("PanelElement.Orientation", "Indicates whether the child elements are arranged horizontally or vertically.")]
        [DefaultValue(LayoutOrientation.Horizontal)]
        public LayoutOrientation Orientation
        {
            get
            {
                return _orientation;
            }
            set
            {
                if (_orientation != value)
                {
                    _orientation = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Specifies the amount of space between the child elements.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("PanelElement.ChildSpacing", "Specifies the amount of space between child elements.")]
        [DefaultValue(5)]
        public int ChildSpacing
        {
            get
            {
                return _childSpacing;
            }
            set
            {
                if (value < 0)
                    Util.ConstraintGE("ChildSpacing", value, 0);
                if (value > 10000)
                    Util.ConstraintLE("ChildSpacing", value, 10000);
                if (_childSpacing != value)
                {
                    _childSpacing = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Specifies the background color of the panel element.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("PanelElement.BackColor", "Specifies the background color of the panel element.")]
        [Localizable(true)]
        public Color BackColor
        {
            get
            {
                return _backColor;
            }
            set
            {
                if (_backColor != value)
                {
                    _backColor = value;
                    if (_backColorSelector == BackColorSelector.Unbound)
                        Invalidate();
                }
            }
        }

        /// <summary>
        /// Determines whether to persist the <see cref="BackColor"/> property.
        /// </summary>
        /// <returns>
        /// ﻿<b>true</b> if the <see cref="BackColor"/> property should be persisted; otherwise <b>false</b>.
        /// </returns>
        /// <remarks>This method supports the product infrastructure and is not intended to be used directly from your code.</remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeBackColor()
        {
            return !BackColor.IsEmpty;
        }

        /// <summary>
        /// Resets the BackColor property to its default value.
        /// </summary>
        public void ResetBackColor()
        {
            BackColor = Color.Empty;
        }

        /// <summary>
        /// Specifies which property of a Tile object behaves as the source of background color.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("PanelElement.BackColorSelector", "Specifies which property of a Tile object behaves as the source of background color.")]
        [DefaultValue(BackColorSelector.Unbound)]
        public BackColorSelector BackColorSelector
        {
            get
            {
                return _backColorSelector;
            }
            set
            {
                if (_backColorSelector != value)
                {
                    _backColorSelector = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Interior space of the panel element.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("PanelElement.Padding", "The interior spacing of the panel element.")]
        [Localizable(true)]
        public Padding Padding
        {
            get
            {
                return _padding;
            }
            set
            {
                if (_padding != value)
                {
                    _padding = value;
                    Invalidate();
                }
            }
        }
        internal void SetPaddingInt(Padding padding)
        {
            _padding = padding;
        }

        /// <summary>
        /// Determines whether to persist the <see cref="Padding"/> property.
        /// </summary>
        /// <returns>
        /// ﻿<b>true</b> if the <see cref="Padding"/> property should be persisted; otherwise <b>false</b>.
        /// </returns>
        /// <remarks>This method supports the product infrastructure and is not intended to be used directly from your code.</remarks>
        protected bool ShouldSerializePadding()
        {
            return !Padding.Equals(Const.DefaultPanelPadding);
        }

        /// <summary>
        /// Resets the Padding property to its default value.
        /// </summary>
        public void ResetPadding()
        {
            Padding = Const.DefaultPanelPadding;
        }

        /// <summary>
        /// Specifies which borders of panel are docked to its parent element.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("PanelElement.Dock", "Specifies which panel borders are docked to its parent element.")]
        [DefaultValue(DockStyle.None)]
        public DockStyle Dock
        {
            get
            {
                return _dock;
            }
            set
            {
                if (_dock != value)
                {
                    _dock = value;
                    Invalidate();
                }
            }
        }

        #endregion

        #region Internal Methods

        internal override void Scale(float k)
        {
            base.Scale(k);

            int l = _padding.Left;
            int r = _padding.Right;
            int t = _padding.Top;
            int b = _padding.Bottom;
            Util.Scale(k, ref l);
            Util.Scale(k, ref r);
            Util.Scale(k, ref t);
            Util.Scale(k, ref b);
            _padding = new Padding(l, t, r, b);
            Util.Scale(k, ref _childSpacing);

            foreach (BaseElement element in _children)
            {
                element.Scale(k);
            }
        }
        internal void ClearImageCache()
        {
            foreach (BaseElement element in _children)
            {
                ImageElement ie = element as ImageElement;
                if (ie != null)
                {
                    ie.ClearCache();
                    continue;
                }
                PanelElement pe = element as PanelElement;
                if (pe != null)
                {
                    pe.ClearImageCache();
                    continue;
                }
            }
        }
        internal override void Render(Graphics g, Tile tile)
        {
            Color backcolor = GetBackColor(tile);
            if (!backcolor.IsEmpty)
            {
                SolidBrush b = new SolidBrush(backcolor);
                g.FillRectangle(b, X, Y, Width, Height);
                b.Dispose();
            }

            foreach (BaseElement element in _children)
            {
                if (element.Width > 0 && element.Height > 0)
                    element.Render(g, tile);
            }
        }
        internal void LayoutDocked(Graphics g, Tile tile, ref Rectangle dockRect)
        {
            if (dockRect.Width <= 0 || dockRect.Height <= 0 || !GetVisible(tile))
            {
                Width = 0;
                Height = 0;
                return;
            }

            List<BaseElement> stacked = new List<BaseElement>();
            List<BaseElement> docked = new List<BaseElement>();
            SeparateStackedElements(tile, stacked, docked);

            bool isWidthMargin = false;
            bool isHeightMargin = false;
            Width = dockRect.Width;
            Height = dockRect.Height;
            X = dockRect.X;
            Y = dockRect.Y;

            DockStyle dock = Dock;
            if (tile.Rtl)
            {
                if (dock == DockStyle.Left)
                    dock = DockStyle.Right;
                else if (dock == DockStyle.Right)
                    dock = DockStyle.Left;
            }

            switch (dock)
            {
                case DockStyle.Left:
                    if (this.FixedWidth > 0)
                        Width = Math.Min(Width, this.FixedWidth);
                    else
                    {
                        if (stacked.Count == 0)
                        {
                            Width = 0;
                            return;
                        }
                        isWidthMargin = true;
                    }
                    break;
                case DockStyle.Right:
                    if (this.FixedWidth > 0)
                    {
                        X += Width;
                        Width = Math.Min(Width, this.FixedWidth);
                        X -= Width;
                    }
                    else
                    {
                        if (stacked.Count == 0)
                        {
                            Width = 0;
                            return;
                        }
                        isWidthMargin = true;
                    }
                    break;
                case DockStyle.Top:
                    if (this.FixedHeight > 0)
                        Height = Math.Min(Height, this.FixedHeight);
                    else
                    {
                        if (stacked.Count == 0)
                        {
                            Height = 0;
                            return;
                        }
                        isHeightMargin = true;
                    }
                    break;
                case DockStyle.Bottom:
                    if (this.FixedHeight > 0)
                    {
                        Y += Height;
                        Height = Math.Min(Height, this.FixedHeight);
                        Y -= Height;
                    }
                    else
                    {
                        if (stacked.Count == 0)
                        {
                            Height = 0;
                            return;
                        }
                        isHeightMargin = true;
                    }
                    break;
            }

            Rectangle rcFull = new Rectangle(X, Y, Width, Height);
            Size offsets = LayoutSte(g, tile, rcFull, stacked);
            if (offsets.Width > 0 || offsets.Height > 0)
            {
                Padding p = Padding;
                Padding pp = p;

                if (offsets.Width > 0)
                {
                    if (isWidthMargin)
                    {
                        Width -= offsets.Width;
                        if (dock == DockStyle.Right)
                        {
                            X += offsets.Width;
                        }
                    }
                    else
                    {
                        switch (AlignmentOfContents)
                        {
                            case ContentAlignment.TopLeft:
                            case ContentAlignment.MiddleLeft:
                            case ContentAlignment.BottomLeft:
                                p.Right += offsets.Width;
                                break;
                            case ContentAlignment.TopCenter:
                            case ContentAlignment.MiddleCenter:
                            case ContentAlignment.BottomCenter:
                                p.Left += offsets.Width / 2;
                                p.Right += offsets.Width - offsets.Width / 2;
                                break;
                            case ContentAlignment.TopRight:
                            case ContentAlignment.MiddleRight:
                            case ContentAlignment.BottomRight:
                                p.Left += offsets.Width;
                                break;
                        }
                    }
                }
                if (offsets.Height > 0)
                {
                    if (isHeightMargin)
                    {
                        Height -= offsets.Height;
                        if (dock == DockStyle.Bottom)
                        {
                            Y += offsets.Height;
                        }
                    }
                    else
                    {
                        switch (AlignmentOfContents)
                        {
                            case ContentAlignment.TopLeft:
                            case ContentAlignment.TopCenter:
                            case ContentAlignment.TopRight:
                                p.Bottom += offsets.Height;
                                break;
                            case ContentAlignment.MiddleLeft:
                            case ContentAlignment.MiddleCenter:
                            case ContentAlignment.MiddleRight:
                                p.Top += offsets.Height / 2;
                                p.Bottom += offsets.Height - offsets.Height / 2;
                                break;
                            case ContentAlignment.BottomLeft:
                            case ContentAlignment.BottomCenter:
                            case ContentAlignment.BottomRight:
                                p.Top += offsets.Height;
                                break;
                        }
                    }
                }
                rcFull = new Rectangle(X, Y, Width, Height);
                SetPaddingInt(p);
                LayoutSte(g, tile, rcFull, stacked);
                SetPaddingInt(pp);
            }

            switch (dock)
            {
                case DockStyle.Left:
                    dockRect.Width -= Width;
                    dockRect.X += Width;
                    break;
                case DockStyle.Right:
                    dockRect.Width -= Width;
                    break;
                case DockStyle.Top:
                    dockRect.Height -= Height;
                    dockRect.Y += Height;
                    break;
                case DockStyle.Bottom:
                    dockRect.Height -= Height;
                    break;
            }

            LayoutDke(g, tile, rcFull, docked);
        }
        internal override void Layout(Graphics g, Tile tile, Rectangle rect, Padding pp)
        {
            if (rect.Width <= 0 || rect.Height <= 0 || !GetVisible(tile))
            {
                Width = 0;
                Height = 0;
                return;
            }

            Width = this.FixedWidth;
            Height = this.FixedHeight;

            List<BaseElement> stacked = new List<BaseElement>();
            List<BaseElement> docked = new List<BaseElement>();
            SeparateStackedElements(tile, stacked, docked);

            if (stacked.Count == 0)
            {
                if (Width == 0 || Height == 0)
                {
                    return;
                }
            }

            bool isWidthMargin = false;
            bool isHeightMargin = false;
            bool rtl = tile.Rtl;
            Padding margin = Util.AdjustRtl(Margin, rtl);

            if (Width > 0)
            {
                Util.AlignFixedHorizontal(this, rtl, rect, pp);
            }
            else
            {
                this.X = rect.X + margin.Left + pp.Left;
                Width = rect.Width - margin.Horizontal - pp.Horizontal;
                if (Width <= 0)
                    return;
                isWidthMargin = true;
            }

            if (Height > 0)
            {
                Util.AlignFixedVertical(this, rect, pp);
            }
            else
            {
                this.Y = rect.Y + margin.Top + pp.Top;
                Height = rect.Height - margin.Vertical - pp.Vertical;
                if (Height <= 0)
                    return;
                isHeightMargin = true;
            }

            Rectangle rcFull = new Rectangle(X, Y, Width, Height);
            Size offsets = LayoutSte(g, tile, rcFull, stacked);
            if (offsets.Width > 0 || offsets.Height > 0)
            {
                Padding p = Padding;
                Padding pp0 = p;
                if (offsets.Width > 0)
                {
                    if (isWidthMargin)
                    {
                        Width -= offsets.Width;
                        Util.AlignFixedHorizontal(this, rtl, rect, pp);
                    }
                    else
                    {
                        switch (AlignmentOfContents)
                        {
                            case ContentAlignment.TopLeft:
                            case ContentAlignment.MiddleLeft:
                            case ContentAlignment.BottomLeft:
                                p.Right += offsets.Width;
                                break;
                            case ContentAlignment.TopCenter:
                            case ContentAlignment.MiddleCenter:
                            case ContentAlignment.BottomCenter:
                                p.Left += offsets.Width / 2;
                                p.Right += offsets.Width - offsets.Width / 2;
                                break;
                            case ContentAlignment.TopRight:
                            case ContentAlignment.MiddleRight:
                            case ContentAlignment.BottomRight:
                                p.Left += offsets.Width;
                                break;
                        }
                    }
                }
                if (offsets.Height > 0)
                {
                    if (isHeightMargin)
                    {
                        Height -= offsets.Height;
                        Util.AlignFixedVertical(this, rect, pp);
                    }
                    else
                    {
                        switch (AlignmentOfContents)
                        {
                            case ContentAlignment.TopLeft:
                            case ContentAlignment.TopCenter:
                            case ContentAlignment.TopRight:
                                p.Bottom += offsets.Height;
                                break;
                            case ContentAlignment.MiddleLeft:
                            case ContentAlignment.MiddleCenter:
                            case ContentAlignment.MiddleRight:
                                p.Top += offsets.Height / 2;
                                p.Bottom += offsets.Height - offsets.Height / 2;
                                break;
                            case ContentAlignment.BottomLeft:
                            case ContentAlignment.BottomCenter:
                            case ContentAlignment.BottomRight:
                                p.Top += offsets.Height;
                                break;
                        }
                    }
                }
                rcFull = new Rectangle(X, Y, Width, Height);
                SetPaddingInt(p);
                LayoutSte(g, tile, rcFull, stacked);
                SetPaddingInt(pp0);
            }

            LayoutDke(g, tile, rcFull, docked);
        }
        #endregion Internal Methods

        #region Implementation

        void SeparateStackedElements(Tile tile, List<BaseElement> ste, List<BaseElement> dke)
        {
            ElementCollection children = _children;

            for (int i = 0; i < children.Count; i++)
            {
                BaseElement element = children[i];
                TextElement te = element as TextElement;
                if (te != null)
                {
                    if (te.FixedWidth > 0 && te.FixedHeight > 0 || te.GetText(tile).Length > 0)
                        ste.Add(element);
                    else
                    {
                        element.Width = 0;
                        element.Height = 0;
                    }
                    continue;
                }

                ImageElement ie = element as ImageElement;
                if (ie != null)
                {
                    ForeImageLayout imageLayout = ie.ImageLayout;
                    if (imageLayout == ForeImageLayout.ClipNoPadding)
                    {
                        if (ie.GetImage(tile) != null)
                            dke.Add(element);
                        else
                        {
                            element.Width = 0;
                            element.Height = 0;
                        }
                    }
                    else
                    {
                        bool fixwidth = ie.FixedWidth > 0;
                        bool fixheight = ie.FixedHeight > 0;

                        if (!fixwidth || !fixheight)
                        {
                            if (ie.GetImage(tile) == null)
                            {
                                element.Width = 0;
                                element.Height = 0;
                                continue;
                            }
                        }

                        if (fixwidth && fixheight || 
                            imageLayout == ForeImageLayout.None ||
                            fixwidth && (Orientation == LayoutOrientation.Horizontal) ||
                            fixheight && (Orientation == LayoutOrientation.Vertical) ||
                            (fixwidth || fixheight) && (imageLayout == ForeImageLayout.ScaleInner || imageLayout == ForeImageLayout.ScaleOuter))
                        {
                            ste.Add(element);
                        }
                        else
                        {
                            dke.Add(element);
                        }
                    }
                    continue;
                }

                PanelElement pe = element as PanelElement;
                if (pe != null)
                {
                    if (!pe.GetVisible(tile))
                    {
                        element.Width = 0;
                        element.Height = 0;
                        continue;
                    }
                    if (pe.Dock == DockStyle.None)
                        ste.Add(element);
                    else
                        dke.Add(element);
                    continue;
                }
            }
        }
        Size LayoutSte(Graphics g, Tile tile, Rectangle rect, List<BaseElement> ste)
        {
            bool rtl = tile.Rtl;
            Padding padding = Util.AdjustRtl(Padding, rtl);
            rect.Width -= padding.Horizontal;
            rect.X += padding.Left;
            rect.Height -= padding.Vertical;
            rect.Y += padding.Top;
            int spacing;

            if (Orientation == LayoutOrientation.Horizontal)
            {
                int maxadjust = 0;
                for (int i = 0; i < ste.Count; i++)
                {
                    spacing = this.ChildSpacing;
                    if (i > 0)
                    {
                        if (!rtl)
                            rect.X += spacing;
                        rect.Width -= spacing;
                    }
                    BaseElement element = ste[i];
                    ContentAlignment align = element.Alignment;
                    switch (align)
                    {
                        case ContentAlignment.TopCenter:
                        case ContentAlignment.TopRight:
                            element.SetAlignmentInt(ContentAlignment.TopLeft);
                            break;
                        case ContentAlignment.MiddleCenter:
                        case ContentAlignment.MiddleRight:
                            element.SetAlignmentInt(ContentAlignment.MiddleLeft);
                            break;
                        case ContentAlignment.BottomCenter:
                        case ContentAlignment.BottomRight:
                            element.SetAlignmentInt(ContentAlignment.BottomLeft);
                            break;
                    }
                    element.Layout(g, tile, rect, Padding.Empty);
                    element.SetAlignmentInt(align);

                    if (element.Width <= 0 || element.Height <= 0)
                    {
                        if (i > 0)
                        {
                            if (!rtl)
                                rect.X -= spacing;
                            rect.Width += spacing;
                        }
                    }
                    else
                    {
                        spacing = element.Width + element.Margin.Horizontal;
                        if (!rtl)
                            rect.X += spacing;
                        rect.Width -= spacing;
                        ImageElement ie = element as ImageElement;
                        if (ie != null)
                        {
                            ForeImageLayout imageLayout = ie.ImageLayout;
                            if (imageLayout != ForeImageLayout.None && element.FixedHeight == 0 &&
                                (element.FixedWidth == 0 || imageLayout != ForeImageLayout.ScaleInner && imageLayout != ForeImageLayout.ScaleOuter))
                            {
                                continue;
                            }
                        }
                        maxadjust = Math.Max(maxadjust, element.Height + element.Margin.Vertical);
                    }
                }

                return new Size(rect.Width, rect.Height - maxadjust);
            }
            else
            {
                int maxadjust = 0;
                for (int i = 0; i < ste.Count; i++)
                {
                    spacing = this.ChildSpacing;
                    if (i > 0)
                    {
                        rect.Y += spacing;
                        rect.Height -= spacing;
                    }
                    BaseElement element = ste[i];
                    ContentAlignment align = element.Alignment;
                    switch (align)
                    {
                        case ContentAlignment.MiddleLeft:
                        case ContentAlignment.BottomLeft:
                            element.SetAlignmentInt(ContentAlignment.TopLeft);
                            break;
                        case ContentAlignment.MiddleCenter:
                        case ContentAlignment.BottomCenter:
                            element.SetAlignmentInt(ContentAlignment.TopCenter);
                            break;
                        case ContentAlignment.MiddleRight:
                        case ContentAlignment.BottomRight:
                            element.SetAlignmentInt(ContentAlignment.TopRight);
                            break;
                    }
                    element.Layout(g, tile, rect, Padding.Empty);
                    element.SetAlignmentInt(align);

                    if (element.Width <= 0 || element.Height <= 0)
                    {
                        if (i > 0)
                        {
                            rect.Y -= spacing;
                            rect.Height += spacing;
                        }
                    }
                    else
                    {
                        spacing = element.Height + element.Margin.Vertical;
                        rect.Y += spacing;
                        rect.Height -= spacing;
                        ImageElement ie = element as ImageElement;
                        if (ie != null)
                        {
                            ForeImageLayout imageLayout = ie.ImageLayout;
                            if (imageLayout != ForeImageLayout.None && element.FixedWidth == 0 &&
                                (element.FixedHeight == 0 || imageLayout != ForeImageLayout.ScaleInner && imageLayout != ForeImageLayout.ScaleOuter))
                            {
                                continue;
                            }
                        }
                        maxadjust = Math.Max(maxadjust, element.Width + element.Margin.Horizontal);
                    }
                }

                return new Size(rect.Width - maxadjust, rect.Height);
            }
        }
        void LayoutDke(Graphics g, Tile tile, Rectangle fullRc, List<BaseElement> dke) 
        {
            Padding p = Util.AdjustRtl(Padding, tile.Rtl);
            Rectangle rc = fullRc;
            rc.X += p.Left;
            rc.Width -= p.Horizontal;
            rc.Y += p.Top;
            rc.Height -= p.Vertical;

            foreach (BaseElement element in dke)
            {
                PanelElement pe = element as PanelElement;
                if (pe != null && pe.Dock != DockStyle.None)
                {
                    pe.LayoutDocked(g, tile, ref rc);
                }
                else
                {
                    element.Layout(g, tile, fullRc, p);
                }
            }
        }
        bool GetVisible(Tile tile)
        {
            switch (VisibleSelector)
            {
                case IntValueSelector.Default:
                    return tile.IntValue != 0;
                case IntValueSelector.Unbound:
                    return Visible;
                case IntValueSelector.IntValue1:
                    return tile.IntValue1 != 0;
                case IntValueSelector.IntValue2:
                    return tile.IntValue2 != 0;
                case IntValueSelector.IntValue3:
                    return tile.IntValue3 != 0;
                case IntValueSelector.IntValue4:
                    return tile.IntValue4 != 0;
                case IntValueSelector.IntValue5:
                    return tile.IntValue5 != 0;
            }
            return true;
        }
        Color GetBackColor(Tile tile)
        {
            switch (BackColorSelector)
            {
                case BackColorSelector.Default:
                    return tile.GetBackColor();
                case BackColorSelector.Unbound:
                    return BackColor;
                case BackColorSelector.BackColor1:
                    return tile.BackColor1;
                case BackColorSelector.BackColor2:
                    return tile.BackColor2;
                case BackColorSelector.BackColor3:
                    return tile.BackColor3;
                case BackColorSelector.BackColor4:
                    return tile.BackColor4;
                case BackColorSelector.BackColor5:
                    return tile.BackColor5;
            }
            return  Color.Magenta;
        }
        #endregion Implementation
    }
}
