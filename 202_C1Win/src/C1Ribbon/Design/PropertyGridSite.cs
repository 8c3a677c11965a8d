/*
 * Gives a component a minimal ISite for editing in a property grid: it has no container or name,
 * its DesignMode is false, and it passes service requests on to the given provider.
 */
using System;
using System.ComponentModel;

namespace C1.Win.C1Ribbon.Design
{
	internal class PropertyGridSite : ISite
	{
		private IComponent _component;
		private IServiceProvider _sp;
		private bool _inGetService;

		internal PropertyGridSite(IServiceProvider sp, IComponent component)
		{
			_component = component;
			_sp = sp;
		}

		public object GetService(Type t)
		{
			object service = null;
			// While a request is being forwarded, any nested request made back through this site
			// gets null instead of recursing.
			if (!_inGetService && _sp != null)
				try
				{
					_inGetService = true;
					service = _sp.GetService(t);
				}
				finally
				{
					_inGetService = false;
				}
			return service;
		}

		public IComponent Component
		{
			get { return _component; }
		}

		public IContainer Container
		{
			get { return null; }
		}

		public bool DesignMode
		{
			get { return false; }
		}

		public string Name
		{
			get { return null; }
			set {}
		}
	}
}
