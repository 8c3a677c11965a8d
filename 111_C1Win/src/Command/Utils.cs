using System;
using System.Drawing;
using System.Reflection;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Xml.Serialization;

namespace C1.Win.Command
{
	static internal class Utils
	{
		static MethodInfo s_shouldSerializeForeColor;

		static Utils()
		{
			// Looked up by reflection because the method is not public; null makes
			// ShouldSerializeForeColor return false.
			s_shouldSerializeForeColor = typeof(Control).GetMethod("ShouldSerializeForeColor", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
		}

		#region string
		internal static string EnsureNotNull(string s)
		{
			if (s != null)
			{
				return s;
			}
			return "";
		}
		#endregion

		#region Images and Graphics
		internal static Image GetImageFromResource(string name)
		{
			Assembly myAssembly = Assembly.GetExecutingAssembly();
			// The leading dot makes the suffix match a whole file name, so "Blank.bmp" does not
			// match "MyBlank.bmp".
			name = "." + name; // to check EndsWith for complete name

			// get all resource names
			// can be awful due to prefix usage, for instance, while using .Net Compact Framework...
			// Now using more flexible approach - we'll try to find a name that ends with given name
			// Solution looks more reliable than searching for other prefix options
			string[] names = myAssembly.GetManifestResourceNames();
			System.IO.Stream stream = null;
			for(int i=0;i<names.Length;i++)
			{
				if(names[i].EndsWith(name, StringComparison.OrdinalIgnoreCase))
				{
					stream = myAssembly.GetManifestResourceStream(names[i]);
					break;
				}
			}
			if (stream == null)
			{
				// The first resource whose name ends with the given name is used; none found
				// throws.
				throw new ApplicationException(string.Format((System.IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, Localization.DesignStrings.ResourceNotFoundMessage, name));
			}
			return Image.FromStream(stream);
		}
		#endregion

		internal static bool ShouldSerializeForeColor(Control control)
		{
			return s_shouldSerializeForeColor != null && (bool)s_shouldSerializeForeColor.Invoke(control, null);
		}

		/// <summary>
		/// True if any non-hidden property of obj reports a value to serialize.
		/// </summary>
		internal static bool ShouldSerializeObject(object obj)
		{
			PropertyDescriptorCollection propsColl = TypeDescriptor.GetProperties(obj);
			foreach (PropertyDescriptor propDesc in propsColl)
			{
				if (propDesc.SerializationVisibility != DesignerSerializationVisibility.Hidden)
				{
					if (propDesc.ShouldSerializeValue(obj))
						return true;
				}
			}

			return false;
		}
	}
}
