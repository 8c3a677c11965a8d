using System;

using C1.TalreNex.NativeSerialization;
using System.ComponentModel;
using System.Xml.Serialization;
using C1.TalreNex.Serialization;

namespace C1.TalreNex
{
	/// <summary>
	/// Defines shape properties.
	/// </summary>
	[C1ClassSerialization(true)]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
	[SmartAssembly.Attributes.DoNotObfuscate]
	internal abstract class ShapeProps : IC1NativeSerializable
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ShapeProps"/> class.
		/// </summary>
		public ShapeProps()
		{
		}

		#region Native serialization

		/// <summary>
		/// Shape property ids start at 1; each subclass starts its own range higher, so ids from
		/// different levels don't clash.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int c_pidFirst = 1;

		internal virtual void NS_Serialize(C1WriterBase writer)
		{
		}

		/// <summary>
		/// Reads property records until none remain and passes each one to the most derived
		/// handler.
		/// </summary>
		internal virtual void NS_Deserialize(C1ReaderBase reader)
		{
			while (reader.ReadProp())
				NS_DeserializeProp(reader);
		}

		/// <summary>
		/// Ids no level knows end here and are skipped without error.
		/// </summary>
		internal virtual void NS_DeserializeProp(C1ReaderBase reader)
		{
		}

		#endregion

		#region Protected

		/// <summary>
		/// Accepts the coordinate when it is an instance of any listed type, derived types
		/// included; otherwise it throws. An empty list always throws.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected void CheckCoord(LengthBase coord, Type[] possibleTypes)
		{
			foreach (Type type in possibleTypes)
				if (type.IsInstanceOfType(coord))
					return;

			throw new Exception("The coordinate of specified type is not supported.");
		}

		#endregion

		#region Public

		/// <summary>
		/// Assigns from another shape props.
		/// </summary>
		/// <param name="source"></param>
		public virtual void AssignFrom(ShapeProps source)
		{
		}

		#endregion

		#region IC1NativeSerializable Members

		void IC1NativeSerializable.Serialize(C1WriterBase writer)
		{
			NS_Serialize(writer);
		}

		void IC1NativeSerializable.Deserialize(C1ReaderBase reader)
		{
			NS_Deserialize(reader);
		}

		#endregion
	}

	/// <summary>
	/// Represents a shape.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
	[SmartAssembly.Attributes.DoNotObfuscate]
	internal abstract class RenderShapeBase : RenderObject
	{
		#region Instantiation

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderShapeBase"/> class.
		/// </summary>
		public RenderShapeBase() : this((C1PrintDocument)null)
		{
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="RenderShapeBase"/> class.
		/// </summary>
		/// <param name="document">PrintDocument.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderShapeBase(C1PrintDocument document) : base(document)
		{
		}

		/// <summary>
		/// Called from InitRenderObject, so each shape owns its own property object of the right
		/// kind.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected abstract ShapeProps CreateProps();

		#endregion

		#region Native Serialization

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int c_pidFirst = 1001;

		const int c_pidProps = 1001;

		internal override void NS_Serialize(C1WriterBase writer)
		{
			base.NS_Serialize(writer);

			// Writes the props as a nested object under id 1001 and skips them when they are null.
			writer.WriteObjectPropIfNotNull(c_pidProps, _props, false, false);
		}

		internal override void NS_DeserializeProp(C1ReaderBase reader)
		{
			// Reads into the existing props object created in InitRenderObject, so its concrete
			// type comes from CreateProps and not from the stream.
			if (reader.PropId == c_pidProps)
				reader.ReadObject(_props, null, null);
			else
				base.NS_DeserializeProp(reader);
		}

		#endregion

		#region Overrides

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void InitRenderObject()
		{
			base.InitRenderObject();

			// The base class is set up first; then the props object is created through the virtual
			// factory.
			_props = CreateProps();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override bool GetDefaultClip()
		{
			// Shapes are not clipped by default, so a line drawn to the rectangle edge, or a
			// widened one, is not cut off.
			return false;
		}

		public override void AssignFrom(RenderObject source, bool assignDataBinding, bool assignChildren, bool assignAnchors, bool assignHyperlink, bool assignName, bool assignStyle)
		{
			base.AssignFrom(source, assignDataBinding, assignChildren, assignAnchors, assignHyperlink, assignName, assignStyle);

			RenderShapeBase shape = source as RenderShapeBase;

			// Props are copied into the existing object, not shared, so changing the copy does not
			// change the source.
			if (shape != null)
				_props.AssignFrom(shape._props);
		}

		#endregion

		#region Public

		/// <summary>
		/// Gets the shape properties.
		/// </summary>
		public ShapeProps Shape
		{
			get { return _props; }
		}

		#endregion

		#region Serialization

		[XmlElement("Properties")]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		private ShapeProps _props;

		#endregion
	}

	/// <summary>
	/// Defines line props.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
	[SmartAssembly.Attributes.DoNotObfuscate]
	internal abstract class LinePropsBase : ShapeProps
	{
		#region Native serialization

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal new const int c_pidFirst = 1001;

		/// <summary>
		/// Id 1002 is declared but is never written or read here.
		/// </summary>
		const int c_pidPoints = 1001;
		const int c_pidResolvedPoints = 1002;

		internal override void NS_Serialize(C1WriterBase writer)
		{
			base.NS_Serialize(writer);

			// The point array is written whole; reading it back replaces the array and does not
			// merge it.
			writer.WriteStructArrayProp(c_pidPoints, _points);
		}

		internal override void NS_DeserializeProp(C1ReaderBase reader)
		{
			if (reader.PropId == c_pidPoints)
				_points = reader.ReadStructArray<UnitPoint>();
			else
				base.NS_DeserializeProp(reader);
		}

		#endregion

		#region Protected

		/// <summary>
		/// Coordinate kinds accepted for points: absolute, reference-based and expression lengths.
		/// </summary>
		private static Type[] s_PossibleLengthTypes = new Type[] {typeof(LengthAbs), typeof(LengthRef), typeof(LengthExp) };

		#endregion

		#region Obsoletes

		/// <summary>
		/// Direct access with no coordinate check; subclasses wrap it with checked setters.
		/// </summary>
		internal UnitPoint[] Points
		{
			get { return _points; }
			set { _points = value; }
		}

		#endregion

		#region Serialization

		[XmlElement("Points")]
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		private UnitPoint[] _points;

		#endregion

		#region Overrides

		/// <summary>
		/// Initializes a new instance of the <see cref="LinePropsBase"/> class.
		/// </summary>
		public LinePropsBase()
		{
		}

		/// <summary>
		/// Assigns from another line props.
		/// </summary>
		/// <param name="source"></param>
		public override void AssignFrom(ShapeProps source)
		{
			LinePropsBase props = source as LinePropsBase;

			if (props != null)
			{
				// Clones the array so the two objects never share one point buffer. A null source
				// array stays null.
				if (props._points == null)
					_points = null;
				else
					_points = (UnitPoint[])props._points.Clone();
			}

			// Runs after the points are copied so the base can add its own copy steps.
			base.AssignFrom(source);
		}

		#endregion
	}

	/// <summary>
	/// Describes line object that represents a line.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
	[SmartAssembly.Attributes.DoNotObfuscate]
	internal abstract class RenderLineBase : RenderShapeBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="RenderLineBase"/> class.
		/// </summary>
		public RenderLineBase() : this((C1PrintDocument)null)
		{
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="RenderLineBase"/> class.
		/// </summary>
		/// <param name="document">PrintDocument.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderLineBase(C1PrintDocument document) : base(document)
		{
		}

		#region Public

		/// <summary>
		/// Gets the shape properties.
		/// </summary>
		public LinePropsBase Line
		{
			// The cast always succeeds here because each line subclass creates
			// LinePropsBase-derived props.
			get { return (LinePropsBase)Shape; }
		}

		#endregion
	}
}
