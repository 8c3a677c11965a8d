using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using C1.Win.C1Themes.Serialization;

namespace C1.Win.C1Themes
{
    /// <summary>
    /// Describes a <see cref="Blend"/> multi-color blending
    /// pattern for gradient brushes.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ThemeBlend : ThemeCollection<ThemeBlendItem>
    {
        #region Default
        /// <summary>
        /// Default <see cref="ThemeBlend"/>.
        /// </summary>
        public static readonly ThemeBlend Default = new ThemeBlend(
            new ThemeBlendItem(0f, 0f),
            new ThemeBlendItem(1f, 1f)
        );
        #endregion

        #region Constructors
        /// <summary>
        /// Creates an instance of <see cref="ThemeBlend"/>.
        /// </summary>
        public ThemeBlend()
        {
        }

        /// <summary>
        /// Creates an instance of <see cref="ThemeBlend"/> by cloning
        /// the items from the provided source.
        /// </summary>
        /// <param name="items">The items to clone.</param>
        public ThemeBlend(params ThemeBlendItem[] items)
            : base(items)
        {
        }

        /// <summary>
        /// Creates an instance of <see cref="ThemeBlend"/> by cloning
        /// the items from the provided source.
        /// </summary>
        /// <param name="items">The items to clone.</param>
        public ThemeBlend(IEnumerable<ThemeBlendItem> items)
            : base(items)
        {
        }

        /// <summary>
        /// Creates an instance of <see cref="ThemeBlend"/> by
        /// converting the provided <see cref="Blend"/> value.
        /// </summary>
        /// <param name="blend">The <see cref="Blend"/> to convert.</param>
        public ThemeBlend(Blend blend)
        {
            // A null array counts as length 0, so a Blend with no arrays gives an empty
            // collection.
            int posLength = blend.Positions == null ? 0 : blend.Positions.Length;
            int factorsLength = blend.Factors == null ? 0 : blend.Factors.Length;
            // Positions and factors are paired by index, so arrays of different lengths throw
            // ArgumentException.
            if (posLength != factorsLength) throw new ArgumentException();
            for (int i = 0; i < posLength; i++)
                Add(new ThemeBlendItem(new ThemeFloatValue(blend.Positions[i]), new ThemeFloatValue(blend.Factors[i])));
        }
        #endregion

        #region Clone types

        /// <inheritdoc />
        protected override ThemeCollection<ThemeBlendItem> CreateInstance()
        {
            return new ThemeBlend();
        }
        #endregion

        #region Conversion


        /// <summary>
        /// Converts the current instance to a native <see cref="Blend"/> instance.
        /// </summary>
        public Blend ToBlend()
        {
            // At least two items are needed, and each item must have both a position and a factor,
            // or the conversion throws.
            if (Count < 2) throw new Exception(Strings.C1Theme.InvalidBlend);
            List<float> positions = new List<float>();
            List<float> factors = new List<float>();
            for (int i = 0; i < Count; i++)
            {
                float val;
                if (!this[i].Position.TryGetValue(out val)) throw new Exception(Strings.C1Theme.InvalidBlend);
                positions.Add(val);
                if (!this[i].Factor.TryGetValue(out val)) throw new Exception(Strings.C1Theme.InvalidBlend);
                factors.Add(val);
            }
            // The ends are filled in where needed. For example, the positions 0.2 and 0.8 with
            // factors 0.5 and 0.7 become positions 0, 0.2, 0.8, 1 with factors 0, 0.5, 0.7, 1.
            if (positions[0] != 0f)
            {
                positions.Insert(0, 0f);
                factors.Insert(0, 0f);
            }
            if (positions[positions.Count - 1] != 1f)
            {
                positions.Add(1f);
                factors.Add(1f);
            }
            return new Blend() { Positions = positions.ToArray(), Factors = factors.ToArray() };
        }
        #endregion

        #region Public Members
        /// <summary>
        /// Gets a value that indicates whether this instance of <see cref="ThemeBlend" /> is properly
        /// initialized and contains at least 2 <see cref="ThemeBlendItem"/> with correct positions
        /// and factors.
        /// </summary>
        public bool Valid
        {
            get
            {
                // Every position and factor must lie between 0 and 1 inclusive. The order of the
                // items is not checked.
                if (Count < 2) return false;
                foreach (ThemeBlendItem item in this)
                {
                    float val;
                    if (!item.Position.TryGetValue(out val) || val < 0 || val > 1) return false;
                    if (!item.Factor.TryGetValue(out val) || val < 0 || val > 1) return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Determines whether the specified values have the same state.
        /// </summary>
        /// <param name="v1">The first value to compare, or null.</param>
        /// <param name="v2">The second value to compare, or null.</param>
        /// <returns>
        /// true if the specified values have the same state; otherwise, false.
        /// </returns>
        public static bool IsBlendEqual(ThemeBlend v1, ThemeBlend v2)
        {
            // Two nulls count as equal; one null and one instance do not.
            if (v1 == null && v2 == null) return true;
            if (v1 == null && v2 != null || v1 != null && v2 == null) return false;
            return v1.Equals(v2);
        }
        #endregion

        // implicit conversion

        #region Implicit Cast
        /// <summary>
        /// Returns value as native <see cref="Blend"/> object.
        /// </summary>
        /// <param name="value">The value to be converted.</param>
        /// <returns>Native <see cref="Blend"/> object.</returns>
        public static implicit operator Blend(ThemeBlend value)
        {
            // A null value converts to null. A non-null value converts through ToBlend, which can
            // throw.
            return value == null ? null : value.ToBlend();
        }

        /// <summary>
        /// Returns Blend as <see cref="ThemeBlend"/> type.
        /// </summary>
        /// <param name="value">The value to be converted.</param>
        /// <returns>The <see cref="ThemeBlend"/> type.</returns>
        public static implicit operator ThemeBlend(Blend value)
        {
            return value == null ? null : new ThemeBlend(value);
        }
        #endregion
    }
}
