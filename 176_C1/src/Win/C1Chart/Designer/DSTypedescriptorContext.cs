/*
 * Gives type converters and editors a minimal ITypeDescriptorContext. Built from a designer, it
 * forwards service requests to that designer's GetServiceInternal. Built from a component, it
 * reports the container of the component's site. Instance and PropertyDescriptor are null, change
 * notifications do nothing, and OnComponentChanging always allows the change.
 */
using System;
using System.ComponentModel;

namespace C1.Win.C1Chart.Designer
{
	internal class DSTypeDescriptorContext : ITypeDescriptorContext, IServiceProvider
	{
		private IChartDesigner	_designer;
		private IComponent		_comp;

		public DSTypeDescriptorContext(IChartDesigner designer)
		{
			_designer = designer;
		}

		public DSTypeDescriptorContext(IComponent comp)
		{
			_comp = comp;
		}

		#region ITypeDescriptorContext Members

		public IContainer Container
		{
			get 
			{
			// Only the component constructor sets _comp, so a designer-built context returns null
			// here.
			if ( _comp != null )
				return _comp.Site.Container;
			else
				return null;
			}
		}

		public object Instance
		{
			get { return null; }
		}

		public PropertyDescriptor PropertyDescriptor
		{
			get { return null; }
		}

		public void OnComponentChanged()
		{
		}

		public bool OnComponentChanging()
		{
			return true;
		}

		#endregion

		#region IServiceProvider Members

		public object GetService(Type serviceType)
		{
			// A component-built context has no designer and so answers every service request with
			// null.
			if (_designer != null)
			{
				return _designer.GetServiceInternal(serviceType);
			}
			return null;
		}

		#endregion
	}
}
