namespace C1.Win.TouchToolKit {
    using System.Drawing;
    using System.ComponentModel;

    /// <summary>
    /// 
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public struct ManipulationDelta {
        /// <summary>
        /// Gets the translation.
        /// </summary>
        /// <remarks>
        /// Corresponds to a change in the origin of a manipulation since the last event.
        /// 
        /// A translation is two-dimensional vector with X and Y components. These components describe how the origin of the manipulation, 
        /// expressed in screen coordinates, changed since the last manipulation event. Positive X values represent movement to the right 
        /// and positive Y values represent movement down. Zero means either there was no change, or that the manipulation 
        /// is yielding neither a performance benefit nor inertia behavior at the specific point in time.
        /// 
        /// A mouse adapter should always forward translation data, as mentioned above.  A device adapter should generate these 2 
        /// vectors if a device exists that can natively do it.  However, the TouchInteractionAdapter can convert it to these 2 
        /// vectors if not.
        /// </remarks>
        public Point Translation;

        /// <summary>
        /// Gets the scale.
        /// </summary>
        /// <remarks>
        /// Corresponds to a change in the relative scale of a manipulation since the last event.
        /// 
        /// A scale is a set of two-dimensional vectors which diverge or converge. Scale values of zero, an absent value, or one 
        /// represent no change in scale. Scale values greater than one are expansion, and scale values less than one are contraction.
        /// 
        /// A device adapter should generate scale if its device natively supports it rather than passing it through to expansion 
        /// or rotation.
        /// 
        /// A touch adapter or TouchInteractionAdapter should generate expansion and rotation, and a device adapter should not.
        /// </remarks>
        public float Scale;

        /// <summary>
        /// Gets the rotation.
        /// </summary>
        /// <remarks>
        /// Corresponds to a change in rotation of a manipulation since the last event.
        /// 
        /// Rotation is a single degree of freedom of twisting around an axis normal to the manipulated surface. A rotation is defined 
        /// as a value of zero if a manipulation has no rotation or if it is yielding neither performance benefits nor inertia behavior. 
        /// Clockwise rotation is positive and counter-clockwise rotation is negative.
        /// 
        /// A mouse adapter should always forward rotation data, as mentioned above.  A device adapter should generate rotation 
        /// if a device exists that can natively do it.  However, the TouchInteractionAdapter can convert scale into expansion 
        /// and rotation if not.
        /// </remarks>
        public float Rotation;

        /// <summary>
        /// Gets the expansion as percentage.
        /// </summary>
        /// <remarks>
        /// Corresponds to a change in the expansion (zoom) factor of a manipulation since the last event.
        /// 
        /// Expansion is a single degree of freedom of moving closer to or further away from the manipulated surface. Expansion values
        /// of zero or an absent value means that a manipulation has no expansion or is yielding neither performance benefits nor 
        /// inertia behavior. Expand, zoom in, or zoom out, forward expansion values are multipliers. Retract, zoom out, or zoom in, 
        /// backward expansion values are divisors.
        /// 
        /// A touch adapter or TouchInteractionAdapter should generate expansion and rotation if the touch device does not 
        /// natively support zoom, and a device adapter should not.
        /// </remarks>
        public float Expansion;
    }
}
