/*
 * Static helpers for the chart's data-binding UI. GetFieldNames lists bindable field names of a
 * data source through the control's BindingContext. GetDataSources asks the DataSource property's
 * type converter for its standard values. PlaceForm positions a pop-up form below its owner within
 * the screen's working area. Both list methods return null rather than an empty array when nothing
 * is found.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.Reflection;
using System.ComponentModel.Design.Serialization;
using System.ComponentModel;
using System.ComponentModel.Design;

using C1.Win.C1Chart;

namespace C1.Win.C1Chart.DataBinding
{
	internal class Utils 
	{
		#region Utilities
		/// <summary>
		/// Only properties of type float, double, DateTime, short, int, long, string or decimal are
		/// listed. A property of any other type is treated as a child list, and its listed-type
		/// properties are added as "parent.child". Example: a source with Name (string) and an
		/// Orders relation holding Amount (decimal) yields "Name" and "Orders.Amount".
		/// </summary>
		public static string[] GetFieldNames(Control control, object ds)
		{
			ArrayList data = new ArrayList();

			if (control != null)
			{
				PropertyDescriptor dataSourceDescriptor = TypeDescriptor.GetProperties(control)["DataSource"];
				if (dataSourceDescriptor != null)
				{
					// An explicit ds wins. With a null ds, the control's current DataSource value
					// is read through its property descriptor.
					object dataSource = (ds != null) ? ds : dataSourceDescriptor.GetValue(control);

					if (dataSource != null)
					{
						
						// Indexing BindingContext returns the manager for this source, creating it
						// if needed, and that manager supplies the item properties below.
						CurrencyManager currencyManager = (CurrencyManager) control.BindingContext[dataSource];
				
						if (currencyManager != null)
						{
							try
							{
								PropertyDescriptorCollection properties = currencyManager.GetItemProperties();
								foreach (PropertyDescriptor property in properties)
								{
									// A failure while expanding one property is caught here, so
									// the remaining properties are still scanned.
									try
									{
										if (property.PropertyType == typeof(float) ||
											property.PropertyType == typeof(double) ||
											property.PropertyType == typeof(DateTime) ||
											property.PropertyType == typeof(short) ||
											property.PropertyType == typeof(int) ||
											property.PropertyType == typeof(long) ||
											property.PropertyType == typeof(string) ||
											property.PropertyType == typeof(decimal))
										{
											data.Add(property.DisplayName);
										}
										else
										{
											// Asks for the manager of the dataSource plus member
											// path so the item properties of the child list can be
											// read.
											PropertyDescriptorCollection properties2 = ((CurrencyManager)control.BindingContext[dataSource,property.DisplayName]).GetItemProperties();
											foreach (PropertyDescriptor property2 in properties2)
											{
												if (property2.PropertyType == typeof(float) ||
													property2.PropertyType == typeof(double) ||
													property2.PropertyType == typeof(DateTime) ||
													property2.PropertyType == typeof(short) ||
													property2.PropertyType == typeof(int) ||
													property2.PropertyType == typeof(long) ||
													property2.PropertyType == typeof(string) ||
													property2.PropertyType == typeof(decimal))
												{
													data.Add(property.DisplayName+"."+property2.DisplayName);
												}
											}
										}	
									}
									catch
									{
										if (property.PropertyType == typeof(float) ||
											property.PropertyType == typeof(double) ||
											property.PropertyType == typeof(DateTime) ||
											property.PropertyType == typeof(short) ||
											property.PropertyType == typeof(int) ||
											property.PropertyType == typeof(long) ||
											property.PropertyType == typeof(string) ||
											property.PropertyType == typeof(decimal))
										{
											data.Add(property.DisplayName);
										}
									}			
								}
							}
							catch
							{
								// Any failure while reading the top-level item properties discards
								// everything collected so far, so the method returns null.
								data.Clear();
							}
						}
					}
				}
			}

			// An empty result comes back as null, not a zero-length array. DataBindingForm passes
			// that value straight to the editor.
			if (data.Count > 0)
				return (string[])data.ToArray(typeof(string));
			else
				return null;
		}       

		/// <summary>
		/// Collects the standard values offered by the DataSource property's converter for the
		/// given context. Returns null when the control has no DataSource property, the converter
		/// offers no values, or the list is empty.
		/// </summary>
		public static object[] GetDataSources(Control control, ITypeDescriptorContext context)
		{
			ArrayList data = new ArrayList();

			if (control != null)
			{
				PropertyDescriptor dataSourceDescriptor = TypeDescriptor.GetProperties(control)["DataSource"];
				if (dataSourceDescriptor != null)
				{
					ICollection dataSources = dataSourceDescriptor.Converter.GetStandardValues(context);
					if (dataSources != null)
						data.AddRange(dataSources);
				}
			}

			if (data.Count > 0)
				return (object[])data.ToArray(typeof(object));
			else
				return null;
		}     

		/// <summary>
		/// Places the form just under the owner's bottom-left corner, clamps it horizontally into
		/// the working area, and flips it above the owner when it would pass the bottom. Example:
		/// right edge 1280, form width 300, owner at x=1100 gives x=980. A null owner leaves the
		/// form where it is.
		/// </summary>
		public static void PlaceForm(Control owner, Form form)
		{
			if (owner != null)
			{
				// Position the form.
				// Ensure that the form is completely visible on the screen.
				form.Location = owner.PointToScreen(new Point(0, owner.Height));

				// Screen area for a control (not including the taskbar, etc).
				Rectangle screenArea = Screen.GetWorkingArea(owner);

				// here's one way to compute the lower right corner position
				if (form.Location.X < screenArea.Left)
				{
					form.Location = new Point(screenArea.Left, form.Location.Y);
				}
				// The right edge is checked after the left, so a form wider than the working area
				// ends up aligned to the right edge.
				if ((form.Location.X + form.Size.Width) > screenArea.Right)
				{
					form.Location = new Point(screenArea.Right - form.Size.Width, form.Location.Y);
				}
				if ((form.Location.Y + form.Size.Height) > screenArea.Bottom)
				{
					// Show the pop-up above the control
					Point ptTarget = owner.PointToScreen(new Point(0, 0));
					// The flipped position puts the form's bottom edge at the owner's top edge.
					form.Location = new Point(form.Location.X, ptTarget.Y - form.Size.Height);
				}
			}
		}
		#endregion
	}
}
