using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;

namespace C1.Win.Input
{ /// <summary>
	/// Custom converter class for the data source.
	/// </summary>
	[Obfuscation(Exclude=true,ApplyToMembers=true)]
	internal class DataSourceConverter : ReferenceConverter
	{
		/// <summary>
		/// Gives the standard values of the IList reference converter, which are merged with the
		/// IListSource values.
		/// </summary>
		readonly ReferenceConverter _listConverter = new(typeof(IList));

		/// <summary>
		/// Override of primary class constructor.
		/// </summary>
		public DataSourceConverter()
			: base(typeof(IListSource))
		{ }


		/// <summary>
		/// Returns a collection of standard data source values applied to the control based on the context parameter.
		/// </summary>
		/// <param name="context"></param>
		/// <returns></returns>
		public override StandardValuesCollection? GetStandardValues(ITypeDescriptorContext? context)
		{
			// The IListSource candidates come first, then the IList candidates, then null, so the
			// grid can clear the data source.
			ArrayList values = new(base.GetStandardValues(context!)!);
			StandardValuesCollection array = _listConverter.GetStandardValues(context)!;
			ArrayList values2 = new();
			// A BindingSource being edited is left out of its own list so it cannot be bound to
			// itself.
			BindingSource? o = context!.Instance as BindingSource;
			foreach (object item in values)
			{
				if (item is null)
					continue;
				ListBindableAttribute? listBindableAttribute = TypeDescriptor.GetAttributes(item)[typeof(ListBindableAttribute)] as ListBindableAttribute;
				// A candidate is kept unless marked ListBindable(false); a DataTable is dropped
				// when its DataSet is already offered.
				if ((!(listBindableAttribute is not null) || listBindableAttribute.ListBindable) && (o is null || o!= item) && (!(item is DataTable d) || !values.Contains(d.DataSet)))
				{
					values2.Add(item);
				}
			}
			foreach (object item in array)
			{
				if (item is null)
					continue;
				ListBindableAttribute? listBindableAttribute = TypeDescriptor.GetAttributes(item)[typeof(ListBindableAttribute)] as ListBindableAttribute;
				if ((o is null || o!= item) && (!(listBindableAttribute is not null) || listBindableAttribute.ListBindable))
				{
					values2.Add(item);
				}
			}
			values2.Add(null);
			return new StandardValuesCollection(values2)!;
		}

		/// <summary>
		/// Gets a value indicating whether the collection of standard values constitutes an exclusive list.
		/// </summary>
		/// <param name="context"></param>
		/// <returns></returns>
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext? context)
		{
			return true;
		}

		/// <summary>
		/// Gets a value indicating whether this object supports a standard set of values that can be picked from a list.
		/// </summary>
		/// <param name="context"></param>
		/// <returns></returns>
		public override bool GetStandardValuesSupported(ITypeDescriptorContext? context)
		{
			return true;
		}

		/// <summary>
		/// Converts the specified value object to the specified type.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="culture"></param>
		/// <param name="value"></param>
		/// <param name="destinationType"></param>
		/// <returns></returns>
		public override object? ConvertTo(ITypeDescriptorContext? context, CultureInfo? culture, object? value, Type? destinationType)
		{
			// A Type value is shown by its full name instead of going through the reference
			// lookup.
			if (destinationType == typeof(string) && value is Type)
			{
				return value.ToString();
			}
			return base.ConvertTo(context, culture, value!, destinationType!);
		}
	}

}
