using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using C1.Win.TouchToolKit.Localization;

namespace C1.Win.TouchToolKit.Design
{
	/// <summary>
	/// Provides unordered design-time actions for ControlBoxCommands designer.  
	/// </summary>
	/// <remarks>
	/// Contain the methods that support the smart tag items for the associated designer.
	/// This sample uses a designer that is associated with a component.
	/// In this sample, the smart tag is used to manage the controls from which a component can remove controls.
	/// </remarks>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class ControlBarActionList : DesignerActionList
	{
		/// <summary>
		/// The designer is kept alongside the owner button; this class reads and writes only the
		/// owner's properties.
		/// </summary>
		private ControlBarCommandsDesigner _controlBarCommandsDesigner;
		private IButtonControl _owner;

		/// <summary>
		/// Initializes a new instance of the ControlBarActionList class.
		/// </summary>
		public ControlBarActionList(ControlBarCommandsDesigner controlBarCommandsDesigner, IButtonControl owner)
			: base(controlBarCommandsDesigner.Component)
		{

			_controlBarCommandsDesigner = controlBarCommandsDesigner;
			_owner = owner;
		}

		/// <summary>
		/// Gets the ZoomCommands contained in the associated extendee.
		/// </summary>
		public ZoomCommands ZoomCommands
		{
			// Reads and writes through the property descriptor, so changes go through the
			// designer's change tracking and serialization.
			get { return (ZoomCommands)GetPropertyByName("ZoomCommands").GetValue(_owner); }
			set { GetPropertyByName("ZoomCommands").SetValue(_owner, value); }
		}

        /// <summary>
        /// Gets the property descriptor of the owner with the specified name.
        /// </summary>
        /// <param name="propName">The name of the property.</param>
        /// <returns>The matching property descriptor.</returns>
		private PropertyDescriptor GetPropertyByName(string propName)
		{
			//Gets the properties for the specified component.
            PropertyDescriptor p = TypeDescriptor.GetProperties(_owner)[propName];
			if (p != null)
			{
				return p;
			}

			// Thrown when the button does not expose a property with this name, such as when the
			// extender is not providing it.
			throw new ArgumentException(DesignStrings.PropertyNotFound, propName);
		}
	}
}
