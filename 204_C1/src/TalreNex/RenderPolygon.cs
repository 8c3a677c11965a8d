/*
 * PolygonProps holds a polygon's point array and a closed flag, and RenderPolygon is a line-based
 * render object whose CreateProps supplies these props. Serialization writes the base line data
 * first, then the flag under this class's own property id. Reading hands any id other than 2001
 * back to the base.
 */
using System;

using C1.TalreNex.NativeSerialization;
using System.ComponentModel;
using System.Xml.Serialization;
using C1.TalreNex.Serialization;

namespace C1.TalreNex
{
	/// <summary>
	/// Provides properties that define a Line Props.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
	[SmartAssembly.Attributes.DoNotObfuscate]
	internal class PolygonProps : LinePropsBase
	{
		#region Native Serialization

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal new const int c_pidFirst = 2001;

		const int c_pidClosed = 2001;

		internal override void NS_Serialize(C1WriterBase writer)
		{
			base.NS_Serialize(writer);

			// The flag is written together with its default, c_DefClosed.
			writer.WriteBoolProp(c_pidClosed, _closed, c_DefClosed);
		}

		internal override void NS_DeserializeProp(C1ReaderBase reader)
		{
			if (reader.PropId == c_pidClosed)
				_closed = reader.ReadBool();
			else
				base.NS_DeserializeProp(reader);
		}

		#endregion

		public PolygonProps()
		{
			// A polygon starts with no points. Since the base array is already null, the setter
			// returns at its equality check.
			Points = null;
			_closed = c_DefClosed;
		}

		public override void AssignFrom(ShapeProps source)
		{
			// The base call clones the source's points. The closed flag is copied only when the
			// source is also a PolygonProps; otherwise it keeps its current value.
			base.AssignFrom(source);

			PolygonProps props = source as PolygonProps;

			if (props != null)
				_closed = props._closed;
		}

		#region Public

		public UnitPoint[] Points
		{
			get { return base.Points; }
			set
			{
				// This is a reference comparison, so reassigning the same array instance skips
				// validation.
				if (base.Points == value)
					return;

				// To prevent bad deserialization:
				if (value != null)
					foreach (UnitPoint point in value)
					{
						// CheckCoord throws on any coordinate that is not LengthAbs, LengthRef or
						// LengthExp. Because of that, an invalid array is never stored.
						CheckCoord(point.X.AsUnit, s_PossibleLengthTypes);
						CheckCoord(point.Y.AsUnit, s_PossibleLengthTypes);
					}

				base.Points = value;
			}
		}

		internal const bool c_DefClosed = false;

		public bool Closed
		{
			get { return _closed; }
			set { _closed = value; }
		}

		#endregion

		#region Protected

		private static Type[] s_PossibleLengthTypes = new Type[] { typeof(LengthAbs), typeof(LengthRef), typeof(LengthExp) };

		[XmlAttribute("Closed")]
		[DefaultValue(false)]
		private bool _closed;

		#endregion
	}

	/// <summary>
	/// Describes line object that represents a line.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
	[SmartAssembly.Attributes.DoNotObfuscate]
	internal class RenderPolygon : RenderLineBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="RenderPolygon"/> class.
		/// </summary>
		public RenderPolygon() : this((C1PrintDocument)null)
		{
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="RenderPolygon"/> class.
		/// </summary>
		/// <param name="document">PrintDocument.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderPolygon(C1PrintDocument document) : base(document)
		{
		}

		#region Overrides

		protected override RenderObject CreateSame()
		{
			return new RenderPolygon(Document);
		}

		protected override ShapeProps CreateProps()
		{
			return new PolygonProps();
		}

		#endregion

		#region Public

		/// <summary>
		/// Gets the shape properties.
		/// </summary>
		public new PolygonProps Line
		{
			// The cast holds because CreateProps returns a PolygonProps. The new modifier hides
			// RenderLineBase.Line.
			get { return (PolygonProps)base.Line; }
		}

		#endregion
	}
}
