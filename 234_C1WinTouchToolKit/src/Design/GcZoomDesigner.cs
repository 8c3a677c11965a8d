using System;
using C1.Win.TouchToolKit.Localization;
using System.ComponentModel;
using System.ComponentModel.Design;
using SmartAssembly.Attributes;
using Obfuscation = System.Reflection.ObfuscationAttribute;

namespace C1.Win.TouchToolKit.Design
{
	/// <summary>
	/// Designer for <see cref="C1Zoom"/> component.
	/// </summary>
	[DoNotObfuscateType]	// ?? necessary for backward compatibility in the designer
	[Obfuscation(Exclude=true, ApplyToMembers=true)]
	internal class GcZoomDesigner : BaseDesigner
	{
		/// <summary>
		/// Built once and reused for the designer's lifetime.
		/// </summary>
		DesignerActionListCollection _actionLists;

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
					_actionLists.Add(new GcZoomActionList(this));
				}
				return _actionLists;
			}
		}

		/// <summary>
		/// Action list for design time smart tag
		/// </summary>
		[DoNotObfuscateType]	// ?? necessary for backward compatibility in the designer
		[Obfuscation(Exclude = true, ApplyToMembers = true)]
		internal class GcZoomActionList : DesignerActionList
		{
			GcZoomDesigner _gcZoomDesigner;

			/// <summary>
			/// Intialize Action list
			/// </summary>
			/// <param name="gcZoomDesigner">Zoom designer</param>
			public GcZoomActionList(GcZoomDesigner gcZoomDesigner)
				: base(gcZoomDesigner.Component)
			{
				this._gcZoomDesigner = gcZoomDesigner;
			}

			/// <summary>
			/// get sorted action item
			/// </summary>
			/// <returns>designer action item collection</returns>
			public override DesignerActionItemCollection GetSortedActionItems()
			{
				DesignerActionItemCollection items = new DesignerActionItemCollection();
				// "EditZoomPolicies" and "ShowAboutBox" are bound by name, so renaming either
				// method breaks the smart tag.
				items.Add(new DesignerActionMethodItem(this, "EditZoomPolicies", DesignStrings.EditZoomPolicies));
				string aboutName = string.Format(DesignStrings.About, Component.GetType().Name);
				items.Add(new DesignerActionMethodItem(this, "ShowAboutBox", aboutName, "About", true));
				return items;
			}

			/// <summary>
			/// To launch the zoom policies editor from the designer.
			/// </summary>
			public void EditZoomPolicies()
			{
				PropertyDescriptor propDesc = TypeDescriptor.GetProperties(typeof(C1Zoom))["ZoomPolicies"];
				// Changing and changed notifications wrap the edit so the designer can record and
				// persist it.
				_gcZoomDesigner.RaiseComponentChanging(propDesc);
				EditorServiceContext.EditValue(_gcZoomDesigner, _gcZoomDesigner.Component, "ZoomPolicies");
				_gcZoomDesigner.RaiseComponentChanged(propDesc, null, null);
			}

			/// <summary>
			/// A method to launch License dialog
			/// </summary>
			public void ShowAboutBox()
			{
				C1.Util.Licensing.ProviderInfo.ShowAboutBox(this.Component);
			}
		}
	}
}
