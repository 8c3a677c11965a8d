/*
 * Supplies the property list that design tools show for a chart area's view. It removes the
 * entries named in nonWebProps for web-licensed charts or subclasses of C1Chart3D, and otherwise
 * returns every property unchanged.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;

namespace C1.Win.C1Chart3D
{
	internal class Chart3DViewTypeConverter : C1.Win.C1ChartBase.c1ChartTypeConverter
	{
		static private string[]	nonWebProps = new string[] { "IsInteractive", "PreviewMethod"};

		/// <summary>
		/// Exact, case-sensitive name match; only names in nonWebProps return false.
		/// </summary>
		private bool isWebProperty( string name )
		{
			foreach( string element in nonWebProps)
			{
				if(element.Equals( name ))
					return false;
			}

			return true;
		}

		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attrs)
		{
			if ( context != null )
			{
				Chart3DArea a = null;
				if ( context.Instance is Chart3DArea )
				{
					a = (Chart3DArea)context.Instance;
					
					if( a != null )
					{
						// Checks the exact type, so any class derived from C1Chart3D also gets the
						// filtered list.
						if( a.mChart.m_license.IsWeb || !a.mChart.GetType().Equals(typeof(C1Chart3D)) )
						{
							PropertyDescriptorCollection	collection = 
								new PropertyDescriptorCollection(null);

							foreach( PropertyDescriptor descriptor in TypeDescriptor.GetProperties( value, attrs) )
							{
								if( isWebProperty(descriptor.Name) )
									collection.Add(descriptor);
							}

							return collection;
						}
					}
				}
			}

			return TypeDescriptor.GetProperties( value, attrs);
		}
 
		public override System.Boolean GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

	}
}
