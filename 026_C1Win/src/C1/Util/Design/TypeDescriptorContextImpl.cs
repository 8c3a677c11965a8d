/*
 * Implements ITypeDescriptorContext for design-time editing by bundling an optional target object,
 * a property descriptor, an optional component designer and a service provider. Service lookups go
 * to the supplied provider. Change notifications go to the IComponentChangeService obtained from
 * that provider, using the effective instance and property descriptor. When no instance was given,
 * the instance falls back to the designer's component, and the container comes from that
 * component's site.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace C1.Util.Design
{
	internal class TypeDescriptorContextImpl : ITypeDescriptorContext
	{
		private object _instance;
		private PropertyDescriptor _propertyDescriptor;
		private ComponentDesigner _designer;
		private IServiceProvider _serviceProvider;

		public TypeDescriptorContextImpl(object instance, PropertyDescriptor propertyDescriptor, ComponentDesigner designer, IServiceProvider serviceProvider)
		{
			_instance = instance;
			_propertyDescriptor = propertyDescriptor;
			_designer = designer;
			_serviceProvider = serviceProvider;
		}

		public object Instance
		{
			// Reads through the explicit interface getter, so when no instance is stored this
			// returns the designer's component instead of null.
			get { return ((ITypeDescriptorContext)this).Instance; }
			set { _instance = value; }
		}
		public IServiceProvider ServiceProvider
		{
			get { return _serviceProvider; }
			set { _serviceProvider = value; }
		}
		public ComponentDesigner Designer
		{
			get { return _designer; }
			set { _designer = value; }
		}
		public PropertyDescriptor PropertyDescriptor
		{
			get { return _propertyDescriptor; }
			set { _propertyDescriptor = value; }
		}

		object IServiceProvider.GetService(Type serviceType)
		{
			// Requires a non-null service provider; every service lookup, including the change
			// service used below, goes through here.
			return _serviceProvider.GetService(serviceType);
		}
		IContainer ITypeDescriptorContext.Container
		{
			get
			{
				if (_designer != null)
				{
					return _designer.Component.Site.Container;
				}
				return null;
			}
		}
		object ITypeDescriptorContext.Instance
		{
			get
			{
				if (_instance != null)
				{
					return _instance;
				}
				if (_designer != null)
				{
					return _designer.Component;
				}
				return null;
			}
		}
		PropertyDescriptor ITypeDescriptorContext.PropertyDescriptor
		{
			get { return _propertyDescriptor; }
		}

		private IComponentChangeService ComponentChangeService
		{
			get { return ((IServiceProvider)this).GetService(typeof(IComponentChangeService)) as IComponentChangeService; }
		}

		void ITypeDescriptorContext.OnComponentChanged()
		{
			IComponentChangeService componentChangeService = ComponentChangeService;
			if (componentChangeService != null)
			{
				// Old and new values are passed as null, so listeners learn only which object and
				// member changed, not the values.
				componentChangeService.OnComponentChanged(((ITypeDescriptorContext)this).Instance, ((ITypeDescriptorContext)this).PropertyDescriptor, null, null);
			}
		}
		bool ITypeDescriptorContext.OnComponentChanging()
		{
			IComponentChangeService componentChangeService = ComponentChangeService;
			if (componentChangeService != null)
			{
				try
				{
					componentChangeService.OnComponentChanging(((ITypeDescriptorContext)this).Instance, ((ITypeDescriptorContext)this).PropertyDescriptor);
				}
				catch (CheckoutException ex)
				{
					// A canceled checkout is reported as false so the caller abandons the edit;
					// any other checkout failure propagates.
					if (ex == CheckoutException.Canceled)
					{
						return false;
					}
					throw ex;
				}
			}

			// Without a change service nothing can veto the edit, so it proceeds.
			return true;
		}
	}
}
