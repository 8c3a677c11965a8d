/*
 * Zooms a DataGridView's cell-style fonts, column widths, header sizes and row heights, each group
 * switched by its own property. ZoomFont rescales fonts set explicitly on grid-level, row, column
 * and cell styles, then lets the base policy zoom the grid font. ZoomBounds resizes columns and
 * headers whose sizes are not automatic. Fixed row heights are rescaled by writing each row's
 * private thickness field and invalidating the cached heights, or else by setting Height row by
 * row.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Reflection;

namespace C1.Win.TouchToolKit
{
	public class DataGridViewZoomPolicy : ZoomPolicy
	{
		private bool zoomRowHeight = true;
		private bool zoomColumnWidth = true;
		private bool zoomCellStyleFont = true;

		// InvalidateCachedRowsHeights method on DataGridViewRowCollection
		private static readonly MethodInfo invalidateMethod;

		// thickness field on DataGridViewBand
		private static readonly FieldInfo thicknessField;
		private static readonly bool unusable;

		public DataGridViewZoomPolicy() { }

		[DefaultValue(true)]
		public bool ZoomCellStyleFont 
		{
			get
			{
				return zoomCellStyleFont;
			}
			set
			{
				zoomCellStyleFont = value;
			}
		}

		[DefaultValue(true)]
		public bool ZoomColumnWidth 
		{
			get
			{
				return zoomColumnWidth;
			}
			set
			{
				zoomColumnWidth = value;
			}
		}

		[DefaultValue(true)]
		public bool ZoomRowHeight 
		{
			get
			{
				return zoomRowHeight;
			}
			set
			{
				zoomRowHeight = value;
			}
		}

		public override Type TargetType
		{
			get { return typeof(DataGridView); }
		}

		/// <summary>
		/// If reflection throws or the thickness field is not found, unusable is set and the slower
		/// loop over rows is used; a missing invalidate method is checked where it is used.
		/// </summary>
		static DataGridViewZoomPolicy()
		{
			try
			{
				invalidateMethod = typeof(DataGridViewRowCollection).GetMethod("InvalidateCachedRowsHeights", BindingFlags.NonPublic | BindingFlags.Instance);
				thicknessField = typeof(DataGridViewBand).GetField("thickness", BindingFlags.NonPublic | BindingFlags.Instance);
				unusable = thicknessField == null;
			}
			catch
			{
				unusable = true;
			}
		}

		public override void ZoomFont(Control control, ZoomFontInfo infos)
		{
			DataGridView dgv = control as DataGridView;
			if (dgv == null)
				return;
			if (ZoomCellStyleFont)
			{
				int colCount = dgv.Columns.Count;
				int rowCount = dgv.Rows.Count;
				// Its ShouldSerializeValue tells whether a style holds its own font, so styles
				// that only inherit a font are not zoomed.
				PropertyDescriptor pdFont = TypeDescriptor.GetProperties(typeof(DataGridViewCellStyle))["Font"];

				if (dgv.AlternatingRowsDefaultCellStyle != null)
					dgv.AlternatingRowsDefaultCellStyle.Font = infos.Zoom(dgv.AlternatingRowsDefaultCellStyle.Font);
				// Header and default styles are zoomed only when their font differs from the grid
				// font, which the base call zooms at the end; the alternating and rows-default
				// styles are zoomed without that check.
				if (dgv.ColumnHeadersDefaultCellStyle != null && (dgv.Font != dgv.ColumnHeadersDefaultCellStyle.Font))
					dgv.ColumnHeadersDefaultCellStyle.Font = infos.Zoom(dgv.ColumnHeadersDefaultCellStyle.Font);
				if (dgv.DefaultCellStyle != null && (dgv.Font != dgv.DefaultCellStyle.Font))
					dgv.DefaultCellStyle.Font = infos.Zoom(dgv.DefaultCellStyle.Font);
				if (dgv.RowHeadersDefaultCellStyle != null && (dgv.Font != dgv.RowHeadersDefaultCellStyle.Font))
					dgv.RowHeadersDefaultCellStyle.Font = infos.Zoom(dgv.RowHeadersDefaultCellStyle.Font);
				if (dgv.RowsDefaultCellStyle != null)
					dgv.RowsDefaultCellStyle.Font = infos.Zoom(dgv.RowsDefaultCellStyle.Font);
				// SharedRow can return one row object for many indices, so each distinct row
				// object is recorded once and its styles are zoomed only once.
				Dictionary<DataGridViewRow, int> zoomedRows = new Dictionary<DataGridViewRow, int>();
				for (int i = 0; i < rowCount; i++)
				{
					DataGridViewRow row = dgv.Rows.SharedRow(i);
					if (!zoomedRows.ContainsKey(row))
					{
						if (row.HasDefaultCellStyle && pdFont.ShouldSerializeValue(row.DefaultCellStyle))
							row.DefaultCellStyle.Font = infos.Zoom(row.DefaultCellStyle.Font);
						zoomedRows.Add(row, 0);
					}
				}
				for (int i = 0; i < colCount; i++)
				{
					if (dgv.Columns[i].HasDefaultCellStyle && pdFont.ShouldSerializeValue(dgv.Columns[i].DefaultCellStyle))
						dgv.Columns[i].DefaultCellStyle.Font = infos.Zoom(dgv.Columns[i].DefaultCellStyle.Font);
					// For column i, each distinct row object's cell at i has its own explicit font
					// zoomed.
					foreach (DataGridViewRow row in zoomedRows.Keys)
					{
						DataGridViewCell cell = row.Cells[i];
						if (cell.HasStyle && pdFont.ShouldSerializeValue(cell.Style))
							cell.Style.Font = infos.Zoom(cell.Style.Font);
					}
				}
			}
			base.ZoomFont(control, infos);
		}

		public override void ZoomBounds(Control control, ZoomBoundsInfo infos)
		{
			DataGridView dgv = control as DataGridView;
			if (dgv == null)
				return;
			if (ZoomColumnWidth)
			{
				// Row header width is scaled only in the two fixed-width modes; the auto-size
				// modes set it themselves.
				if (dgv.RowHeadersWidthSizeMode == DataGridViewRowHeadersWidthSizeMode.EnableResizing || dgv.RowHeadersWidthSizeMode == DataGridViewRowHeadersWidthSizeMode.DisableResizing)
					dgv.RowHeadersWidth = infos.Zoom(dgv.RowHeadersWidth);
				int colCount = dgv.Columns.Count;
				for (int i = 0; i < colCount; i++)
				{
					DataGridViewColumn col = dgv.Columns[i];
					// Only columns whose inherited auto-size mode is None get a zoomed width.
					if (col.InheritedAutoSizeMode == DataGridViewAutoSizeColumnMode.None)
						col.Width = infos.Zoom(col.Width);
					else
						col.FillWeight = col.FillWeight;
				}
			}
			if (ZoomRowHeight)
			{
				if (dgv.ColumnHeadersHeightSizeMode != DataGridViewColumnHeadersHeightSizeMode.AutoSize)
					dgv.ColumnHeadersHeight = infos.Zoom(dgv.ColumnHeadersHeight);
				if (dgv.AutoSizeRowsMode == DataGridViewAutoSizeRowsMode.None)
				{
					// Fallback path: every row is reached through the public indexer, which makes
					// each row unshared.
					if (unusable)
					{
						int rowCount = dgv.Rows.Count;
						for (int i = 0; i < rowCount; i++)
						{
							dgv.Rows[i].Height = infos.Zoom(dgv.Rows[i].Height);
						}
					}
					else
					{
						try
						{
							Dictionary<DataGridViewRow, int> zoomedRows = new Dictionary<DataGridViewRow, int>();
							int rowCount = dgv.Rows.Count;
							for (int i = 0; i < rowCount; i++)
							{
								DataGridViewRow row = dgv.Rows.SharedRow(i);
								// Unshared rows (Index not -1) are each zoomed; a shared row
								// reports Index -1, can recur at many indices, and is zoomed only
								// on its first visit.
								if (row.Index != -1 || !zoomedRows.ContainsKey(row))
								{
									// Writing the field bypasses the Height setter, which is why
									// the cached heights are invalidated and the grid is laid out
									// and refreshed after the loop.
									thicknessField.SetValue(row, infos.Zoom(row.Height));
									if (row.Index == -1)
										zoomedRows.Add(row, 0);
								}
							}
							MethodInfo method = invalidateMethod;
							// If the invalidate method was not found, only layout and refresh run.
							if (method != null)
								method.Invoke(dgv.Rows, null);
							dgv.PerformLayout();
							dgv.Refresh();
						}
						catch (Exception)
						{
						}
					}
				}
			}
			base.ZoomBounds(control, infos);
		}
	}
}
