using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;
using C1.Win.C1ChartBase;
namespace C1.Win.C1Chart
{
	/// <summary>
	/// A ListBox based UITypeEditor for picking PatternStyle values
	/// </summary>
	internal class PatternEditor : BaseEnumEditor
  {
		/// <summary>
		/// Fills the list with the contents of the HatchStyle enumeration
		/// </summary>
		/// <param name="box">the ListBox object to fill with items</param>
		/// <param name="context">the type descriptor context</param>		
		protected override void FillListBox(ListBox box, ITypeDescriptorContext context)
			{
			// The HatchStyle names Min, Max and Cross share values with other members, so they are
			// merged into combined entries. This leaves names.Length - 3 items, and the array size
			// depends on exactly these three being skipped.
			string[] names = Enum.GetNames(typeof(HatchStyle));
			string[] abridged = (string[])Array.CreateInstance(typeof(string), names.Length -3);
			int j = 0;
			for(int i = 0; i < names.Length; i++)
				{
				switch(names[i])
					{
					case "Cross":
						continue;
					case "Min":
						continue;
					case "Max":
						continue;
					case "Horizontal":
						abridged[j++] = "Horizontal/Min";
						continue;
					case "LargeGrid":
						abridged[j++] = "LargeGrid/Cross/Max";
						continue;
					default:
						abridged[j++] = names[i];
						break;
					}
				}

			box.Items.AddRange(abridged);
			}

		/// <summary>
		/// Gets a string from the chosen value
		/// </summary>
		/// <param name="value">object representing the style enum</param>
		/// <returns>the string alias</returns>
		protected override string stringFromObject(object value)
			{
			return value.ToString();
			}
		/// <summary>
		/// Gets an enum value from the provided string
		/// </summary>
		/// <param name="value">string value of a HatchStyle enum value</param>
		/// <returns>the enum value object</returns>
		protected override object objectFromString(string value)
			{
			// Turns a combined entry such as "LargeGrid/Cross/Max" back into its first name before
			// parsing.
			int slashPos = value.IndexOf('/');
			if(slashPos > 0)
				value = value.Substring(0, slashPos);

			return (HatchStyle)Enum.Parse(typeof(HatchStyle), value);
			}
		/// <summary>
		/// Indicates that the editor paints a preview of the value
		/// </summary>
		/// <param name="context">the type descriptor context</param>
		/// <returns>always true</returns>
		public override bool GetPaintValueSupported(ITypeDescriptorContext context)  
			{
			return true;  
			} 
		/// <summary>
		/// renders the Pattern HatchStyle onto the grid
		/// </summary>
		/// <param name="e">the event args used to render the style</param>
		public override void PaintValue (PaintValueEventArgs e) 
			{
			// Used when the edited instance has no BackColor or ForeColor. Any failure while
			// painting is swallowed, so the preview just stays blank.
			Color back = Color.Black, fore = Color.White;
			try 
				{
				HatchStyleEnum val = (HatchStyleEnum)e.Value;
				if (e.Context != null && e.Context.Instance != null)
					{
					PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(e.Context.Instance);
					back = (Color)properties["BackColor"].GetValue(e.Context.Instance);
					fore = (Color)properties["ForeColor"].GetValue(e.Context.Instance);
					}

				Brush br = null;
				// None, or an empty fore color, draws a solid back color instead of a hatch.
				if(val == HatchStyleEnum.None || fore.IsEmpty)
					br = new SolidBrush(back);
				else
					br = new HatchBrush((HatchStyle)val, fore, back);
				if(br != null)
					{
					e.Graphics.FillRectangle(br, e.Bounds);
					br.Dispose();
					}
				} 
			catch 
				{ 
				} 
			}
    }
}
