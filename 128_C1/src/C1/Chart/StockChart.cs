namespace C1.Chart
{
    /// <summary>
    /// Represents the size of a chart element as a value and the way it is measured.
    /// </summary>
    public class ElementSize
    {
        /// <summary>
        /// Gets or sets how the size value is measured.
        /// </summary>
        public ElementSizeType SizeType { get; set; }

        /// <summary>
        /// Gets or sets the size value.
        /// </summary>
        public double Value { get; set; }

        /// <summary>
        /// Determines whether two sizes are equal.
        /// </summary>
        public static bool operator ==(ElementSize size1, ElementSize size2)
        {
            // A null operand equals only null (it threw here: x == null is how callers test for no size).
            if (ReferenceEquals(size1, null) || ReferenceEquals(size2, null))
                return ReferenceEquals(size1, size2);
            return size1.SizeType == size2.SizeType && size1.Value == size2.Value;
        }

        /// <summary>
        /// Determines whether two sizes differ.
        /// </summary>
        public static bool operator !=(ElementSize size1, ElementSize size2)
        {
            return !(size1 == size2);
        }

        /// <summary>
        /// Determines whether the specified object is an equal size.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is ElementSize))
                return false;
            var size = (ElementSize)obj;
            return this == size;
        }

        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        public override int GetHashCode()
        {
            // The hash is by reference, so two equal sizes can give different hashes; avoid using
            // ElementSize as a dictionary or set key.
            return base.GetHashCode();
        }
    }

    /// <summary>
    /// Specifies how the size of an element is measured.
    /// </summary>
    public enum ElementSizeType
    {
#pragma warning disable CS1591
        Absolute,
        /// <summary>
        /// Pixel and Absolute share one value, so they compare equal and cannot be told apart at
        /// run time.
        /// </summary>
        Pixel = Absolute,
        Relative,
        Percentage
#pragma warning restore CS1591
    }
}
