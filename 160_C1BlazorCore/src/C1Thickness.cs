using System;

namespace C1.Blazor.Core
{
    /// <summary>
    /// Describes the thickness of a frame around a rectangle. Four Double values describe the Left,
    /// Top, Right, and Bottom sides of the rectangle, respectively.
    /// </summary>
    public struct C1Thickness : ICloneable
    {
        /// <summary>
        /// C1Thickness Initialization
        /// </summary>
        /// <param name="uniformLength"></param>
        public C1Thickness(double uniformLength) : this(uniformLength, uniformLength, uniformLength, uniformLength) { }
        /// <summary>
        /// C1Thickness Initialization
        /// </summary>
        /// <param name="left"></param>
        /// <param name="top"></param>
        /// <param name="right"></param>
        /// <param name="bottom"></param>
        public C1Thickness(double left, double top, double right, double bottom)
        {
            // Argument order is Left, Top, Right, Bottom; callers must pass values in this order.
            this.Left = left;
            this.Top = top;
            this.Right = right;
            this.Bottom = bottom;
        }
        /// <summary>
        /// Gets or sets the bottom thickness.
        /// </summary>
        public double Bottom { get; set; }
        /// <summary>
        /// Gets or sets the left thickness.
        /// </summary>
        public double Left { get; set; }
        /// <summary>
        /// Gets or sets the right thickness.
        /// </summary>
        public double Right { get; set; }
        /// <summary>
        /// Gets or sets the top thickness.
        /// </summary>
        public double Top { get; set; }
        /// <summary>
        /// Value is ​true if Left, Top, Right, and Bottom are each equal; otherwise, false.
        /// </summary>
        public bool IsUniform { get { return this.Left == this.Right && this.Left == this.Top && this.Left == this.Bottom; } }
        /// <summary>
        /// Gets a value that indicates whether all Thickness dimensions are equal to zero.
        /// </summary>
        public bool IsZero { get { return this.Left == 0D && this.Top == 0D && this.Right == 0D && this.Bottom == 0D; } }
        /// <summary>
        /// Create Clone
        /// </summary>
        /// <returns></returns>
        public object Clone() { return new C1Thickness(this.Left, this.Top, this.Right, this.Bottom); }
        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>
        /// <c>true</c> if the specified object is equal to the current object; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            // Null or any boxed value of another type returns false.
            if (obj is C1Thickness)
            {
                var other = (C1Thickness)obj;
                // Exact double comparison: a NaN side never compares equal, not even to the same
                // value. Keep this rule in step with operator ==.
                return other.Left == this.Left && other.Top == this.Top && other.Right == this.Right && other.Bottom == this.Bottom;
            }
            return false;
        }
        /// <summary>
        /// Returns the hash code for this object.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // XOR of the four hashes matches Equals: equal thicknesses give equal hashes. Swapping
            // sides gives the same hash, so (1,2,3,4) and (2,1,3,4) collide. Collisions are
            // allowed because a hash match does not imply equality.
            return this.Left.GetHashCode() ^ this.Top.GetHashCode() ^ this.Right.GetHashCode() ^ this.Bottom.GetHashCode();
        }
        /// <summary>
        /// Operator ==
        /// </summary>
        /// <param name="t1"></param>
        /// <param name="t2"></param>
        /// <returns></returns>
        public static bool operator ==(C1Thickness t1, C1Thickness t2)
        {
            // Same rule as Equals. Change both together so == and Equals never disagree.
            return t1.Left == t2.Left && t1.Top == t2.Top && t1.Right == t2.Right && t1.Bottom == t2.Bottom;
        }
        /// <summary>
        /// Operator !=
        /// </summary>
        /// <param name="t1"></param>
        /// <param name="t2"></param>
        /// <returns></returns>
        public static bool operator !=(C1Thickness t1, C1Thickness t2)
        {
            return !(t1 == t2);
        }
        /// <summary>
        /// Creates a new Thickness with the specified value.
        /// </summary>
        /// <param name="uniformLength"></param>
        public static implicit operator C1Thickness(double uniformLength)
        {
            // For example, 5 becomes (5, 5, 5, 5).
            return new C1Thickness(uniformLength);
        }
        public static implicit operator C1Thickness(string thicknessString)
        {
            C1Thickness t;

            // The boolean result is not checked, so t is returned exactly as TryParse wrote it.
            ThicknessEx.TryParse(thicknessString, out t);

            return t;
        }
        /// <summary>
        /// Creates and returns a string representation of this Thickness.
        /// </summary>
        public override string ToString()
        {
            // On a struct, base.ToString() gives the full type name. For example, (1, 2, 3, 4)
            // prints as "C1.Blazor.Core.C1Thickness(1, 2, 3, 4)". The numbers use the current
            // culture.
            return $"{base.ToString()}({Left}, {Top}, {Right}, {Bottom})";
        }
    }
}
