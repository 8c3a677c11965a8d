using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using C1.Win.C1ChartBase;

namespace C1.Win.C1Chart3D
{
	///  <summary>
	///  a customizable chart3d contours styles collection
	///  </summary>
	[Editor(typeof(Chart3DContourStylesCollectionEditor), 
		typeof(UITypeEditor))]
	public class Chart3DContourStylesCollection : CollectionBase
	{
		internal Chart3DContourStylesCollection()
		{
		}

		///  <summary>
		///  get an item by index
		///  </summary>
		///  <param name="i">index</param>
		///  <returns>item at index</returns>
		public Chart3DContourStyle this[int i] 
		{
			get
			{
				return (Chart3DContourStyle)this.List[i];
			}
		}

		///  <summary>
		///  Adds a style to the collection.
		///  </summary>
		///  <param name="style">the style to insert</param>
		///  <returns>the index of the newly added style</returns>
		public int Add(Chart3DContourStyle style) 
		{
			return this.List.Add(style);
		}

		///  <summary>
		///  determines whether the collection contains a style
		///  </summary>
		///  <param name="style">the style to look for</param>
		///  <returns>true if the style is in the collection</returns>
		public bool Contains(Chart3DContourStyle style)
		{
			return this.List.Contains(style);
		}

		///  <summary>
		///  copies the styles to an array
		///  </summary>
		///  <param name="array">the destination array</param>
		///  <param name="index">the starting index in the array</param>
		public void CopyTo(Chart3DContourStyle[] array, int index)
		{
			this.List.CopyTo(array, index);
		}

		///  <summary>
		///  gets the index of a style
		///  </summary>
		///  <param name="style">the style to look for</param>
		///  <returns>the index of the style</returns>
		public int IndexOf(Chart3DContourStyle style)
		{
			return this.List.IndexOf(style);
		}

		///  <summary>
		///  inserts a style at a given index
		///  </summary>
		///  <param name="index">the position</param>
		///  <param name="style">the style to insert</param>
		public void Insert(int index, Chart3DContourStyle style)
		{
			this.List.Insert(index, style);
		}

		///  <summary>
		///  removes a style from the collection
		///  </summary>
		///  <param name="style">the style to remove</param>
		public void Remove(Chart3DContourStyle style)
		{
			this.List.Remove(style);
		}

		/// <summary>
		/// Styles added through List are hooked so that editing one forwards a redraw request to
		/// the owning contour.
		/// </summary>
		protected override void OnInsertComplete(int index, object value) 
		{
			base.OnInsertComplete (index, value);
			if (value is Chart3DContourStyle) 
			{
				((Chart3DContourStyle)value).Changed += new System.EventHandler(this.StyleChanged);
			}
		}

		/// <summary>
		/// Removed styles are unhooked so they no longer notify this collection.
		/// </summary>
		protected override void OnRemoveComplete(int index, object value) 
		{
			base.OnRemoveComplete (index, value);	
			if (value is Chart3DContourStyle) 
			{
				((Chart3DContourStyle)value).Changed -= new System.EventHandler(this.StyleChanged);
			}
		}

		internal void AddRange(Chart3DContourStyle[] styles) 
		{
			// This goes through InnerList, so OnInsertComplete does not run. These styles are not
			// subscribed to StyleChanged.
			this.InnerList.AddRange(styles);				
		}

		/// <summary>
		/// gets a value indicating whether the styles are default
		/// </summary>
		internal bool isDefault
		{
			get
			{
				// A count other than nStyles, or an empty palette, can never match the generated
				// defaults. The empty check also keeps m_colors[currind] from being read.
				if (this.Count != this.nStyles || this.m_colors.Count == 0)
					return false;

				int ind = -1;
				int rind = 0;
				// The palette is split into Count-1 segments, and rpart is how many styles fall in
				// each. With 100 styles and 3 colours, rpart is 50, so about 50 styles blend from
				// colour 0 to 1 and the rest from 1 to 2.
				double rpart = (double)this.nStyles / ((double)this.m_colors.Count - 1f);
				for (int i = 0; i < this.nStyles; i++) 
				{ 
					// This must use the same segment formula as setDefaultStyles, or a freshly
					// built default set would not be recognised as default.
					int currind = baseChartUtils.AsInt( (double)i * ((double)this.m_colors.Count - 1f) / (double)this.nStyles);
					// rind counts the styles already seen in the current segment, so rind / rpart
					// runs from 0 towards 1 within each segment.
					if (! currind.Equals(ind) ) 
					{ 
						rind = 0; 
						ind = currind; 
					} 
					else 
						rind++;
					
					Color currcolor = this[i].FillColor;
					// The comparison is exact per ARGB channel, so a style edited even slightly
					// from the generated colour makes the whole set non-default.
					Color match = interpolateColor( (double)rind / rpart, this.m_colors[currind], this.m_colors[Math.Min(currind+1, this.m_colors.Count-1)]);

					if (currcolor != match) return false;
					if (! this[i].isLineDefault) return false;
				}
				return true;
			}
		}

		/// <summary>
		/// interpolate along the color palette at a given position
		/// the position should be a double from 0-1, with 0 at the start
		/// and 1 at the end of the color palette
		/// </summary>
		private Color interpolateColor(double val, Color color1, Color color2)
		{
			// val is clamped to 0..1 so the channels stay between the two endpoint colours and
			// within the 0..255 range that FromArgb accepts.
			if (val < 0) val = 0;
			if (val > 1) val = 1;

			int c1a = color1.A;
			int c2a = color2.A;
			int c1r = color1.R;
			int c2r = color2.R;
			int c1g = color1.G;
			int c2g = color2.G;
			int c1b = color1.B;
			int c2b = color2.B;

			return Color.FromArgb(
				baseChartUtils.AsInt(c1a + (c2a - c1a) * val),
				baseChartUtils.AsInt(c1r + (c2r - c1r) * val),
				baseChartUtils.AsInt(c1g + (c2g - c1g) * val),
				baseChartUtils.AsInt(c1b + (c2b - c1b) * val));
		}

		private Color interpolateColor(double val)
		{
			return interpolateColor(val, this.m_color1, this.m_color2);
		}

		private float HLBtoRGB1(float rm1, float rm2, float hue)
		{
			// The hue is wrapped once into 0..360. The callers pass h±120, which is at most one
			// turn out of range.
			if (hue>360) hue -= 360;
			if (hue<0) hue += 360;
			
			if (hue < 60)
				return rm1 + (rm2 - rm1) * hue / 60;
			if (hue < 180)
				return rm2;
			if (hue < 240)
				return rm1 + (rm2 - rm1) * (240 - hue) / 60;
			return rm1;
		}

		private Color interpolateColorHSL(float val)
		{
			if (val < 0) val = 0f;
			if (val > 1) val = 1f;

			Color c1 = this.m_color1;
			Color c2 = this.m_color2;

			// Hue is blended linearly without wrapping, so blending 350 to 10 passes through 180
			// instead of 0.
			float h = c1.GetHue() + (c2.GetHue() - c1.GetHue()) * val;
			float s = c1.GetSaturation() + (c2.GetSaturation() - c1.GetSaturation()) * val;
			float b = c1.GetBrightness() + (c2.GetBrightness() - c1.GetBrightness()) * val;
			float rm1, rm2;

			// This follows the usual HLS-to-RGB conversion. rm2 is the upper channel bound and rm1
			// = 2b - rm2 the lower one.
			if (b<=.5)
				rm2 = b * (1 + s);
			else
				rm2 = b + s - b * s;

			rm1 = 2*b-rm2;

			return Color.FromArgb(
				(int)(HLBtoRGB1(rm1, rm2, h+120)*255 + .5),
				(int)(HLBtoRGB1(rm1, rm2, h)*255 + .5),
				(int)(HLBtoRGB1(rm1, rm2, h-120)*255 + .5)
				);
		}
		
		private int nStyles = 100;

		internal Chart3DContour m_contour;

		internal Chart3DColorsCollection m_colors;

		internal Color m_color2 = Color.Red;
		internal Color m_color1 = Color.Black;

		internal void calcStyles()
		{
			// The styles are recreated only when the count differs. Existing instances are kept
			// otherwise, and their colours and lines are overwritten below.
			if (this.Count != this.nStyles)
			{
				this.Clear();
				for (int i=0; i<this.nStyles; i++) this.Add(new Chart3DContourStyle());
			}

			this.m_colors.initDefault();
			this.setDefaultStyles();
			this.NotifyChanges();
		}

		internal void resetStyles()
		{
			// Unlike calcStyles, this always discards the current styles and returns to 100, even
			// if the count already matched.
			this.nStyles = 100;

			this.Clear();
			for (int i=0; i<this.nStyles; i++) this.Add(new Chart3DContourStyle());

			this.m_colors.initDefault();
			this.setDefaultStyles();
			this.NotifyChanges();
		}

		internal bool bUpdate = true;
		private void setDefaultStyles()
		{
			// Change notifications are held back while every style is rewritten. Without this,
			// each FillColor and line reset would trigger a separate internal redraw request.
			this.bUpdate = false;

			int index = -1;
			int rind = 0;
			double rpart = (double)this.nStyles / ((double)this.m_colors.Count - 1f);
			for (int i=0; i<this.nStyles; i++)
			{
				// Each style is mapped to the palette segment that holds it. Styles are spread
				// evenly over the Count-1 segments, as in isDefault.
				int currInd = baseChartUtils.AsInt( (double)i * ((double)this.m_colors.Count - 1f) / (double)this.nStyles);
				if (currInd != index)
				{
					rind = 0;
					index = currInd;
				}
				else rind++;
				
				this[i].FillColor = this.interpolateColor( (double)rind / rpart, this.m_colors[currInd], this.m_colors[Math.Min(currInd+1, this.m_colors.Count-1)]);
				this[i].LineStyle.setDefault();
			}
			// bUpdate is restored before the caller runs NotifyChanges, so the contour gets one
			// notification for the whole rebuild.
			this.bUpdate = true;
		}

		private void StyleChanged(object sender, System.EventArgs e)
		{
			// Style edits use NotifyInternal, while rebuilds use NotifyChanges.
			if (this.bUpdate && this.m_contour != null) this.m_contour.NotifyInternal();
		}

		private void NotifyChanges()
		{
			if (this.bUpdate && this.m_contour != null) this.m_contour.NotifyChanges();
		}
	}

	///  <summary>
	///  a customizable chart3d contours levels collection,
	///  each level defines a contour (a bunch of lines)
	///  </summary>
	[Editor(typeof(Chart3DContourLevelsCollectionEditor), 
		typeof(UITypeEditor))]
	public class Chart3DContourLevelsCollection : CollectionBase
	{
		internal Chart3DContour m_contour;
		/// <summary>
		/// The levels are sorted lazily. Any add, insert, remove or level edit clears this flag,
		/// and sorting happens only when values are read.
		/// </summary>
		private bool m_sorted = true;

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public Chart3DContourLevelsCollection()
		{
		}

		///  <summary>
		///  get the contour level at a given index
		///  </summary>
		///  <param name="i">index</param>
		///  <returns>the chart3dcontour lovel at i</returns>
		public Chart3DContourLevel this[int i] 
		{
			get
			{
				return (Chart3DContourLevel)this.List[i];
			}
		}

		/// <summary>
		/// sort the levels, if they are not already sorted
		/// </summary>
		internal void Sort()
		{ 
			if (!this.m_sorted)
			{
				// This uses the elements' own comparison in InnerList, so no insert or remove
				// hooks fire.
				this.InnerList.Sort();
				this.m_sorted = true;
			}
		}

		private void LevelChanged(object sender, System.EventArgs e)
		{
			// A changed level value can break the order, so the next read sorts again.
			this.m_sorted = false;
			this.NotifyChanges();
		}
		internal void NotifyChanges()
		{
			if (this.m_contour != null) this.m_contour.NotifyChanges();
		}

		///  <summary>
		///  adds a level to this collection
		///  </summary>
		///  <param name="level">the level to add</param>
		///  <returns>the new position of the level</returns>
		public int Add(Chart3DContourLevel level) 
		{
			int i = this.List.Add(level);
			this.m_sorted = false;
			return i;
		}

		///  <summary>
		///  adds a new level, with a given value, it is recommeded to set this.AutoDistribution
		///  to false in order to retain this value
		///  </summary>
		///  <param name="value">the value for the new level</param>
		///  <returns>the new position of the level</returns>
		public int Add(double value)
		{
			int res = this.Add(new Chart3DContourLevel(value));
			// An explicitly added value switches off automatic distribution. Otherwise the contour
			// would regenerate the levels and drop this one.
			if (this.m_contour != null) this.m_contour.m_autoDistribution = false;
			this.m_sorted = false;
			this.NotifyChanges();

			return res;
		}

		///  <summary>
		///  removes a level with given value
		///  </summary>
		///  <param name="value">the value of the level to remove</param>
		public void Remove(double value)
		{
			for (int i=0; i<this.Count; i++)
			{
				// Only the first exact match is removed, so duplicates of the same value need
				// repeated calls.
				if (this[i].Level == value)
				{
					RemoveAt(i);
					if (this.m_contour != null) this.m_contour.m_autoDistribution = false;
					this.m_sorted = false;
					this.NotifyChanges();
					return;
				}
			}
		}

		internal void AddRange(double[] values) 
		{
			// This goes through Add, so each level is hooked and the collection is marked
			// unsorted. No change notification is sent, though.
			foreach (double d in values) this.Add(new Chart3DContourLevel(d));
		}

		internal double[] getValues()
		{
			// null means the contour chooses the levels itself, so the stored values do not apply.
			if (this.m_contour == null || this.m_contour.AutoDistribution) return null;
			// These values come back in stored order. Unlike getAllValues, no sort is done first.
			double[] vals = (double[])Array.CreateInstance(typeof(double), this.Count);
			for (int i=0; i<this.Count; i++) vals[i] = this[i].Level;

			return vals;
		}

		internal double[] getAllValues()
		{
			if (! this.m_sorted)
			{
				this.InnerList.Sort();
				this.m_sorted = true;
			}
			double[] vals = (double[])Array.CreateInstance(typeof(double), this.Count);
			for (int i=0; i<this.Count; i++) vals[i] = this[i].Level;

			return vals;
		}

		internal double[] getAllValues(double[] values)
		{
			if (! this.m_sorted)
			{
				this.InnerList.Sort();
				this.m_sorted = true;
			}
			int count = this.Count;
			// The caller's buffer is reused only when its length equals Count. Otherwise a new
			// array is returned, so callers must use the result.
			if (values == null || values.Length != count) values = new double[count];
			for (int i=0; i<count; i++) values[i] = this[i].Level;

			return values;
		}
		protected override void OnInsertComplete(int index, object value) 
		{
			base.OnInsertComplete (index, value);
			if (value is Chart3DContourLevel) 
			{
				((Chart3DContourLevel)value).Changed += new System.EventHandler(this.LevelChanged);
			}
		}

		/// <summary>
		/// determines whether the collection contains a level
		/// </summary>
		/// <param name="lvl">level to look for</param>
		/// <returns>true if the level is in the collection</returns>
		public bool Contains(Chart3DContourLevel lvl)
		{
			return this.List.Contains(lvl);
		}

		/// <summary>
		/// copies all elements from the collection to an array
		/// </summary>
		/// <param name="array">the destination array</param>
		/// <param name="index">the starting index in the array</param>
		public void CopyTo(Chart3DContourLevel[] array, int index)
		{
			this.List.CopyTo(array, index);
		}

		/// <summary>
		/// gets the index of a level
		/// </summary>
		/// <param name="lvl">level to look for</param>
		/// <returns>the index of the level</returns>
		public int IndexOf(Chart3DContourLevel lvl)
		{
			return this.List.IndexOf(lvl);
		}

		/// <summary>
		/// Removes an element from the collection
		/// </summary>
		/// <param name="lvl">level to remove</param>
		public void Remove(Chart3DContourLevel lvl)
		{
			this.List.Remove(lvl);
			this.m_sorted = false;
		}

		/// <summary>
		/// Inserts an element at a given index
		/// </summary>
		/// <param name="index">the position</param>
		/// <param name="lvl">level to insert</param>
		public void Insert(int index, Chart3DContourLevel lvl)
		{
			this.List.Insert(index, lvl);
			this.m_sorted = false;
		}
	}
}
