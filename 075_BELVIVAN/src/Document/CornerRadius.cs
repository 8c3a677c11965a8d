namespace BELVIVAN.Document
{
    using System.ComponentModel;
    using BELVIVAN.Document.Serialization;
    using System;

    /// <summary>
    /// Represents the radius of clipping for each corner of a rectangle.
    /// </summary>
    public struct CornerRadius
    {
        /// <summary>
        /// Default radius.
        /// </summary>
        public static readonly BELVIVAN.Document.CornerRadius Default;

        private double _topLeftX;
        private double _topLeftY;
        private double _topRightX;
        private double _topRightY;
        private double _bottomLeftX;
        private double _bottomLeftY;
        private double _bottomRightX;
        private double _bottomRightY;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="BELVIVAN.Document.CornerRadius"/> struct.
        /// </summary>
        /// <param name="all">Radius for all corners in all directions.</param>
        public CornerRadius(double all) { 
            // A single value fills both radii of every corner. For example, 5 gives 5 for all
            // eight fields.
            _topLeftX = _topLeftY = _topRightX = _topRightY = _bottomLeftX = _bottomLeftY = _bottomRightX = _bottomRightY = all;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BELVIVAN.Document.CornerRadius"/> struct.
        /// </summary>
        /// <param name="allX">Horizontal radius for all corners.</param>
        /// <param name="allY">Vertical radius for all corners.</param>
        public CornerRadius(double allX, double allY)
        {
            _topLeftX = _topRightX = _bottomLeftX = _bottomRightX = allX;
            _topLeftY = _topRightY = _bottomLeftY = _bottomRightY = allY;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BELVIVAN.Document.CornerRadius"/> struct.
        /// </summary>
        /// <param name="topLeftX">Horizontal radius for top left corner.</param>
        /// <param name="topLeftY">Vertical radius for top left corner.</param>
        /// <param name="topRightX">Horizontal radius for top right corner.</param>
        /// <param name="topRightY">Vertical radius for top right corner.</param>
        /// <param name="bottomLeftX">Horizontal radius for bottom left corner.</param>
        /// <param name="bottomLeftY">Vertical radius for bottom left corner.</param>
        /// <param name="bottomRightX">Horizontal radius for bottom right corner.</param>
        /// <param name="bottomRightY">Vertical radius for bottom right corner.</param>
        public CornerRadius(double topLeftX, double topLeftY, double topRightX, double topRightY, double bottomLeftX, double bottomLeftY, double bottomRightX, double bottomRightY) { 
            // The constructors write the fields directly, bypassing the negative-value checks in
            // the property setters.
            _topLeftX = topLeftX; _topLeftY = topLeftY; _topRightX = topRightX; _topRightY = topRightY; _bottomLeftX = bottomLeftX; _bottomLeftY = bottomLeftY; _bottomRightX = bottomRightX; _bottomRightY = bottomRightY;
        }

        private void SetAllX(double x)
        {
            TopLeftX = x;
            TopRightX = x;
            BottomLeftX = x;
            BottomRightX = x;
        }

        private void SetAllY(double y)
        {
            TopLeftY = y;
            TopRightY = y;
            BottomLeftY = y;
            BottomRightY = y;
        }

        /// <summary>
        /// Horizontal radius of the top-left corner.
        /// </summary>
        [DefaultValue(0)]
        public double TopLeftX
        {
            get { return _topLeftX; }
            // Negative radii are rejected. NaN passes this check, because NaN < 0 is false.
            set { if (value < 0d) throw new ArgumentException(); _topLeftX = value; }
        }

        /// <summary>
        /// Vertical radius of the top-left corner.
        /// </summary>
        [DefaultValue(0)]
        public double TopLeftY
        {
            get { return _topLeftY; }
            set { if (value < 0d) throw new ArgumentException(); _topLeftY = value; }
        }

        /// <summary>
        /// Horizontal radius of the top-right corner.
        /// </summary>
        [DefaultValue(0)]
        public double TopRightX
        {
            get { return _topRightX; }
            set { if (value < 0d) throw new ArgumentException(); _topRightX = value; }
        }

        /// <summary>
        /// Vertical radius of the top-right corner.
        /// </summary>
        [DefaultValue(0)]
        public double TopRightY
        {
            get { return _topRightY; }
            set { if (value < 0d) throw new ArgumentException(); _topRightY = value; }
        }

        /// <summary>
        /// Horizontal radius of the bottom-right corner.
        /// </summary>
        [DefaultValue(0)]
        public double BottomRightX
        {
            get { return _bottomRightX; }
            set { if (value < 0d) throw new ArgumentException(); _bottomRightX = value; }
        }

        /// <summary>
        /// Vertical radius of the bottom-right corner.
        /// </summary>
        [DefaultValue(0)]
        public double BottomRightY
        {
            get { return _bottomRightY; }
            set { if (value < 0d) throw new ArgumentException(); _bottomRightY = value; }
        }

        /// <summary>
        /// Horizontal radius of the bottom-left corner.
        /// </summary>
        [DefaultValue(0)]
        public double BottomLeftX
        {
            get { return _bottomLeftX; }
            set { if (value < 0d) throw new ArgumentException(); _bottomLeftX = value; }
        }

        /// <summary>
        /// Vertical radius of the bottom-left corner.
        /// </summary>
        [DefaultValue(0)]
        public double BottomLeftY
        {
            get { return _bottomLeftY; }
            set { if (value < 0d) throw new ArgumentException(); _bottomLeftY = value; }
        }

        /// <summary>
        /// Unified radius for all corners.
        /// </summary>
        public double? All
        {
            get
            {
                // Non-null only when every X radius and every Y radius agree and the two are
                // equal. For example, X all 4 and Y all 4 gives 4, while X 4 and Y 6 gives null.
                return AllX == AllY ? AllX : null;
            }
            set
            {
                // Assigning null is ignored, leaving the radii unchanged. AllX and AllY behave the
                // same way.
                if (value != null)
                {
                    SetAllX(value.Value);
                    SetAllY(value.Value);
                }
            }
        }

        /// <summary>
        /// Unified horizontal radius for all corners.
        /// </summary>
        public double? AllX
        {
            // Null means the horizontal radii differ across the corners.
            get { return TopLeftX == TopRightX && TopLeftX == BottomLeftX && TopLeftX == BottomRightX ? (double?)TopLeftX : null; }
            set
            {
                if (value != null)
                {
                    SetAllX(value.Value);
                }
            }
        }

        /// <summary>
        /// Unified vertical radius for all corners.
        /// </summary>
        public double? AllY
        {
            get { return TopLeftY == TopRightY && TopLeftY == BottomLeftY && TopLeftY == BottomRightY ? (double?)TopLeftY : null; }
            set
            {
                if (value != null)
                {
                    SetAllY(value.Value);
                }
            }
        }

        /// <summary>
        /// Returns a string representation of the corner radius.
        /// </summary>
        /// <returns>A string.</returns>
        public override string ToString()
        {
            return BELVIVAN.Document.Serialization.C1Serializer.CornerRadiusToString(this); 
        }
    }
}
