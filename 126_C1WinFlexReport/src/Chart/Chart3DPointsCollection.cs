using System;
using System.ComponentModel;
using C1.Win.FlexReport;
using C1.Win.C1Document.Serialization;
using C1.Win.C1Chart3D;

namespace C1.Win.FlexReport.Chart
{
	/// <summary>
	/// Represents a collection of <see cref="Chart3DPoint"/> objects.
	/// </summary>
	public class Chart3DPointsCollection : ChartObjectCollection<Chart3DPoint>
	{
		private readonly Chart3DPointSeries _parent;

		internal Chart3DPointsCollection(Chart3DPointSeries parent) 
		{
			_parent = parent;			
		}

		internal Chart3DPointSeries Parent 
		{ 
			get { return _parent; } 
		}

		/// <summary>
		/// Overrides <see cref="ChartObjectCollection{T}.SerializeAdd"/>.
		/// </summary>
		/// <param name="obj">Point to add during deserialization.</param>
		internal override void SerializeAdd(object obj)
		{			
			// Deserialization goes through the same internal add as the public Add, so a loaded
			// point gets its Parent set by OnInsertComplete like any other.
			Chart3DPoint point = (Chart3DPoint)obj;
			this.InternalAdd(point);
		}

		internal override void OnInsertComplete(int index, Chart3DPoint point)
		{
			// A point may belong to only one collection at a time; adding one that still has a
			// Parent throws, so remove it from its old collection first.
			if (point.Parent != null)
			{
				throw new ArgumentException(string.Format(Strings.ChartFieldExceptionItemNotBelong, "Point"));
			}

			base.OnInsertComplete(index, point);
			// Parent is set only after the base insert completes, so if the base throws the point
			// stays unowned.
			point.Parent = this;			
		}

		internal override void OnRemoveComplete(int index, Chart3DPoint point)
		{
			base.OnRemoveComplete(index, point);
			// Clearing Parent here is what lets a removed point be added to another collection
			// without the ownership check throwing.
			point.Parent = null;	
		}

		internal override void OnClear()
		{
			base.OnClear();
			// Parents are reset after base.OnClear, so this loop detaches only the items still
			// enumerable at that point.
			foreach (Chart3DPoint item in this)
			{
				item.Parent = null;
			}
		}
		
		#region public

		/// <summary>
		/// Adds the specified point to the collection.
		/// </summary>
		/// <param name="point">The point to be added to the end of this collection.</param>
		public void Add(Chart3DPoint point)
		{
			this.InternalAdd(point);
		}

		/// <summary>
		/// Creates the new instance of <see cref="Chart3DPoint"/> class.
		/// </summary>
		/// <returns>The created point.</returns>
		public Chart3DPoint AddNewPoint()
		{
			Chart3DPoint newPoint = new Chart3DPoint();
			Add(newPoint);
			return newPoint;
		}

		/// <summary>
		/// Removes the point by the specified index.
		/// </summary>
		/// <param name="index">The index of item to remove.</param>
		public void RemoveAt(int index)
		{
			this.InternalRemoveAt(index);
		}

		/// <summary>
		/// Removes the item from the collection.
		/// </summary>
		/// <param name="point">The point to remove.</param>		
		public void Remove(Chart3DPoint point)
		{

			int index = this.IndexOf(point);
			// A point not in this collection gives index -1 and is ignored, so removing it is a
			// no-op rather than an error.
			if (index >= 0) this.RemoveAt(index);
		}

		/// <summary>
		/// Removes all items from the collection.
		/// </summary>
		public new void Clear()
		{
			this.InternalClear();
		}

		#endregion
	}

	/// <summary>
	/// Represents a point for 3D chart series.
	/// </summary>
	/// <c1ds>
	///   <propignore name="Parent" />
	/// </c1ds> 
	public class Chart3DPoint : ChartObject
	{
		private static readonly PropsTable s_PropsTable = new PropsTable();
		private const string c_X = "X";
		private const string c_Y = "Y";
		private const string c_Z = "Z";
		private const double c_DefX = 0d;
		private const double c_DefY = 0d;
		private const double c_DefZ = 0d;
		private double _x, _y, _z;

		internal Chart3DPointsCollection Parent { get; set; }

		#region public properties

		/// <summary>
		/// Gets or sets the X-coordinate of the point.
		/// </summary>
		/// <c1>
		/// <features>
		/// Design
		/// </features>
		/// </c1>
		[DefaultValue(0d)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		[C1Description("Chart3DPoint.X", "The X-coordinate of the point.")]
		public double X
		{
			get { return _x; }
			set
			{
				// An equal value raises no PropertyChanged, so assigning the same coordinate does
				// not mark the report as changed.
				if (_x == value)
					return;
				_x = value;
				OnPropertyChanged("X");
			}
		}

		/// <summary>
		/// Gets or sets the Y-coordinate of the point.
		/// </summary>
		/// <c1>
		/// <features>
		/// Design
		/// </features>
		/// </c1>
		[DefaultValue(0d)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		[C1Description("Chart3DPoint.Y", "The Y-coordinate of the point.")]
		public double Y
		{
			get { return _y; }
			set
			{
				if (_y == value)
					return;
				_y = value;
				OnPropertyChanged("Y");
			}
		}

		/// <summary>
		/// Gets or sets the Z-coordinate of the point.
		/// </summary>
		/// <c1>
		/// <features>
		/// Design
		/// </features>
		/// </c1>
		[DefaultValue(0d)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		[C1Description("Chart3DPoint.Z", "The Z-coordinate of the point.")]
		public double Z
		{
			get { return _z; }
			set
			{
				if (_z == value)
					return;
				_z = value;
				OnPropertyChanged("Z");
			}
		}

		#endregion

		internal override bool IsDefault
		{
			get
			{
				// A point counts as default only when all three coordinates are 0 and the base
				// state is default as well.
				return base.IsDefault
					&& _x == c_DefX
					&& _y == c_DefY
					&& _z == c_DefZ;
			}
		}
		
		#region overrides

		/// <summary>
		/// Represents the exported string representation.
		/// </summary>
		/// <returns>Exported string representation.</returns>
		public override string ToString()
		{
			return string.Format("X={0}, Y={1}, Z={2}", _x, _y, _z);
		}

		/// <summary>
		/// Copies the value of another ChartObject into this one.
		/// </summary>
		/// <param name="source">Another ChartObject.</param>
		public override void AssignFrom(ChartObject source)
		{
			base.AssignFrom(source);
			Chart3DPoint src = source as Chart3DPoint;
			if (src == null)
				return;

			// Fields are copied directly, so copying raises no PropertyChanged for X, Y or Z.
			_x = src._x;
			_y = src._y;
			_z = src._z;
		}

		#endregion
		
		#region serialize

		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		private class PropsTable : C1PropsTable<Chart3DPoint>
		{
			public PropsTable()
			{
				// Each writer passes the default 0 so the serializer can leave out zero
				// coordinates; the reader assigns the field directly and raises no change
				// notification.
				base.RegisterProp(
					c_X,
					(w, o) => w.WriteDouble(c_X, o._x, c_DefX),
					(r, o) => o._x = r.ReadDouble());

				base.RegisterProp(
					c_Y,
					(w, o) => w.WriteDouble(c_Y, o._y, c_DefY),
					(r, o) => o._y = r.ReadDouble());

				base.RegisterProp(
					c_Z,
					(w, o) => w.WriteDouble(c_Z, o._z, c_DefZ),
					(r, o) => o._z = r.ReadDouble());
			}
		}

		#endregion
	}
}
