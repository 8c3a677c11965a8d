/*
 * Defines a grid cell that edits with the theme combo box, holds a theme name string, and gives
 * new rows "(default)".
 */
using System;
using System.Security.Permissions;
using System.Windows.Forms;

namespace C1.Win.C1Themes.Design
{
	internal class DataGridViewThemeComboBoxCell : DataGridViewTextBoxCell
	{
		public override Type EditType
		{
			get
			{
				return typeof(ThemeComboBox); 
			}
		}

		public override Type ValueType
		{
			get
			{
				return typeof(string);
			}
		}

		public override object DefaultNewRowValue
		{
			get 
			{
				return "(default)";
			}
		}

		/// <summary>
		/// Makes the editor offer "(default)" and opens it on the cell's current theme name.
		/// </summary>
		public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
		{
			base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);

            ThemeComboBox tcb = this.DataGridView.EditingControl as ThemeComboBox;
            if (tcb != null)
            {
                tcb.ShowDefaultTheme = true;
                tcb.SelectedThemeName = initialFormattedValue as string;
            }
		}
	}
}
