/*
 * Lets a derived designer open a property's UITypeEditor from a smart-tag action, with the
 * designer itself acting as the editor's context and service provider. Edit finds the property
 * descriptor, keeps it in _pd, hides the smart-tag panel and calls EditValue with this as both
 * context and provider. While the editor runs, the interface members report the component and _pd,
 * wrap changes in component-change notifications, and show dialogs modally.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.Drawing.Design;
using System.Collections;
using C1.Win.GaldaZo.Design;
using C1.Win.TreeView;
using C1.Win.Input.MultiSelect.Localization;

namespace C1.Win.Input.Design
{
	internal abstract class C1MultiSelectDesignerBase : GenericControlDesigner, ITypeDescriptorContext, IWindowsFormsEditorService
	{
		#region Private fields
		/// <summary>
		/// Descriptor of the property Edit last found; it is reported as the context's
		/// PropertyDescriptor and sent with the change notifications.
		/// </summary>
		private PropertyDescriptor _pd;
		#endregion

		public override void InitializeNewComponent(IDictionary defaultValues)
		{
			// call base class
			base.InitializeNewComponent(defaultValues);

			// get the Text property descriptor
			PropertyDescriptor pd = TypeDescriptor.GetProperties(Component)["Text"];

			// clear the value (it is set to the same as the control name, 
			// which is annoying when designing with multiple controls)
			if (pd != null && pd.PropertyType == typeof(string) &&
				!pd.IsReadOnly && pd.IsBrowsable)
			{
				// The checks skip this step when Text is missing, is not a string, is read-only or
				// is hidden from the property browser.
				pd.SetValue(Component, string.Empty);
			}
		}

		#region UI
		public void Edit(string propertyName, object property)
		{
			// create UI type editor dynamically
			_pd = TypeDescriptor.GetProperties(Component).Find(propertyName, false);
			if (_pd != null)
			{
				//hide dropdown
				HideUI();
				UITypeEditor uie = _pd.GetEditor(typeof(UITypeEditor)) as UITypeEditor;

				// show the editor
				uie.EditValue(this, this, property);
			}
		}

		private void HideUI()
		{
			ISite site = Component.Site;
			if (site != null)
			{
				DesignerActionUIService service = (DesignerActionUIService)site.GetService(typeof(DesignerActionUIService));
				if (service != null)
				{
					service.HideUI(Component);
				}
			}
		}
		#endregion

		#region IServiceProvider and IWindowsFormEditorService Members
		/// <summary>
		/// The editor resolves services through this method; IWindowsFormsEditorService is answered
		/// by this designer, and every other request goes to the component's site, or gets null
		/// without one.
		/// </summary>
		object IServiceProvider.GetService(Type serviceType)
		{
			// provide our IWindowsFormsEditorService
			if (serviceType == typeof(IWindowsFormsEditorService))
			{
				return this;
			}

			// use base service provider
			ISite site = Component.Site;
			if (site != null)
			{
				return site.GetService(serviceType);
			}

			// no service found
			return null;
		}

		// ITypeDescriptorContext Members
		IContainer ITypeDescriptorContext.Container
		{
			get
			{
				ISite site = Component.Site;
				return (site == null) ? null : site.Container;
			}
		}

		object ITypeDescriptorContext.Instance
		{
			get { return Component; }
		}

		PropertyDescriptor ITypeDescriptorContext.PropertyDescriptor
		{
			get { return _pd; }
		}

		bool ITypeDescriptorContext.OnComponentChanging()
		{
			// start change transaction
			IComponentChangeService cs = (IComponentChangeService)
				this.GetService(typeof(IComponentChangeService));
			// False, meaning the value should not be changed, when there is no change service or
			// it rejects the change; in the second case DisplayError reports the exception first.
			bool canChange = false;
			if (cs != null)
			{
				try
				{
					cs.OnComponentChanging(Component, _pd);
					canChange = true;
				}
				catch (InvalidOperationException ex)
				{
					DisplayError(ex);
				}
			}

			// done
			return canChange;
		}

		void ITypeDescriptorContext.OnComponentChanged()
		{
			// end change transaction
			IComponentChangeService cs = (IComponentChangeService)
				this.GetService(typeof(IComponentChangeService));
			if (cs != null)
			{
				// Old and new values are passed as null, so listeners learn only which property
				// changed.
				cs.OnComponentChanged(Component, _pd, null, null);
			}
		}

		/// <summary>
		/// Drop-down requests do nothing, so an editor that asks for a drop-down shows no UI.
		/// </summary>
		void IWindowsFormsEditorService.CloseDropDown()
		{ }

		void IWindowsFormsEditorService.DropDownControl(Control control)
		{ }

		DialogResult IWindowsFormsEditorService.ShowDialog(Form dialog)
		{
			return dialog.ShowDialog();
		}
		#endregion
	}
}
