using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using C1.Win.Interop;
namespace C1.Win.FlexReport.Chart
{
	/// <summary>
	/// Class represents collection of palette colors.
	/// </summary>
	public class Chart3DColorsCollection : CollectionBase
	{
        /// <summary>
        /// Gets or sets a predefined color set.
        /// </summary>
        ChartColorSet _colorSet;

        /// <summary>
        /// Set while the collection is rebuilt in bulk so the insert, remove and set hooks update
        /// the colour set state but do not raise ColorsChanged once per item.
        /// </summary>
        bool _onChanging;
        readonly Chart3DContourStyles _parent;
        /// <summary>
        /// Predefined palettes, compared item by item by CheckArray, so their order and content
        /// define what counts as each named colour set.
        /// </summary>
        static readonly Color[] ColorsRainbow = new Color[] { C1Colors.FromRgb(255, 0, 0), C1Colors.FromRgb(255, 165, 0), C1Colors.FromRgb(255, 255, 0), C1Colors.FromRgb(0, 128, 0), C1Colors.FromRgb(135, 206, 235), C1Colors.FromRgb(0, 0, 255), C1Colors.FromRgb(238, 130, 238) };
        static readonly Color[] ColorsRevRainbow = new Color[] { C1Colors.FromRgb(238, 130, 238), C1Colors.FromRgb(0, 0, 255), C1Colors.FromRgb(135, 206, 235), C1Colors.FromRgb(0, 128, 0), C1Colors.FromRgb(255, 255, 0), C1Colors.FromRgb(255, 165, 0), C1Colors.FromRgb(255, 0, 0) };
        static readonly Color[] ColorsBlackWhite = new Color[] { C1Colors.FromRgb(0, 0, 0), C1Colors.FromRgb(255, 255, 255) };
        static readonly Color[] ColorsWhiteBlack = new Color[] { C1Colors.FromRgb(255, 255, 255), C1Colors.FromRgb(0, 0, 0) };
        static readonly Color[] ColorsGreenBlue = new Color[] { C1Colors.FromRgb(0, 128, 0), C1Colors.FromRgb(0, 0, 255) };
        static readonly Color[] ColorsRedWhite = new Color[] { C1Colors.FromRgb(255, 0, 0), C1Colors.FromRgb(255, 255, 255) };
        static readonly Color[] ColorsBluePink = new Color[] { C1Colors.FromRgb(0, 0, 255), C1Colors.FromRgb(255, 192, 203) };
        static readonly Color[] ColorsBlueWhiteRed = new Color[] { C1Colors.FromRgb(0, 0, 255), C1Colors.FromRgb(255, 255, 255), C1Colors.FromRgb(255, 0, 0) };
        static readonly Color[] ColorsBlackRedYellow = new Color[] { C1Colors.FromRgb(0, 0, 0), C1Colors.FromRgb(255, 0, 0), C1Colors.FromRgb(255, 255, 0) };
        static readonly Color[] ColorsGreenPurpleYellow = new Color[] { C1Colors.FromRgb(0, 128, 0), C1Colors.FromRgb(128, 0, 128), C1Colors.FromRgb(255, 255, 0) };

        /// <summary>
        /// The parent is stored but not read anywhere here; construction always starts from the
        /// two-colour default palette.
        /// </summary>
        internal Chart3DColorsCollection(Chart3DContourStyles parent)
        {
            _parent = parent;
            InitDefault();
        }

        internal void InitDefault()
        {
            // A palette that already holds two or more colours is kept as it is; only an empty or
            // one-colour palette is reset to black and red.
            if (Count > 1)
            {
                return;
            }

            _onChanging = true;
            // Clear goes through CollectionBase, so the clear hooks run with _onChanging set and
            // no event is raised.
            Clear();
            // Added through List so the insert hook runs; the second add makes Count 2, which
            // marks the set as Custom in OnColorsChanged.
            List.Add(C1Colors.FromRgb(0, 0, 0));
            List.Add(C1Colors.FromRgb(255, 0, 0));
            _onChanging = false;
        }

        internal bool OnChanging
        {
            get
            {
                return _onChanging;
            }
            set
            {
                _onChanging = value;
            }
        }

        /// <summary>
        /// The getter can change the stored value: if the colours no longer match the named
        /// palette, it is downgraded to Custom before it is returned.
        /// </summary>
        internal ChartColorSet ColorSet
        {
            get
            {
                CheckColorSet();
                return _colorSet;
            }

            set
            {
                // Assigning the current set again does nothing, so a palette edited by hand is not
                // restored by setting the same named set again.
                if (value == _colorSet)
                {
                    return;
                }

                _colorSet = value;
                _onChanging = true;
                // Custom and any value without a case leave the colours unchanged. The set is
                // still recorded, and the getter keeps it only while the colours match.
                switch (value)
                {
                    // set predefined color set
                    case ChartColorSet.Rainbow:
                        Clear();
                        // AddRange on InnerList skips the insert hooks, so no ColorsChanged is
                        // raised and _colorSet is not reset to Custom by OnColorsChanged.
                        InnerList.AddRange(ColorsRainbow);
                        break;
                    case ChartColorSet.RevRainbow:
                        Clear();
                        InnerList.AddRange(ColorsRevRainbow);
                        break;
                    case ChartColorSet.BlackWhite:
                        Clear();
                        InnerList.AddRange(ColorsBlackWhite);
                        break;
                    case ChartColorSet.WhiteBlack:
                        Clear();
                        InnerList.AddRange(ColorsWhiteBlack);
                        break;
                    case ChartColorSet.BlackRedYellow:
                        Clear();
                        InnerList.AddRange(ColorsBlackRedYellow);
                        break;
                    case ChartColorSet.BluePink:
                        Clear();
                        InnerList.AddRange(ColorsBluePink);
                        break;
                    case ChartColorSet.BlueWhiteRed:
                        Clear();
                        InnerList.AddRange(ColorsBlueWhiteRed);
                        break;
                    case ChartColorSet.GreenBlue:
                        Clear();
                        InnerList.AddRange(ColorsGreenBlue);
                        break;
                    case ChartColorSet.GreenPurpleYellow:
                        Clear();
                        InnerList.AddRange(ColorsGreenPurpleYellow);
                        break;
                    case ChartColorSet.RedWhite:
                        Clear();
                        InnerList.AddRange(ColorsRedWhite);
                        break;
                }

                // No event is raised after a predefined set is applied; listeners see this change
                // only through the ColorSet value.
                _onChanging = false;
            }
        }

        /// <summary>
        /// True only for exactly black then red, the palette InitDefault builds; the colour set
        /// value is not checked.
        /// </summary>
        internal bool IsDefault()
        {
            return Count == 2 && C1Colors.AreColorsEqual(this[0], C1Colors.FromRgb(0, 0, 0)) && C1Colors.AreColorsEqual(this[1], C1Colors.FromRgb(255, 0, 0));
        }

        internal void AssignFrom(Chart3DColorsCollection other)
        {
            _onChanging = true;
            // Copies the raw field rather than the checked getter, so a stale named set on the
            // source is copied as it stands.
            ColorSet = other._colorSet;
            // A custom palette on the source, the default one included, is copied item by item.
            if (_colorSet == ChartColorSet.Custom)
            {
                Clear();
                // Items go into InnerList directly, so the copy raises no ColorsChanged;
                // _onChanging is also set around the whole copy.
                foreach (object color in other)
                {
                    InnerList.Add(color);
                }
            }

            _onChanging = false;
        }

        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);
            OnColorsChanged();
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            base.OnRemoveComplete(index, value);
            OnColorsChanged();
        }

        protected override void OnSetComplete(int index, object oldValue, object newValue)
        {
            base.OnSetComplete(index, oldValue, newValue);
            // Items are assumed to be Color; a value of any other type would throw here.
            Color oldValueCol = (Color)oldValue;
            Color newValueCol = (Color)newValue;
            // A set to an equal colour raises no change, so the colour set stays named.
            if (!C1Colors.AreColorsEqual(oldValueCol, newValueCol))
            {
                OnColorsChanged();
            }
        }

        /// <summary>
		/// The event occurs when changed some of the colors.
        /// </summary>
		public event EventHandler ColorsChanged;

        /// <summary>
        /// Gets or sets a color at the specified index location.
        /// </summary>
        public Color this[int i]
        {
            get
            {
                return (Color)InnerList[i];
            }
            // Writes InnerList directly and calls OnSetComplete by hand, so the CollectionBase set
            // validation and OnSet hooks are skipped.
            set
            {
                Color oldColor = (Color)InnerList[i];
                InnerList[i] = value;
                OnSetComplete(i, oldColor, value);
            }
        }

        /// <summary>
        /// Adds new color.
        /// </summary>
        /// <param name="color">The color to add.</param>
        /// <returns>The index where the color is placed.</returns>
		public int Add(Color color)
		{
            return List.Add(color);
		}

        /// <summary>
        /// Returns the true value if the collection contains the specifies color,
        /// otherwise returns false.
        /// </summary>
        /// <param name="color">The color to check.</param>
        /// <returns>The true value if the collection contains the specified color,
        /// otherwise returns false.</returns>
		public bool Contains(Color color)
		{
            return List.Contains(color);
        }

        /// <summary>
        /// Copies the entire one-dimensional array to the destination array, starting at the specified index of the destination array.
        /// </summary>
        /// <param name="array">The one-dimensional one dimensional array with colors.</param>
        /// <param name="index">The zero-based index in the destination array at which copying begins.</param>
		public void CopyTo(Color[] array, int index)
		{
            List.CopyTo(array, index);
        }

        /// <summary>
        /// Finds the specified color and returns a zero-based index if it has found.
        /// If it has not found the specifies colors the negative value
        /// will be returned.
        /// </summary>
        /// <param name="color">The color to find.</param>
        /// <returns>The zero-based index that has the desired color if it has found,
        /// otherwise negative value will be returned.</returns>
		public int IndexOf(Color color)
		{
            return List.IndexOf(color);
        }

        /// <summary>
        /// Removes specified color from the collection.
        /// </summary>
        /// <param name="color">The color to remove.</param>
		public void Remove(Color color)
		{
            List.Remove(color);
		}
        /// <summary>
        /// Inserts the specified color at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index where the color will be located.</param>
        /// <param name="color">The color to insert.</param>
		public void Insert(int index, Color color)
		{
            List.Insert(index, color);
		}

		/// <summary>
		/// Any item change made through the hooks with two or more colours turns the set into
		/// Custom, even while _onChanging suppresses the event.
		/// </summary>
		private void OnColorsChanged()
		{
            // With zero or one colour the previous set name is kept.
            if (Count > 1)
            {
                _colorSet = ChartColorSet.Custom;
            }

		    if (_onChanging)
		    {
		        return;
		    }

		    if (ColorsChanged != null)
		    {
		        ColorsChanged(this, new EventArgs());
		    }
        }

        private void CheckColorSet()
        {
            // Custom and unlisted values are left as they are; only named sets are checked against
            // their palettes.
            switch (_colorSet)
            {
                // check predefined color set
                case ChartColorSet.Rainbow:
                    if (!CheckArray(ColorsRainbow))
                    {
                        _colorSet = ChartColorSet.Custom;
                    }
                    break;
                case ChartColorSet.RevRainbow:
                    if (!CheckArray(ColorsRevRainbow))
                    {
                        _colorSet = ChartColorSet.Custom;
                    }
                    break;
                case ChartColorSet.BlackWhite:
                    if (!CheckArray(ColorsBlackWhite))
                    {
                        _colorSet = ChartColorSet.Custom;
                    }
                    break;
                case ChartColorSet.WhiteBlack:
                    if (!CheckArray(ColorsWhiteBlack))
                    {
                        _colorSet = ChartColorSet.Custom;
                    }
                    break;
                case ChartColorSet.BlackRedYellow:
                    if (!CheckArray(ColorsBlackRedYellow))
                    {
                        _colorSet = ChartColorSet.Custom;
                    }
                    break;
                case ChartColorSet.BluePink:
                    if (!CheckArray(ColorsBluePink))
                    {
                        _colorSet = ChartColorSet.Custom;
                    }
                    break;
                case ChartColorSet.BlueWhiteRed:
                    if (!CheckArray(ColorsBlueWhiteRed))
                    {
                        _colorSet = ChartColorSet.Custom;
                    }
                    break;
                case ChartColorSet.GreenBlue:
                    if (!CheckArray(ColorsGreenBlue))
                    {
                        _colorSet = ChartColorSet.Custom;
                    }
                    break;
                case ChartColorSet.GreenPurpleYellow:
                    if (!CheckArray(ColorsGreenPurpleYellow))
                    {
                        _colorSet = ChartColorSet.Custom;
                    }
                    break;
                case ChartColorSet.RedWhite:
                    if (!CheckArray(ColorsRedWhite))
                    {
                        _colorSet = ChartColorSet.Custom;
                    }
                    break;
            }
        }

        private bool CheckArray(Color[] colors)
        {
            // A length mismatch fails before the indexer is used, so this[i] never goes out of
            // range in the comparison below.
            if (colors.Length != Count)
            {
                return false;
            }

            // The palette matches only when every position holds an equal colour; order matters.
            return !colors.Where((t, i) => !C1Colors.AreColorsEqual(t, this[i])).Any();
        }
    }
}
