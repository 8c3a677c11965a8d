using System;
using System.ComponentModel;
using C1.Win.Document.Serialization;

namespace C1.Win.Document
{
	/// <summary>
	/// Describes a corner radius of a rectangle.
	/// </summary>
	[TypeConverter(typeof(CornerRadiusConverter))]
	public struct CornerRadius
	{
		/// <summary>
		/// Gets a default zero radius.
		/// </summary>
		public static readonly CornerRadius Default = new CornerRadius();
		/// <summary>
		/// The X and Y radii are separate for each corner, so corners can be elliptical.
		/// </summary>
		private double _topLeftX;
		private double _topLeftY;
		private double _topRightX;
		private double _topRightY;
		private double _bottomLeftX;
		private double _bottomLeftY;
		private double _bottomRightX;
		private double _bottomRightY;
		/// <summary>
		/// Creates new corner radius.
		/// </summary>
		/// <param name="all">Specifies all corners radius.</param>
		public CornerRadius(double all)
		{
			// Constructors assign the fields directly and skip the negative check done in the
			// property setters.
			_topLeftX = _topLeftY = _topRightX = _topRightY = _bottomLeftX = _bottomLeftY = _bottomRightX = _bottomRightY = all;
		}
		/// <summary>
		/// Creates new corner radius.
		/// </summary>
		/// <param name="allX">Specifies radius x for all corners.</param>
		/// <param name="allY">Specifies radius y for all corners.</param>
		public CornerRadius(double allX, double allY)
		{
			_topLeftX = _topRightX = _bottomLeftX = _bottomRightX = allX;
			_topLeftY = _topRightY = _bottomLeftY = _bottomRightY = allY;
		}
		/// <summary>
		/// Creates new corner radius.
		/// </summary>
		/// <param name="topLeftX">Specifies radius x for top left corner.</param>
		/// <param name="topLeftY">Specifies radius y for top left corner.</param>
		/// <param name="topRightX">Specifies radius x for top right corner.</param>
		/// <param name="topRightY">Specifies radius y for top right corner.</param>
		/// <param name="bottomLeftX">Specifies radius x for bottom left corner.</param>
		/// <param name="bottomLeftY">Specifies radius y for bottom left corner.</param>
		/// <param name="bottomRightX">Specifies radius x for bottom right corner.</param>
		/// <param name="bottomRightY">Specifies radius y for bottom right corner.</param>
		public CornerRadius(double topLeftX, double topLeftY, double topRightX, double topRightY, double bottomLeftX, double bottomLeftY, double bottomRightX, double bottomRightY)
		{
			_topLeftX = topLeftX;
			_topLeftY = topLeftY;
			_topRightX = topRightX;
			_topRightY = topRightY;
			_bottomLeftX = bottomLeftX;
			_bottomLeftY = bottomLeftY;
			_bottomRightX = bottomRightX;
			_bottomRightY = bottomRightY;
		}
		/// <summary>
		/// Goes through the property setters, so a negative value throws ArgumentException. The
		/// throw comes from the first setter, before any corner has changed.
		/// </summary>
		private void SetAllX(double x)
		{
			TopLeftX = x; TopRightX = x; BottomLeftX = x; BottomRightX = x;
		}
		private void SetAllY(double y)
		{
			TopLeftY = y; TopRightY = y; BottomLeftY = y; BottomRightY = y;
		}
		/// <summary>
		/// Specifies the x-radius of the top left corner.
		/// </summary>
		[DefaultValue(0), RefreshProperties(RefreshProperties.All)]
		[C1Description("CornerRadius.TopLeftX", "Specifies the x-radius of the upper left corner.")]
		public double TopLeftX
		{
			get { return _topLeftX; }
			set
			{
				// Zero means a square corner. Negative values are rejected. NaN compares false
				// here and is accepted.
				if (value < 0) throw new ArgumentException();
				_topLeftX = value;
			}
		}
		/// <summary>
		/// Specifies the y-radius of the top left corner.
		/// </summary>
		[DefaultValue(0), RefreshProperties(RefreshProperties.All)]
		[C1Description("CornerRadius.TopLeftY", "Specifies the y-radius of the upper left corner.")]
		public double TopLeftY
		{
			get { return _topLeftY; }
			set
			{
				if (value < 0) throw new ArgumentException();
				_topLeftY = value;
			}
		}
		/// <summary>
		/// Specifies the x-radius of the top right corner.
		/// </summary>
		[DefaultValue(0), RefreshProperties(RefreshProperties.All)]
		[C1Description("CornerRadius.TopRightX", "Specifies the x-radius of the upper right corner.")]
		public double TopRightX
		{
			get { return _topRightX; }
			set
			{
				if (value < 0) throw new ArgumentException();
				_topRightX = value;
			}
		}
		/// <summary>
		/// Specifies the y-radius of the top right corner.
		/// </summary>
		[DefaultValue(0), RefreshProperties(RefreshProperties.All)]
		[C1Description("CornerRadius.TopRightY", "Specifies the y-radius of the upper right corner.")]
		public double TopRightY
		{
			get { return _topRightY; }
			set
			{
				if (value < 0) throw new ArgumentException();
				_topRightY = value;
			}
		}
		/// <summary>
		/// Specifies the x-radius of the bottom right corner.
		/// </summary>
		[DefaultValue(0), RefreshProperties(RefreshProperties.All)]
		[C1Description("CornerRadius.BottomRightX", "Specifies the x-radius of the bottom right corner.")]
		public double BottomRightX
		{
			get { return _bottomRightX; }
			set
			{
				if (value < 0) throw new ArgumentException();
				_bottomRightX = value;
			}
		}
		/// <summary>
		/// Specifies the y-radius of the bottom right corner.
		/// </summary>
		[DefaultValue(0), RefreshProperties(RefreshProperties.All)]
		[C1Description("CornerRadius.BottomRightY", "Specifies the y-radius of the bottom right corner.")]
		public double BottomRightY
		{
			get { return _bottomRightY; }
			set
			{
				if (value < 0) throw new ArgumentException();
				_bottomRightY = value;
			}
		}
		/// <summary>
		/// Specifies the x-radius of the bottom left corner.
		/// </summary>
		[DefaultValue(0), RefreshProperties(RefreshProperties.All)]
		[C1Description("CornerRadius.BottomLeftX", "Specifies the x-radius of the bottom left corner.")]
		public double BottomLeftX
		{
			get { return _bottomLeftX; }
			set
			{
				if (value < 0) throw new ArgumentException();
				_bottomLeftX = value;
			}
		}
		/// <summary>
		/// Specifies the y-radius of the bottom left corner.
		/// </summary>
		[DefaultValue(0), RefreshProperties(RefreshProperties.All)]
		[C1Description("CornerRadius.BottomLeftY", "Specifies the y-radius of the bottom left corner.")]
		public double BottomLeftY
		{
			get { return _bottomLeftY; }
			set
			{
				if (value < 0) throw new ArgumentException();
				_bottomLeftY = value;
			}
		}
		/// <summary>
		/// Specifies a single radius value for all corners.
		/// </summary>
		[RefreshProperties(RefreshProperties.All)]
		[C1Description("CornerRadius.All", "Specifies a single radius value for all corners.")]
		public double? All
		{
			// Returns a value only when every X radius and every Y radius equal one common number.
			// For example, X=4 and Y=4 give 4, but X=4 and Y=2 give null.
			get { return AllX == AllY ? AllX : null; }
			set
			{
				// Setting null leaves all radii unchanged, which lets a property grid show a mixed
				// value without resetting it.
				if (value != null)
				{
					SetAllX((double)value);
					SetAllY((double)value);
				}
			}
		}
		/// <summary>
		/// Specifies a single X radius value for all corners.
		/// </summary>
		[RefreshProperties(RefreshProperties.All)]
		[C1Description("CornerRadius.AllX", "Specifies a single X radius value for all corners.")]
		public double? AllX
		{
			// Uses exact double equality, so values such as 1.0 and 1.0000001 count as different
			// and give null.
			get { return TopLeftX == TopRightX && TopLeftX == BottomLeftX && TopLeftX == BottomRightX ? TopLeftX : (double?)null; }
			set { if (value != null) { SetAllX((double)value); } }
		}
		/// <summary>
		/// Specifies a single Y radius value for all corners.
		/// </summary>
		[RefreshProperties(RefreshProperties.All)]
		[C1Description("CornerRadius.AllY", "Specifies a single Y radius value for all corners.")]
		public double? AllY
		{
			get { return TopLeftY == TopRightY && TopLeftY == BottomLeftY && TopLeftY == BottomRightY ? TopLeftY : (double?)null; }
			set { if (value != null) { SetAllY((double)value); } }
		}
		/// <include file='doc.xml' path='doc/ToStringMethod/*' />
		public override string ToString()
		{
			// The text format is produced by C1Serializer. CornerRadiusConverter presumably parses
			// the same format.
			return C1Serializer.CornerRadiusToString(this);
		}
	}
}
