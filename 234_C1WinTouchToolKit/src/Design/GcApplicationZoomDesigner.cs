using System;
using System.Collections.Generic;
using System.Reflection;
using System.ComponentModel;
using System.ComponentModel.Design;
using C1.Win.TouchToolKit.Localization;
using SmartAssembly.Attributes;

namespace C1.Win.TouchToolKit.Design
{
	/// <summary>
	/// Designer for <see cref="C1ApplicationZoom"/> component.
	/// </summary>
	[DoNotObfuscateType]	// ?? necessary for backward compatibility in the designer
	[Obfuscation(Exclude=true, ApplyToMembers=true)]
	internal class GcApplicationZoomDesigner : BaseDesigner
	{
		/// <summary>
		/// Cached across all designer instances, so the reflection lookup runs at most once per
		/// successful resolve.
		/// </summary>
		private static MethodInfo _licenseAddMethod;
		private static Type _licenseServiceType;
		DesignerActionListCollection _actionLists;

		/// <summary>
		/// To initialize the designer. The method is called from the <c>VisualStudio</c> and inherited by AbstractDesigner class.
		/// </summary>
		/// <param name="component">A control</param>
		public override void Initialize(IComponent component)
		{
			// Registers a C1Zoom instance with the license service before base initialization, so
			// that type is licensed with this component.
			AddLicence(component.Site, new List<IComponent> { new C1Zoom() });
			base.Initialize(component);

		}

		/// <summary>
		/// Notifies the designer's license service that the given components were added.
		/// </summary>
		private static void AddLicence(IServiceProvider serviceProvider, ICollection<IComponent> components)
		{
			if (components == null || components.Count == 0)
				return;

			// The license service type is resolved by name through the type resolution service; if
			// it cannot be found, licensing registration is skipped silently.
			if (_licenseServiceType == null)
			{
				ITypeResolutionService typeResolver = serviceProvider.GetService(typeof(ITypeResolutionService)) as ITypeResolutionService;
				if (typeResolver != null)
					_licenseServiceType = typeResolver.GetType("Microsoft.VisualStudio.Design.Serialization.LicenseService");
			}
			if (_licenseServiceType == null)
				return;

			if (_licenseAddMethod == null)
				_licenseAddMethod = _licenseServiceType.GetMethod("OnComponentAdded", BindingFlags.Instance | BindingFlags.NonPublic);
			if (_licenseAddMethod == null)
				return;

			object licenseService = serviceProvider.GetService(_licenseServiceType);
			foreach (IComponent addedComponent in components)
			{
				ComponentEventArgs args = new ComponentEventArgs(addedComponent);
				// The sender argument is passed as null; each component gets its own event args.
				_licenseAddMethod.Invoke(licenseService, new object[] { null, args });
			}
		}


		/// <summary>
		/// Action list for design time smart tag
		/// </summary>
		[DoNotObfuscateType]	// ?? necessary for backward compatibility in the designer
		[Obfuscation(Exclude=true, ApplyToMembers=true)]
		internal class GcApplicationZoomActionList: DesignerActionList
		{
			GcApplicationZoomDesigner _gcApplicationZoomDesigner;
			/// <summary>
			/// Intialize Action list
			/// </summary>
			/// <param name="gcApplicationZoomDesigner">Application zoom designer</param>
			public GcApplicationZoomActionList(GcApplicationZoomDesigner gcApplicationZoomDesigner)
				: base(gcApplicationZoomDesigner.Component)
			{
				this._gcApplicationZoomDesigner = gcApplicationZoomDesigner;
			}

			/// <summary>
			/// get sorted action item
			/// </summary>
			/// <returns>designer action item collection</returns>
			public override DesignerActionItemCollection GetSortedActionItems()
			{
				DesignerActionItemCollection items = new DesignerActionItemCollection();
				// The method names given here must match public methods of this action list,
				// because the smart tag panel binds them by name.
				items.Add(new DesignerActionMethodItem(this, "EditZoomPolicies", DesignStrings.EditZoomPolicies));
				string aboutName = string.Format(DesignStrings.About, Component.GetType().Name);
				// The About item is placed in the "About" category and also shown as a designer
				// verb.
				items.Add(new DesignerActionMethodItem(this, "ShowAboutBox", aboutName, "About", true));
				return items;
			}

			/// <summary>
			/// To launch the zoom policies editor from the designer.
			/// </summary>
			public void EditZoomPolicies()
			{
				PropertyDescriptor propDesc = TypeDescriptor.GetProperties(typeof(C1ApplicationZoom))["ZoomPolicies"];
				// The change is bracketed by changing and changed notifications so the designer
				// records it for undo and serialization.
				_gcApplicationZoomDesigner.RaiseComponentChanging(propDesc);
				EditorServiceContext.EditValue(_gcApplicationZoomDesigner, _gcApplicationZoomDesigner.Component, "ZoomPolicies");
				_gcApplicationZoomDesigner.RaiseComponentChanged(propDesc, null, null);
			}

			/// <summary>
			/// A method to launch License dialog
			/// </summary>
			public void ShowAboutBox()
			{
				C1.Util.Licensing.ProviderInfo.ShowAboutBox(this.Component);
			}
		}

		/// <summary>
		/// Overridden. Gets a collection of <see cref="DesignerActionList"/> objects associated with this designer.
		/// </summary>
		public override DesignerActionListCollection ActionLists
		{
			get
			{
				if (_actionLists == null)
				{
					_actionLists = new DesignerActionListCollection();
					_actionLists.Add(new GcApplicationZoomActionList(this));
				}
				return _actionLists;
			}
		}
	}
}
