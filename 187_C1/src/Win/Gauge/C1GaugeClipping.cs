namespace C1.Win.Gauge
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Xml;
	using C1.Framework;
	using C1.Win.Gauge.Localization;

	/// <summary>
	/// <para>Encapsulates properties of the pointer cap clipping.</para>
	/// </summary>
	/// <remarks>
	/// Use this class to specify the clipping region.
	/// </remarks>
	[Serializable, TypeConverter(typeof(ClippingConverter))]
	public class C1GaugeClipping : ICloneable
	{
		/// <summary>
		/// The owner stays null until OwnerInner is set; without an owner, FillShapeNames returns
		/// an empty list and Redraw does nothing.
		/// </summary>
		private IGaugeElementOwner _owner = null;
		private C1GaugeClipOperation _operation = C1GaugeClipOperation.None;
		private double _scaleFactor = 1.0;
		private string _shapeName = string.Empty;

		/// <overload>
		/// Initializes a new instance of the C1GaugeClipping class.
		/// </overload>
		/// <summary>Initializes a new empty instance of the <see cref="C1GaugeClipping"/> class.</summary>
		public C1GaugeClipping()
		{}
		/// <summary>Initializes a new instance of the C1GaugeClipping class with specified settings.</summary>
		/// <param name="shapeName">The new value of the <see cref="ShapeName"/> property.</param>
		/// <param name="operation">The new value of the <see cref="Operation"/> property.</param>
		/// <param name="scaleFactor">The new value of the <see cref="ScaleFactor"/> property.</param>
		public C1GaugeClipping(string shapeName, C1GaugeClipOperation operation, double scaleFactor)
		{
			// A null shape name is stored as empty, which refers to the owner's own shape. The
			// scale factor is stored without the non-negative check that the property setter
			// applies.
			_shapeName = (shapeName != null) ? shapeName : string.Empty;
			_operation = operation;
			_scaleFactor = scaleFactor;
		}

		#region Serialization
		internal void Load(XmlNode node)
		{
			ShapeName = XmlUtil.Read(node, "shapeName", string.Empty);
			string enumValueString = XmlUtil.Read(node, "operation", string.Empty);
			// A missing operation attribute means None, which Save omits.
			if (enumValueString.Length > 0)
				Operation = (C1GaugeClipOperation)Enum.Parse(typeof(C1GaugeClipOperation), enumValueString);
			else
				Operation = C1GaugeClipOperation.None;
			ScaleFactor = XmlUtil.Read(node, "scaleFactor", 1d);
		}

		internal void Save(XmlWriter writer)
		{
			writer.WriteStartElement("clipping");
			XmlUtil.Write(writer, "shapeName", ShapeName, string.Empty);
			// None is not written, so Load's empty-string branch restores it.
			if (Operation != C1GaugeClipOperation.None)
				writer.WriteAttributeString("operation", Operation.ToString());
			XmlUtil.Write(writer, "scaleFactor", ScaleFactor, 1d);
			writer.WriteEndElement();
		}
		#endregion

		#region Implementation: ICloneable

		object ICloneable.Clone()
		{
			// The clone copies the values but not the owner.
			return new C1GaugeClipping(_shapeName, _operation, _scaleFactor);
		}

		#endregion

		#region Public properties

		/// <summary>
		/// <para>Gets the owner of this instance.</para>
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object Owner
		{
			get
			{
				return _owner;
			}
		}

		/// <summary>
		/// <para>Gets or sets name of the shape used for clipping.</para>
		/// </summary>
		/// <remarks>
		/// Use this property to specify the name of the Shape that is used for clipping 
		/// (empty string references the shape of the owner element, e.g. the pointer). 
		/// The shape is recognized either at the level of the Gauge or at the level of the GaugeContainer.
		/// </remarks>
		[
		C1Category("Clipping"),
		C1Description("C1GaugeClipping.ShapeName", "Specifies the name of a Shape that is used for clipping (empty string references the owner element)."),
		DefaultValue("")
		]
		public string ShapeName
		{
			get
			{
				return _shapeName;
			}
			set
			{
				if (value == null)
					value = string.Empty;
				if( _shapeName != value)
				{
					_shapeName = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// <para>Gets or sets the operation used for clipping.</para>
		/// </summary>
		/// <remarks>
		/// Use this property to specify how the source and given clipping regions are combined.
		/// </remarks>
		[
		C1Category("Clipping"),
		C1Description("C1GaugeClipping.Operation", "Specifies how the source and given clipping regions are combined."),
		DefaultValue(C1GaugeClipOperation.None)
		]
		public C1GaugeClipOperation Operation
		{
			get { return _operation; }
			set
			{ 
				if ( _operation != value )
				{
					_operation = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// <para>Gets or sets the scale factor for the given Shape when it is used for clipping.</para>
		/// </summary>
		/// <remarks>
		/// Use this property to specify the scale factor for the given Shape when it is used for clipping.
		/// </remarks>
		[
		C1Category("Clipping"),
		C1Description("C1GaugeClipping.ScaleFactor", "Specifies the scale factor for the given Shape when it is used for clipping."),
		DefaultValue(1.0)
		]
		public double ScaleFactor
		{
			get { return _scaleFactor; }

			set
			{ 
				// A negative scale factor is ignored and the old value kept.
				if( _scaleFactor != value && value >= 0d )
				{
					_scaleFactor = value;
					Redraw();
				}
			}
		}
		#endregion

		#region Public methods
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FillShapeNames(IList list)
		{
			// The list is always cleared first. Names from the gauge are added before those from
			// the container, and both gauge and container may contribute.
			list.Clear();
			if (_owner != null)
			{
				C1GaugeBase gi = _owner.Gauge;
				if (gi != null)
					GaugeUtil.AddShapeNames(list, gi.FaceShapes, gi.CoverShapes);
				GaugeContainer gc = _owner.GaugeContainer;
				if(gc != null)
					GaugeUtil.AddShapeNames(list, gc.FaceShapes, gc.CoverShapes);
			}
		}

		/// <summary>
		/// Retrieves the string that represents this instance.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			string result;
			if( _shapeName.Length > 0 )
				result = string.Format( "[{0}]: {1}", _shapeName, _operation );
			else	
				result = string.Format( "<this>: {0}", _operation );
			// A scale factor other than 1 is appended, e.g. "[ring]: None (*0.5)".
			if( _scaleFactor != 1d ) 
				result = string.Format( "{0} (*{1})", result, _scaleFactor );
			return result;
		}
		#endregion

		#region Non-public methods
		internal IGaugeElementOwner OwnerInner
		{
			get { return _owner; }
			set { _owner = value; }
		}

		internal void Redraw()
		{
			if (_owner != null)
				_owner.Redraw(true);
		}
		#endregion
	}
}
