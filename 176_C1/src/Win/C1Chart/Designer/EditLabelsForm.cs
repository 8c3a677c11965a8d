/*
 * Adapts the list editor to a chart's labels collection. List entries show label names, the
 * preview panel draws the selected label, and Add creates a visible, connected label attached at
 * the plot-area centre. Assigning List snapshots the chart as a serialized string plus its images
 * and background image, and Cancel restores that snapshot once.
 */
using System.Collections;
using C1.Util.Localization;

using System.Drawing;
using System.Collections.Generic;

namespace C1.Win.C1Chart.Designer
{
	internal class EditLabelsForm : EditListForm
	{
		#region helping methods
		protected override string GetLabel(int i)
		{
			return ((LabelsCollection)_list)[i].Name;
		}

		protected override void PaintSelected(System.Windows.Forms.PaintEventArgs e)
		{
			Label l = SelectedObject as Label;
			if (l != null)
			{
				// A zero RotationOverride is passed to the preview as NaN rather than 0.
				double ra = l.RotationOverride != 0 ? l.RotationOverride : double.NaN;
				l._label.DrawPreview(e.Graphics, panel1.ClientRectangle, ra);
			}
		}

		protected override object Add()
		{
			LabelsCollection lc = (LabelsCollection)_list;
			lc._chart.StartBatchUpdate();
			Label l = lc.AddNewLabel();
			l.Text = l.Name;
			// do reasonable preferences initializing
			System.Drawing.Rectangle rc = lc._chart._chartarea._plotarea._rect;
			// The attach point is the plot-area centre: a rect at (10, 20) sized 200x100 gives
			// (110, 70).
			l.AttachMethodData.X = rc.X + rc.Width / 2;
			l.AttachMethodData.Y = rc.Y + rc.Height / 2;
			l.AttachMethodData.GroupIndex = 0;
			l.AttachMethodData.SeriesIndex = 0;
			l.AttachMethodData.PointIndex = 0;
			l.Offset = 15;
			l.Connected = true;
			l.Visible = true;
			lc._chart.EndBatchUpdate();
			return l;
		}
		#endregion

		#region properties
		public override IList List
		{
			get
			{
				return base.List;
			}
			set
			{
				base.List = value;
				// save original state
				if (this._list != null)
				{
					var chart = ((LabelsCollection)_list)._chart;
					// The snapshot is retaken each time a non-null list is assigned; images are
					// kept as saved references beside the serialized string.
					serializedOriginal = chart.SaveChartToString();

					savedImages = chart.Images;
					savedImageNames = chart.ImageNames;
				    savedChartBackgroundImage = chart.BackgroundImage;
				}
			}
		}
		#endregion

		#region autorestore
		private string serializedOriginal = null;
		private Image[] savedImages = null;
		private string[] savedImageNames = null;
	    private Image savedChartBackgroundImage = null;

	    protected override void OnCancel(object sender)
		{
			// restore original state, if any
			if (serializedOriginal != null && this._list != null)
			{
				var chart = ((LabelsCollection)_list)._chart;
                // Images and names are put back before the chart string is loaded and the
                // background image after it; clearing the fields makes a second cancel do nothing.
                chart.ImageNames = savedImageNames;
                chart.Images = savedImages;
                savedImageNames = null;
                savedImages = null;
				chart.LoadChartFromString(serializedOriginal);
			    chart.BackgroundImage = savedChartBackgroundImage;
                savedChartBackgroundImage = null;
                serializedOriginal = null;
			}
		}
		#endregion
	}
}
