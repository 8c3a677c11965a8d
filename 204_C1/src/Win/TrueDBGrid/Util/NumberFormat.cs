using System;
using System.Collections;
using System.ComponentModel;

namespace C1.Win.TrueDBGrid.Util
{
	/// <summary>
	/// 	<para>The <see cref="C1.Win.TrueDBGrid.Util.NumberFormatTypeEditor"/> class provides a drop-down menu from which you can choose display formats for the cell text.</para>
	/// </summary>
	/// <remarks>
	/// 	<para>The numeric data may be dates or times, or numbers.</para>
	/// </remarks>
	/// <seealso cref="C1.Win.TrueDBGrid.Util.NumberFormatTypeEditor"/>
	public class NumberFormatTypeEditor : System.Drawing.Design.UITypeEditor
	{
		/// <summary>
		/// 	<para>Initializes a new instance of a <see cref="C1.Win.TrueDBGrid.Util.NumberFormatTypeEditor"/> class.</para>
		/// </summary>
		/// <remarks>
		/// 	<para>The <see cref="C1.Win.TrueDBGrid.Util.NumberFormatTypeEditor"/> class provides a drop-down menu 
		/// from which you can choose display formats for the cell text.</para>
		/// </remarks>
		/// <seealso cref="C1.Win.TrueDBGrid.Util.NumberFormatTypeEditor"/>
		/// <seealso cref="C1.Win.TrueDBGrid.Util.GridLines"/>
		/// <seealso cref="C1.Win.TrueDBGrid.Util.NumberFormatOptions"/>
		public NumberFormatTypeEditor()
		{
		}
	
		/// <summary>
		/// 	<para> Gets the editing style of the Edit method.</para>
		/// </summary>
		/// <param name="context">A <see cref="System.ComponentModel.ITypeDescriptorContext"/> that can be used to gain additional context information.</param>
		/// <returns>A <see cref="System.Drawing.Design.UITypeEditorEditStyle"/> value that indicates the style of editor used by the EditValue method.</returns>
		public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context) 
		{
			// The drop-down is offered only when editing a real instance; otherwise the base style
			// applies.
			if (context != null && context.Instance != null) {
				return System.Drawing.Design.UITypeEditorEditStyle.DropDown;
			} else {
				return base.GetEditStyle(context);
			}
		}

		/// <summary>
		/// Handles the Click event of the listBox object.
		/// </summary>
		public void OnListBoxClick (object sender, System.EventArgs e)
		{
			// Any click closes the list; EditValue reads the selection once DropDownControl
			// returns.
			edSvc.CloseDropDown();
		}


		/// <summary>
		/// Kept in a field so the click handler can close the drop-down.
		/// </summary>
		System.Windows.Forms.Design.IWindowsFormsEditorService edSvc;
		
		// Display a list box unless no context is being supplied
		/// <summary>
		/// 	<para>Edits the specified <see cref="T:System.Object"/>'s value using the editor style indicated by the <see cref="M:GetEditStyle"/> method.</para>
		/// </summary>
		/// <param name="context">A <see cref="System.ComponentModel.ITypeDescriptorContext"/> that can be used to gain additional context information.</param>
		/// <param name="provider">A <see cref="System.IServiceProvider"/> that this editor can use to obtain services.</param>
		/// <param name="value">The object to edit.</param>
		/// <returns>The new value of the object. If the value of the object hasn't changed, this method should return the same object it was passed.</returns>
		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, System.IServiceProvider provider, object value)
		{
			if (context != null && context.Instance != null && provider != null) {
				edSvc = (System.Windows.Forms.Design.IWindowsFormsEditorService)provider.GetService(typeof(System.Windows.Forms.Design.IWindowsFormsEditorService));
				if( edSvc != null ) {
					System.Windows.Forms.ListBox listBox = new System.Windows.Forms.ListBox();
					listBox.Click += new System.EventHandler(OnListBoxClick);
					listBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
					int i, max;
					int index = -1;
					max = NumberFormatOptions.formatList.GetLength(0);
					for (i=0; i < max; i++) {
						listBox.Items.Add(NumberFormatOptions.formatList[i]);
						// Preselects the entry that compares equal to the current value.
						if(NumberFormatOptions.formatList[i].CompareTo((string)value)==0)
							index = i;
					}
					if (index > -1) listBox.SelectedIndex = index;
					
					// Blocks until the drop-down closes.
					edSvc.DropDownControl(listBox);
					
					if (listBox.SelectedItem == null) // no selection, return the passed-in value as is 
						return value;

					return NumberFormatOptions.formatList[listBox.SelectedIndex];
				}
			}
			return value;
		}

	}

	internal class NumberFormat
	{
		static internal Hashtable m_formats;
		/// <summary>
		/// Maps named formats to .NET format strings. Unknown names pass through unchanged and an
		/// empty name gives "". For example, "Currency" gives "c"; both "Fixed" and "General Date"
		/// give "f".
		/// </summary>
		static internal string MapFormat(string colFormat)
		{
			if (colFormat.Length < 1)
				return "";
			string format = colFormat;
			switch(colFormat)
			{
				case "Currency":
					format = "c";
					break;
				case "Fixed":
					format = "f";
					break;
				case "Standard":
					format = "n";
					break;
				case "Percent":
					format = "p";
					break;
				case "Scientific":
					format = "e";
					break;
				case "General Date":
					format = "f";
					break;
				case "Long Date":
					format = "D";
					break;
				case "Medium Date":
					format = "dd-MMM-yy";
					break;
				case "Short Date":
					format = "d";
					break;
				case "Long Time":
					format = "T";
					break;
				case "Medium Time":
					format = "hh:mm tt";
					break;
				case "Short Time":
					format = "t";
					break;
				case "ZeroPercent":
					format = "0%";
					break;
				case "ZeroZeroPercent":
					format = "0.00%";
					break;
			}
			return format;
		}

		static internal string DoFormat(object o, string fmt, System.ComponentModel.PropertyDescriptor pd)
		{
			// Remap the format
			object dataValue = o;
			int j;
			// Built once, mapping each list name to its index as a FormatEnum, so formatList order
			// must match FormatEnum. A duplicate name would make Add throw.
			if (m_formats == null)
			{
				m_formats = new Hashtable();
				for (j = 0; j < NumberFormatOptions.formatList.GetLength(0); j++)
					m_formats.Add(NumberFormatOptions.formatList[j], (NumberFormatOptions.FormatEnum)j);
			}
			// Null, DBNull and empty strings format as "" before any conversion.
			if(o == null || o is System.DBNull || ((o is string) && string.IsNullOrEmpty(o.ToString())))
				return "";
			if (m_formats.Contains(fmt))
			{
				try
				{
					NumberFormatOptions.FormatEnum fmtType = (NumberFormatOptions.FormatEnum)m_formats[fmt];
					switch(fmtType)
					{
						case NumberFormatOptions.FormatEnum.GeneralDate :
						case NumberFormatOptions.FormatEnum.LongDate :
						case NumberFormatOptions.FormatEnum.MediumDate :
						case NumberFormatOptions.FormatEnum.ShortDate :
						case NumberFormatOptions.FormatEnum.LongTime :
						case NumberFormatOptions.FormatEnum.MediumTime :
						case NumberFormatOptions.FormatEnum.ShortTime :
							// A TimeSpan is added to today's midnight so date and time formats
							// accept it. For example, 1:30 shows as 01:30 under a time format, and
							// date formats show today's date.
							if(dataValue is System.TimeSpan)
							{
								System.DateTime date = DateTime.Now;
								date = date.Date;
								dataValue = date.Add((System.TimeSpan)dataValue);
							}
							break;
					}
					switch(fmtType)
					{
						// Standard .NET specifiers, applied with the current culture.
						case NumberFormatOptions.FormatEnum.Currency : 
							return((double)System.Convert.ToDouble(dataValue)).ToString("c");
						case NumberFormatOptions.FormatEnum.Fixed : 
							return((double)System.Convert.ToDouble(dataValue)).ToString("f");
						case NumberFormatOptions.FormatEnum.Standard : 
							return((double)System.Convert.ToDouble(dataValue)).ToString("n");
						case NumberFormatOptions.FormatEnum.Percent :
							return((double)System.Convert.ToDouble(dataValue)).ToString("p");
						case NumberFormatOptions.FormatEnum.Scientific :
							return((double)System.Convert.ToDouble(dataValue)).ToString("e");
						// Boolean formats return fixed English words whatever the culture.
						case NumberFormatOptions.FormatEnum.Yes_No :
							if(!System.Convert.ToBoolean(dataValue))
								return "No";
							else
								return "Yes";
						case NumberFormatOptions.FormatEnum.True_False :
							if(!System.Convert.ToBoolean(dataValue))
								return "False";
							else
								return "True";
						case NumberFormatOptions.FormatEnum.On_Off : 
							if(!System.Convert.ToBoolean(dataValue))
								return "Off";
							else
								return "On";
						case NumberFormatOptions.FormatEnum.GeneralDate :
							return((System.DateTime)System.Convert.ToDateTime(dataValue)).ToString("f");
						case NumberFormatOptions.FormatEnum.LongDate : 
							return((System.DateTime)System.Convert.ToDateTime(dataValue)).ToString("D");
						case NumberFormatOptions.FormatEnum.MediumDate : 
							return((System.DateTime)System.Convert.ToDateTime(dataValue)).ToString("dd-MMM-yy");
						case NumberFormatOptions.FormatEnum.ShortDate : 
							return((System.DateTime)System.Convert.ToDateTime(dataValue)).ToString("d");
						case NumberFormatOptions.FormatEnum.LongTime :
							return((System.DateTime)System.Convert.ToDateTime(dataValue)).ToString("T");
						case NumberFormatOptions.FormatEnum.MediumTime : 
							return((System.DateTime)System.Convert.ToDateTime(dataValue)).ToString("hh:mm tt");
						case NumberFormatOptions.FormatEnum.ShortTime : 
							return((System.DateTime)System.Convert.ToDateTime(dataValue)).ToString("t");
						case NumberFormatOptions.FormatEnum.ZeroPercent :
							return((double)System.Convert.ToDouble(dataValue)).ToString("0%");
						case NumberFormatOptions.FormatEnum.ZerozeroPercent :
							return((double)System.Convert.ToDouble(dataValue)).ToString("0.00%");
						default : 
							return (string)dataValue.ToString();
					}

				}	
				catch(Exception)
				{
					// Any conversion or cast failure shows as "???" rather than throwing.
					return "???";
				}
			}
			else
				// defaults to doubles
				try
				{
					// A format that is not a list name is treated as a raw format string. With a
					// descriptor, string values go through its converter first; for example, fmt
					// "0.00" becomes "{0:0.00}".
					if (pd != null)
					{
						object converted = o;
						if (o is string)
							converted = pd.Converter.ConvertFrom(dataValue);
						return string.Format("{0:" + fmt + "}", converted);

					}
					// Without a descriptor, the value must convert to double.
					double converted2 = System.Convert.ToDouble(dataValue);
					return ((double)converted2).ToString(fmt);
				}	
				catch(Exception)
				{
					return "???";
				}
		}
	}
}
