/*
 * Serves as the context, editor service and service provider that a UITypeEditor needs, so a
 * designer can open a property's editor from code or from a designer verb. EditValue looks up a
 * named property, runs its editor and writes back a changed value. The verb handler opens the
 * CollectionEditor of the target property's value. Change notifications go through an
 * IComponentChangeService that is fetched once and cached. Other services come from the
 * component's site.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.TouchToolKit.Design
{
	/// <summary>  
	/// Provides service context for type editors.
	/// </summary>
	internal class EditorServiceContext : IWindowsFormsEditorService, ITypeDescriptorContext, IServiceProvider
	{

		//--------------------------------------------------------------------
		#region ** fields

		IComponentChangeService	_componentChangeSvc;
		ComponentDesigner		_designer;
		PropertyDescriptor		_targetProperty;

		#endregion			
		
		//--------------------------------------------------------------------
		#region ** ctor/initialize

		internal EditorServiceContext(ComponentDesigner designer)
		{
			_designer = designer;
		}

		internal EditorServiceContext(ComponentDesigner designer, PropertyDescriptor prop)
		{
			_designer = designer;
			_targetProperty = prop;
			// With no property given, the component's default property is used, but only if its
			// type implements ICollection; otherwise _targetProperty stays null.
			if (prop == null)
			{
				prop = TypeDescriptor.GetDefaultProperty(designer.Component);
				if (prop != null && typeof(ICollection).IsAssignableFrom(prop.PropertyType))
					_targetProperty = prop;
			}
		}

		internal EditorServiceContext(ComponentDesigner designer, PropertyDescriptor prop, string newVerbText)
			: this(designer, prop)
		{
			// Each construction through this overload adds one more verb to the designer.
			_designer.Verbs.Add(new DesignerVerb(newVerbText, new EventHandler(OnEditItems)));
		}

		#endregion			
		
		//--------------------------------------------------------------------
		#region ** object model

		/// <summary>
		/// Inovks given <paramref name="designer"/>'s type editor for property
		///  defined in object <paramref name="objectToChange"/> with specified 
		///  property name <paramref name="propertyName"/>.
		/// </summary>
		public static object EditValue(ComponentDesigner designer, object objectToChange, string propertyName)
		{      
			PropertyDescriptor targetProperty = TypeDescriptor.GetProperties(objectToChange)[propertyName];
			EditorServiceContext context = new EditorServiceContext(designer, targetProperty);
			UITypeEditor editor = targetProperty.GetEditor(typeof(UITypeEditor)) as UITypeEditor;

			object oldValue = targetProperty.GetValue(objectToChange);
			object newValue = editor.EditValue(context, context, oldValue);

			// This compares references, so an editor that changes a collection in place and
			// returns the same object skips SetValue. A value type returned as a new boxed object
			// counts as changed.
			if (newValue != oldValue)
			{
				try
				{
					// For Visual Basic, CheckoutException is thrown when the
					// document is read only and cannot be checked out. In
					// such cases, this exception should be ignored and no
					// attempt should be made to modify the component.
					targetProperty.SetValue(objectToChange, newValue);
				}
				catch (CheckoutException) {}
			}
			return newValue;
		}

		#endregion			
		
		//--------------------------------------------------------------------
		#region ** overrides

		void OnEditItems(object sender, EventArgs e)
		{
			// This needs _targetProperty to be set, which holds when the constructor found a
			// property.
			object component = _targetProperty.GetValue(_designer.Component);
			if (component != null)
			{
				object editorObject = TypeDescriptor.GetEditor(component, typeof(UITypeEditor));
				// Only a CollectionEditor is run; a property with any other editor makes the verb
				// do nothing.
				if (editorObject is CollectionEditor)
				{
					((CollectionEditor)editorObject).EditValue(this, this, component);
				}
			}
		}

		void ITypeDescriptorContext.OnComponentChanged()
		{
			// Old and new values are passed as null, so listeners learn only which property
			// changed.
			ChangeService.OnComponentChanged(_designer.Component, _targetProperty, null, null);
		}

		bool ITypeDescriptorContext.OnComponentChanging()
		{
			try
			{
				ChangeService.OnComponentChanging(_designer.Component, _targetProperty);
			}
			catch (CheckoutException ce)
			{
				// If the user cancels checkout, then we return false,
				// leaving the value untouched.  For all other cases,
				// we rethrow the exception.
				//
				if (ce == CheckoutException.Canceled)
				{
					// A cancelled checkout makes the editor leave the value as it was; any other
					// checkout failure is rethrown to the caller.
					return false;
				}
				throw;
			}
			return true;
		}

		object IServiceProvider.GetService(Type serviceType)
		{
			// For these two service types this object itself is returned, so the editor calls back
			// into this class.
			if(serviceType == typeof(ITypeDescriptorContext) || 
				serviceType == typeof(IWindowsFormsEditorService))
			{
				return this;
			}
			// All other services come from the component's site; an unsited component gets null.
			if (_designer.Component.Site != null)
			{
				return _designer.Component.Site.GetService(serviceType);
			}
			return null;
		}

		void IWindowsFormsEditorService.CloseDropDown()
		{			
		}

		void IWindowsFormsEditorService.DropDownControl(Control control)
		{
		}

		DialogResult IWindowsFormsEditorService.ShowDialog(Form dialog)
		{
			// IUIService is preferred, so the host parents and styles the dialog.
			IUIService uiService = (IUIService)((IServiceProvider)this).GetService(typeof(IUIService));
			if (uiService != null)
			{
				return uiService.ShowDialog(dialog);
			}
			// If the component is not an IWin32Window, the owner is null and the dialog gets no
			// explicit parent.
			return dialog.ShowDialog(_designer.Component as IWin32Window);
		}

		#endregion			
		
		//--------------------------------------------------------------------
		#region ** properties

		private IComponentChangeService ChangeService
		{
			get
			{
				// Only a non-null service is cached; a null result makes the next access look it
				// up again.
				if (_componentChangeSvc == null)
				{
					_componentChangeSvc = (IComponentChangeService)((IServiceProvider)this).GetService(typeof(IComponentChangeService));
				}
				return _componentChangeSvc;
			}
		}

		IContainer ITypeDescriptorContext.Container
		{
			get
			{
				if (_designer.Component.Site != null)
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
				return _designer.Component;
			}
		}

		PropertyDescriptor ITypeDescriptorContext.PropertyDescriptor
		{
			get
			{
				return _targetProperty;
			}
		}

		#endregion

	}
}
