/*
 * Provides the common state and behaviour of every gauge shape: an owner reference, a viewport, a
 * clipping collection, a fractional center point, a name and the visible and hit-testable flags.
 * Concrete shapes supply the XML element name, a factory for new instances and the drawing code
 * through the three abstract members. Load and Save use two phases, attributes first and then
 * child elements, and subclasses extend each phase by overriding it. Cloning creates a fresh
 * instance and then copies settings into it. Property setters and the owner methods report changes
 * through the owner, which stays null until OwnerInner is assigned.
 */
using System;
using System.ComponentModel;
using C1.Framework;
using C1.Win.Gauge.Localization;
using System.Drawing;
using System.Drawing.Imaging;
using System.Xml;

namespace C1.Win.Gauge
{
    /// <summary>
    /// Base class for descendants derived from <see cref="C1GaugeFilledShape"/>.
    /// </summary>
	abstract public class C1GaugeBaseShape : 
        ICloneable,
        IDisposable,
        IGaugeHitTestableItem,
        IGaugeElementOwner
    {
        /// <summary>
        /// Set only through OwnerInner. Redraw, IsHitTestable, Visible and HitTestable check it for
        /// null, but UpdateClipping, ResetClipping and AddSpot dereference it directly, so those
        /// three need an attached owner whose GaugeContainer is not null.
        /// </summary>
        private IFaceCoverOwner _owner;
        private C1GaugeViewport _viewport;
        private ClippingCollection _clippings;
        /// <summary>
        /// The 0.5 defaults here, in LoadAttributes, in SaveAttributes and in the DefaultValue
        /// attributes all agree, so a new shape starts centered in its paint area.
        /// </summary>
        private double _centerPointX = 0.5;
        private double _centerPointY = 0.5;
        private string _name = string.Empty;
        private bool _visible = true;
        private bool _hitTestable = true;

        /// <summary>
        /// Constructs new instance.
        /// </summary>
        public C1GaugeBaseShape()
        {
            // The viewport and clippings are created once with this shape as their owner and are
            // never replaced; the Viewport and Clippings getters always hand out these same
            // instances.
            _viewport = new C1GaugeViewport( this );
            _clippings = new ClippingCollection( this );
        }

        internal virtual void Dispose()
        {
        }

        /// <exclude/>
        [EditorBrowsable( EditorBrowsableState.Never )]
        public void Load(XmlDocument doc)
        {
            // The element name comes from the subclass; if the document has no such node, the
            // shape keeps its current settings.
            XmlNode node = doc.SelectSingleNode(GetXmlNodeName());
            if (node != null)
                Load( node );
        }

        internal void Load(XmlNode node)
        {
            // Attributes are read before child elements, and each phase is virtual, so a subclass
            // override can call the base and then read its own data.
            LoadAttributes( node );
            LoadElements( node );
        }

        internal virtual void LoadAttributes( XmlNode node )
        {
            // Each value goes through its property setter, so a null name becomes empty, a NaN
            // center is ignored and Redraw may run once per changed property.
            this.Name = XmlUtil.Read( node, "name", string.Empty);
            this.Visible = XmlUtil.Read( node, "visible", true );
            this.HitTestable = XmlUtil.Read( node, "hitTestable", true );
            this.CenterPointX = XmlUtil.Read( node, "centerPointX", 0.5);
            this.CenterPointY = XmlUtil.Read( node, "centerPointY", 0.5);
        }

        internal virtual void LoadElements( XmlNode node )
        {
            this.Viewport.Load( XmlUtil.GetSubNode( node, "viewport" ) );

            // The collection is cleared first, so loading replaces the clippings rather than
            // appending to any that already exist.
            this.Clippings.Clear();
            foreach ( XmlNode n in node.SelectNodes("clippings/clipping") )
            {
                C1GaugeClipping ccp = new C1GaugeClipping();
                // The clipping is added to the collection before its own Load runs.
                this.Clippings.Add( ccp );
                ccp.Load( n );
            }
        }

        /// <exclude/>
        [EditorBrowsable( EditorBrowsableState.Never )]
        public void Save(XmlWriter writer)
        {
            // The element name matches the one Load(XmlDocument) searches for, so a saved shape
            // can be found again by the same subclass.
            writer.WriteStartElement( this.GetXmlNodeName() );
            SaveAttributes( writer );
            SaveElements( writer );
            writer.WriteEndElement();
        }

        internal virtual void SaveAttributes( XmlWriter writer )
        {
            // The defaults passed here mirror those in LoadAttributes, which keeps saving and
            // loading symmetric.
            XmlUtil.Write( writer, "name", this.Name, string.Empty);
            XmlUtil.Write( writer, "visible", this.Visible, true );
            XmlUtil.Write( writer, "hitTestable", this.HitTestable, true );
            XmlUtil.Write( writer, "centerPointX", this.CenterPointX, 0.5);
            XmlUtil.Write( writer, "centerPointY", this.CenterPointY, 0.5);
        }

        internal virtual void SaveElements( XmlWriter writer )
        {
            // The viewport is written only when at least one of its non-hidden properties would
            // serialize, and the clippings element only when the collection is non-empty.
            if (this.ShouldSerializeViewport())
                this.Viewport.Save( writer, "viewport" );

            if (this.ShouldSerializeClippings())
            {
                writer.WriteStartElement( "clippings" );
                foreach (C1GaugeClipping cp in this.Clippings)
                {
                    cp.Save( writer );
                }
                writer.WriteEndElement();
            }
        }

   		#region ICloneable

		object ICloneable.Clone() 
		{
            // CreateInstance yields a new object of the concrete type, and the virtual
            // CopySettingsFrom lets subclasses copy their own fields after this base part.
            C1GaugeBaseShape cp = this.CreateInstance();
			cp.CopySettingsFrom(this);
			return cp;
		}

		internal virtual void CopySettingsFrom(C1GaugeBaseShape shape) 
		{
            // Fields are assigned directly, bypassing the setters, so no Redraw or state-list
            // update happens. The name and the owner are not copied, so a clone starts unnamed and
            // unattached. Each clipping is cloned and appended to the clone's collection.
            this._visible = shape._visible;
            this._hitTestable = shape._hitTestable;
            this._centerPointX = shape._centerPointX;
            this._centerPointY = shape._centerPointY;
            this._viewport.CopySettingsFrom(shape._viewport);

            // set clippings

            foreach (C1GaugeClipping clipping in shape._clippings) 
                this._clippings.Add( (C1GaugeClipping)((ICloneable)clipping).Clone() );
		}

		#endregion

		#region IDisposeable

		void IDisposable.Dispose()
		{
			// Forwards to the internal virtual Dispose, which is empty here and exists for
			// subclasses to override.
			Dispose();
		}

		#endregion

		#region IGaugeHitTestableItem

		bool IGaugeHitTestableItem.IsHitTestable()
		{
			// Delegates to the internal check, which also requires an enabled owner.
			return IsHitTestable();
		}

		IFaceCoverOwner IGaugeHitTestableItem.GetOwner()
		{
			return _owner;
		}

		#endregion

		#region IGaugeElementOwner Members

		C1GaugeBase IGaugeElementOwner.Gauge
		{
            get
            {
                // Returns null when the owner is a GaugeContainer rather than a gauge.
                return _owner as C1GaugeBase;
            }
		}

		GaugeContainer IGaugeElementOwner.GaugeContainer
		{
			get
			{
				return (_owner != null) ? _owner.GaugeContainer : null;
			}
		}

		void IGaugeElementOwner.Redraw(bool invalidateCache)
		{
			// The invalidateCache argument is not used; Redraw always asks the owner for a
			// cache-invalidating repaint, and only while the shape is visible.
			Redraw();
		}

		#endregion

		#region Internal Methods

		[ Browsable(false),
		  DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
		public object Owner
		{
            get
            {
                // When the shape belongs directly to a container, its host is exposed instead of
                // the container itself; otherwise the result is the owner, or null when detached.
                if (_owner is GaugeContainer)
                    return ((GaugeContainer)_owner).Host;

                return _owner;
            }
		}

        /// <summary>
        /// Gets whether shape can be hit tested.
        /// </summary>
        [ C1Category( "Behavior" ),
          C1Description( "C1GaugeBaseShape.HitTestable", 
            "Indicates whether the shape can be hit-tested."),
          DefaultValue( true )]
        public bool HitTestable
        {
            get
            {
                return _hitTestable;
            }
            set
            {
                // On a change, an enabled owner's container is told about the new state before the
                // repaint request.
                if (_hitTestable != value)
                {
                    _hitTestable = value;
                    if ( _owner != null && _owner.IsEnabled() )
                    {
                        GaugeContainer gc = _owner.GaugeContainer;
                        if (gc != null)
                            gc.AppendToStateList(_owner, this, false);
                    }
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Gets the name associated with the shape.
        /// </summary>
        [ C1Category( "Behavior" ),
          C1Description( "C1GaugeBaseShape.Name", 
            "Name associated with the shape."),
          DefaultValue( "" )]
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                // Null is turned into an empty string, so Name is never null; ToString and
                // GaugeUtil rely on this when they read Name.Length.
                if (value == null) value = string.Empty;

                if (_name != value)
                {
                    _name = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Gets fraction-based x-coordinate of the shape center.
        /// </summary>
        [ C1Category( "Layout" ),
          C1Description( "C1GaugeBaseShape.CenterPointX", 
            "Fraction-based X coordinate of the shape center."),
          DefaultValue ( 0.5 )]
        public double CenterPointX
        {
            get
            {
                return _centerPointX;
            }
            set
            {
                // NaN is silently ignored; any other value, including one outside 0..1, is
                // accepted and scales the paint width in GetCenterX.
                if ( _centerPointX != value && !double.IsNaN( value ) )
                {
                    _centerPointX = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Gets fraction-based y-coordinate of the shape center.
        /// </summary>
        [ C1Category( "Layout" ),
          C1Description( "C1GaugeBaseShape.CenterPointY", 
            "Fraction-based Y coordinate of the shape center."),
          DefaultValue ( 0.5 )]
        public double CenterPointY
        {
            get
            {
                return _centerPointY;
            }
            set
            {
                if ( _centerPointY != value && !double.IsNaN( value ) )
                {
                    _centerPointY = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Gets the viewport, specifying the outer bounds for the shape.
        /// </summary>
        [ C1Category( "Appearance" ),
          C1Description( "C1GaugeBaseShape.Viewport",
            "Specifies the outer bounds for the shape."),
          DesignerSerializationVisibility( DesignerSerializationVisibility.Content ),
          TypeConverter( typeof( GenericExpandableConverter ) ) ]
        public C1GaugeViewport Viewport
        {
            get
            {
                return _viewport;
            }
        }

		/// <summary>
		/// Follows the designer's ShouldSerialize pattern and is true when any non-hidden viewport
		/// property differs from its default.
		/// </summary>
		protected bool ShouldSerializeViewport() 
		{
            return GaugeUtil.ShouldSerializeObject( _viewport );
        }

        /// <summary>
        /// Gets the collection of shapes that form the clipping region to this shape.
        /// </summary>
        [ C1Category( "Appearance" ), 
          C1Description( "C1GaugeBaseShape.Clippings",
            "Collection of shapes that form the clipping region."),
          DesignerSerializationVisibility( DesignerSerializationVisibility.Content ) ]
        public ClippingCollection Clippings
        {
            get
            {
                return _clippings;
            }
        }

        protected bool ShouldSerializeClippings() 
        {
            // An empty collection is neither serialized by the designer nor written by
            // SaveElements.
            return (_clippings.Count > 0);
        }

        /// <summary>
        /// Gets whether shape is visible.
        /// </summary>
        [ C1Category( "Behavior" ), 
          C1Description( "C1GaugeBaseShape.Visible", 
            "Indicates whether the shape is visible."),
          DefaultValue( true ) ]
        public bool Visible
        {
            get
            {
                return _visible;
            }
            set
            {
                // This calls the owner directly instead of Redraw(), because Redraw() skips
                // invisible shapes and hiding a shape must still repaint its area.
                if (value != _visible)
                {
                    this._visible = value;
                    if (_owner != null)
                    {
                        if ( this._owner.IsEnabled() ) 
                        {
                            GaugeContainer gc = this._owner.GaugeContainer;
                            if (gc != null)
                                gc.AppendToStateList( _owner, this, false );
                        }
                        this._owner.Redraw(true);
                    }
                }
            }
        }

        /// <exclude/>
        public override string ToString()
        {
            string str = this.GetType().ToString();
            // Keeps only the text after the last dot of the type name, so a namespaced type shows
            // as its short class name.
            str = str.Substring( str.LastIndexOf('.') + 1 );

            string shapeName = this.Name;
            string gaugeName = string.Empty;
            string groupName = string.Empty;
            int index = -1;

            // An index is looked up only when the owning gauge has a name. If the shape is not
            // among the face shapes, the cover shapes are searched; with no match there the index
            // stays -1 and the group name goes unused.
            if (_owner is C1GaugeBase)
            {
                C1GaugeBase gauge = (C1GaugeBase)_owner;
                gaugeName = gauge.Name;
                if (gaugeName.Length > 0)
                {
                    index = gauge.FaceShapes.IndexOf(this);
                    if (index >= 0)
                    {
                        groupName = ".FaceShapes";
                    }
                    else
                    {
                        index = gauge.CoverShapes.IndexOf(this);
                        groupName = ".CoverShapes";
                    }
                }
            }
            else if (_owner is GaugeContainer)
            {
                GaugeContainer container = (GaugeContainer)_owner;
                // A container's name comes from its host's site, so a host that is not a sited
                // component yields no name and no index.
                System.ComponentModel.IComponent component = container.Host as System.ComponentModel.IComponent;

                if (component != null && component.Site != null)
                    gaugeName = component.Site.Name;

                if (gaugeName.Length > 0)
                {
                    index = container.FaceShapes.IndexOf(this);
                    if (index >= 0)
                    {
                        groupName = ".FaceShapes";
                    }
                    else
                    {
                        index = container.CoverShapes.IndexOf(this);
                        groupName = ".CoverShapes";
                    }
                }
            }

            // For example, a shape named Cap at index 2 of a gauge named gauge1's face shapes
            // gives "C1GaugeEllipse [Cap, gauge1.FaceShapes(2)]"; without an index it gives
            // "C1GaugeEllipse [Cap]", or just the type name when unnamed.
            if (index >= 0)
            {
                if (shapeName.Length > 0)
                    str = string.Format("{0} [{1}, {2}{3}({4})]", str, shapeName, gaugeName, groupName, index);
                else
                    str = string.Format("{0} [{1}{2}({3})]", str, gaugeName, groupName, index);
            }
            else
            {
                if (shapeName.Length > 0)
                    str = string.Format("{0} [{1}]", str, shapeName);
            }
            return str;
        }

        /// <summary>
        /// This is the only place in this class that assigns _owner.
        /// </summary>
        internal IFaceCoverOwner OwnerInner
        {
            get
            {
                return _owner;
            }
            set
            {
                _owner = value;
            }
        }

        internal bool IsHitTestable()
        {
            // All three conditions must hold, so a detached shape or a shape on a disabled owner
            // is never hit-testable.
            return ( _hitTestable && _owner != null && _owner.IsEnabled() );
        }

        internal float GetCenterX( BasePaintInfo spi )
        {
            // For example, a width of 200, CenterPointX 0.5 and OffsetX 10 give 200 * 0.5 + 10 =
            // 110.
            return (float)(spi.Width * this.CenterPointX + spi.OffsetX);
        }

        internal float GetCenterY( BasePaintInfo spi )
        {
            return (float)(spi.Height * this.CenterPointY + spi.OffsetY);
        }

        internal void UpdateClipping(Graphics g)
        {
            // The cast gives null for shapes that are not filled shapes, and that null is passed
            // on to the container.
            _owner.GaugeContainer.UpdateClipping( g, _owner, this as C1GaugeFilledShape, _clippings );
        }

        internal void ResetClipping(Graphics g)
        {
            _owner.GaugeContainer.ResetClipping(g);
        }

        internal void AddSpot( HitTestSpot spot )
        {
            _owner.GaugeContainer.HotSpotList.Add( spot );
        }

        internal void Redraw()
        {
            // Changes on an invisible or detached shape request no repaint.
            if (_owner != null && _visible)
                _owner.Redraw( true );
        }

        /// <summary>
        /// Subclasses supply the XML element name, a blank instance of their own type for cloning,
        /// and the drawing routine that uses BasePaintInfo for size and offset.
        /// </summary>
        internal abstract string GetXmlNodeName();

        internal abstract C1GaugeBaseShape CreateInstance();

        internal abstract void DrawShape( Graphics g, BasePaintInfo spi );

        #endregion
    }
}
