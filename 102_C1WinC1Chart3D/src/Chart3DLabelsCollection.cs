/*
 * Keeps chart labels in an untyped list and prepares each label as it enters: it binds the label
 * to the owning chart, resolves or creates a base style with border settings, and assigns a
 * generated name when none is set. Add, Insert and AddRange call _initLabel directly, and the
 * OnInsert hook covers insertions made through the IList interface. Removing or clearing disposes
 * labels and asks the owning Chart3DLabels to repaint. Until m_labels is linked to a Chart3DLabels
 * that has a chart, _initLabel does nothing, and Chart3DLabels.setChart later runs it over every
 * stored label.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using C1.Util;
using C1.Util.Localization;
using C1.Util.Styles;

using C1.Win.C1ChartBase;

namespace C1.Win.C1Chart3D
{
	/// <summary>
	/// Represents the collection of Chart3DLabel objects.
	/// </summary>
	[Editor(typeof(Chart3DLabelsCollectionEditor), typeof(UITypeEditor))]
	public class Chart3DLabelsCollection : System.Collections.CollectionBase
	{
		#region fields

		internal Chart3DLabels m_labels;
		/// <summary>
		/// When true, OnClear leaves the labels undisposed.
		/// </summary>
		internal bool m_useEditorClearBehavior = false;

		#endregion fields

		#region ctor

		internal Chart3DLabelsCollection() : base()
		{
		}

		internal Chart3DLabelsCollection(Chart3DLabels labels)
			: this()
		{
			m_labels = labels;
		}

		#endregion ctor

		#region public methods and properties

		/// <summary>
		/// Notify changes.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void NotifyChanges()
		{
			if (m_labels != null) {
				m_labels.NotifyChanges();
			}
		}

		#region indexing
		/// <summary>
		/// Get or set a label by its index in the collection.
		/// </summary>
		public Chart3DLabel this[int index]
		{
			get
			{
				return (Chart3DLabel)InnerList[index];
			}
			set
			{
				InnerList[index] = value;
			}
		}

		/// <summary>
		/// Get a label by its name.
		/// </summary>
		public Chart3DLabel this[string name]
		{
			get
			{
				// Linear search that returns the first label with that Name, or null when none
				// matches, including on an empty collection.
				int count = Count;
				for (int i = 0; i < count; i++) {
					Chart3DLabel lbl = this[i];
					if (lbl.Name == name)
						return lbl;
				}
				return null;
			}
		}

		#endregion indexing

		internal C1Chart3D mChart
		{
			get
			{
				if (m_labels != null) {
					return m_labels.mChart;
				}
				return null;
			}
		}

		internal void _initLabel(Chart3DLabel label)
		{
			// Without a chart there is no style context to resolve against, so the label is left
			// untouched.
			if (mChart == null) return;
			if (label.mChart == null)
				label.mChart = mChart;
			// A named style is looked up in the chart's style context and wrapped in a new
			// baseChartStyle. Border fields are copied one by one only when the style has a border
			// attribute; otherwise the border is reset. Any exception is swallowed and leaves
			// baseStyle null, so the fallback below applies.
			if (!label.StyleName.Equals(string.Empty) && label.baseStyle == null) {
				try {
					C1.Util.Styles.Style s = mChart.StyleContext.GetStyle(label.StyleName);
					bool b = s.HasAttribute(StyleAttributesEnum.Border);
					Util.Styles.Borders.Border bord = (Util.Styles.Borders.Border)s.GetAttribute(StyleAttributesEnum.Border);

					baseChartStyle bStyle = new baseChartStyle(s);

					if (b) {
						bStyle.Border.BorderStyle = (C1.Win.C1ChartBase.BorderStyleEnum)bord.BorderStyle;
						bStyle.Border.Color = bord.Color;
						bStyle.Border.Thickness = bord.Thickness;
						bStyle.Border.RadLeftTop = bord.m_rad0;
						bStyle.Border.RadRightTop = bord.m_rad1;
						bStyle.Border.RadRightBottom = bord.m_rad2;
						bStyle.Border.RadLeftBottom = bord.m_rad3;
					} else {
						bStyle.Border.Reset();
					}
					label.setStyle(bStyle);
					label.Style._style = label.baseStyle;
				} catch {
				}
			}

			//if the style has not Border attr, use border working currently
			if (label.baseStyle == null) {
				// The fallback creates a new chart style derived from the default label style,
				// stores its generated name on the label, and resets the border.
				C1.Util.Styles.Style border = mChart.AddStyle(null, m_labels.DefaultLabelStyle);
				label.StyleName = border.GetName();
				baseChartStyle Bstyle = new baseChartStyle(border);
				Bstyle.Border.Reset();
				label.setStyle(Bstyle);
				label.Style._style = label.baseStyle;
			}

			// add label name if any
			if (label.m_name == null || label.m_name.Length == 0) {
				// Tries Label0, Label1, and so on, and takes the first name whose hash code
				// matches no existing label name. With labels named Label0 and Label1, the loop
				// runs i = 0 and 1 and then assigns Label2.
				int i = 0;
				while (true) {
					string name = "Label" + i.ToString();
					long hc = name.GetHashCode();
					bool unique = true;
					foreach (Chart3DLabel l in this) {
						if (hc == l.Name.GetHashCode()) {
							unique = false;
							break;
						}
					}
					if (unique) {
						label.m_name = name;
						break;
					} else {
						i++;
					}
				}
			}
		}

		internal void AddRange(Chart3DLabel[] arr)
		{
			// The labels enter the list before they are initialised, so each one is already in the
			// collection while its name is generated.
			InnerList.AddRange(arr);
			foreach (Chart3DLabel label in arr)
				_initLabel(label);
		}

		/// <summary>
		/// Add one label to the collection.
		/// </summary>
		/// <param name="label"></param>
		public int Add(Chart3DLabel label)
		{
			_initLabel(label);
			// InnerList bypasses OnInsert and OnInsertComplete, so _initLabel is called here
			// explicitly, and no repaint is requested.
			return InnerList.Add(label);
		}

		public void Insert(int index, Chart3DLabel label)
		{
			_initLabel(label);
			InnerList.Insert(index, label);
		}

		/// <summary>
		/// Add label with a specified text.
		/// </summary>
		/// <param name="text"></param>
		/// <returns></returns>
		public int Add(string text)
		{
			Chart3DLabel label = new Chart3DLabel();
			label.Text = text;
			return Add(label);
		}

		/// <summary>
		/// Create new label and add it to the collection.
		/// </summary>
		/// <returns></returns>
		public Chart3DLabel AddNewLabel()
		{
			Chart3DLabel label = new Chart3DLabel();
			Add(label);
			return label;
		}

		/// <summary>
		/// Create new label at a given index
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public Chart3DLabel InsertNewLabel(int index)
		{
			Chart3DLabel label = new Chart3DLabel();
			Insert(index, label);
			return label;
		}

		/// <summary>
		/// Removes the specified label.
		/// </summary>
		/// <param name="label"></param>
		public void Remove(Chart3DLabel label)
		{
			// Going through List runs OnRemove, which disposes the label and repaints the chart.
			List.Remove(label);
		}

		#endregion public methods and properties

		#region overrides

		protected override void OnInsert(int index, object value)
		{
			// Runs only for insertions made through List or the IList interface; Add and Insert
			// use InnerList and do not reach this.
			_initLabel((Chart3DLabel)value);
			base.OnInsert(index, value);
		}

		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete(index, value);
			this.NotifyChanges();
		}

		protected override void OnRemove(int index, object value)
		{
			Chart3DLabel label = (Chart3DLabel)value;
			label.Dispose();
			this.NotifyChanges();
		}

		protected override void OnClear()
		{
			// Each label is disposed here unless the editor flag is set; base clearing then
			// empties the list.
			if (!m_useEditorClearBehavior) {
				for (int i = Count - 1; i >= 0; i--) {
					this[i].Dispose();
				}
			}
			base.OnClear();
		}

		protected override void OnClearComplete()
		{
			base.OnClearComplete();
			NotifyChanges();
		}

		#endregion overrides

		#region Wrappers to List type
		public bool Contains(Chart3DLabel lbl)
		{
			return List.Contains(lbl);
		}
		public void CopyTo(Chart3DLabel[] array, int index)
		{
			List.CopyTo(array, index);
		}
		public int IndexOf(Chart3DLabel lbl)
		{
			return List.IndexOf(lbl);
		}
		#endregion

	}

}
