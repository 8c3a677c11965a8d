/*
 * Reads and writes the non-public DoubleBuffered property of any WinForms control through
 * reflection, so code outside the control's class can switch double buffering on or off.
 */
using System.Windows.Forms;
using System.Reflection;
namespace C1.Win.TouchToolKit
{
	/// <summary>
	/// DoubleBufferHelper
	/// </summary>
	internal class DoubleBufferHelper
	{
		public static bool GetDoubleBuffer(Control control)
		{
			try
			{
				return (bool)(typeof(Control).GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(control, null));
			}
			catch
			{
				// If the reflective read fails, double buffering is reported as switched on.
				return true;
			}
		}
		public static void SetDoubleBuffer(Control control, bool value)
		{
			try
			{
				typeof(Control).GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(control, value, null);
			}
			catch
			{
				//ignore
			}
		}
	}
}
