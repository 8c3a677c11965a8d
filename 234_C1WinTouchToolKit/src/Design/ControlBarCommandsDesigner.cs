using System;
using System.Linq;
using System.ComponentModel.Design;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;

namespace C1.Win.TouchToolKit.Design
{
    /// <summary>
    /// Provides the implementation for the design-time appearance and behavior of an ControlBoxCommands component.
	/// Query each of the controls on the component's parent form to see if they support the ControlBoxCommands' 
	/// extender interface, then add a DesignerActionList for each of them so we can control the contents of the shortcut
	/// menu (via the smart tag on the designer).
    /// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class ControlBarCommandsDesigner : BaseDesigner
	{
		/// <summary>
		/// Maps each extended button component to its action list, so a button gets only one list
		/// and its entry can be removed.
		/// </summary>
		private Hashtable _actionLists = new Hashtable();

		/// <summary>
		/// Initialize the component designer.
		/// </summary>
		/// <param name="component">The IComponent the Designer is associated with.</param>
		/// <remarks>
		/// Called at design time to initialize our designer. Here we inspect our owner to determine 
		/// what has been added to the form holding us, we also want notification of when things get added
		/// and removed from that form, so our actionlists can be added/removed as appropriate.
		/// </remarks>
		public override void Initialize(IComponent component)
		{
			// Initialize the base designer
			base.Initialize(component);

			// If the parent has not been initialized, bail out
			if (this.ParentComponent == null)
			{
				// Without a parent there is no form to scan, so no button lists or change handlers
				// are set up.
				return;
			}

            Control parentControl = this.ParentComponent as Control;
			if (parentControl != null)
			{
                //DesignerActionService Service for adding and managing DesignerActionList instances.
				// Get actionListService so we can add our actionlists for buttons
			    DesignerActionService actionListService; 

                //A service that provides collections of components. This service may be used by a designer to determine which components to include when extending. This service is optional.
				// Get serviceContainer so we can iterate the components on the user's form
			    IContainer serviceContainer = null; 


				// If the parent has a container, get its contained components
                if (parentControl.Container != null)
				{
					serviceContainer = parentControl.Container;
				}

				// If we still don't have access to the contained components, then bail
				if (serviceContainer == null)
				{
					// Without a container there are no components to scan, and change handlers are
					// not hooked either.
					return;
				}

				// Get the designer's action list service
                actionListService = GetService(typeof(DesignerActionService)) as DesignerActionService;
				if (actionListService != null)
				{
					// Iterate the components held by this form's container looking for objects that we can provide a 
					// ControlBoxCommands extender for.
					foreach (IComponent component1 in serviceContainer.Components)
					{
						//Define the interface to support owner-drawing of a button control.
						var butonControl = component1 as IButtonControl;

                        // Assumes the designed component implements IExtenderProvider; otherwise
                        // provider is null and CanExtend throws for the first button found.
                        IExtenderProvider provider = component as IExtenderProvider;

						// Does this item implement IButtonControl and, if so, can the extender provider extend it?
                        if (butonControl != null && provider.CanExtend(butonControl))
						{
							// Create a DesignerActionList just for this item
                            var actionList = new ControlBarActionList(this, butonControl);
							// Hashtable.Add throws if this button already has an entry.
							_actionLists.Add(butonControl, actionList);

							// Add it to the Designer Action Service
                            actionListService.Add(component1, actionList);
						}
					}
				}

				// Get component change service for the form we are building the smart tag based on, so
				// we can add or remove actionlists when this service fires an event
				IComponentChangeService componentChangeService;
				// Handlers are hooked only when the parent is sited, and Dispose unhooks under the
				// same condition.
				if (this.ParentComponent.Site != null)
				{
					componentChangeService = this.ParentComponent.Site.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
					if (componentChangeService != null)
					{
						// Hook-up event handlers so we know when components are added or removed
						componentChangeService.ComponentAdded += new ComponentEventHandler(parent_ComponentAdded);
						// Removing rather than Removed, so the entry is dropped while the
						// component is still whole.
						componentChangeService.ComponentRemoving += new ComponentEventHandler(parent_ComponentRemoving);
					}
				}
			}
		}

		/// <summary>
		/// Clean up the designer.
		/// </summary>
		/// <param name="disposing">True if components maintained by the designer should also be disposed.</param>
		protected override void Dispose(bool disposing)
		{
			// Make sure we clean-up our event handlers
			if (this.ParentComponent != null && this.ParentComponent.Site != null)
			{
				IComponentChangeService componentChangeService = this.ParentComponent.Site.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
				if (componentChangeService != null)
				{
					componentChangeService.ComponentAdded -= new ComponentEventHandler(parent_ComponentAdded);
					componentChangeService.ComponentRemoving -= new ComponentEventHandler(parent_ComponentRemoving);
				}
			}

			// Remove our action lists from the designer action service
            DesignerActionService service = GetService(typeof(DesignerActionService)) as DesignerActionService;
			if (service != null)
			{
				// Removing every list for a button from the service also drops lists that other
				// designers registered for it.
				foreach (IComponent key in _actionLists.Keys)
				{
					service.Remove(key);
				}
				_actionLists.Clear();
			}
			// ...and call the base class so it can do what it knows it needs to do
			base.Dispose(disposing);
		}

		/// <summary>
		/// Event handler for when the component change service on the form holding us reports that
		/// a new component has been added.
		/// </summary>
		/// <param name="sender">The object reporting the component changed event.</param>
		/// <param name="e">A ComponentEventArgs object containing the component that was added/changed, and the nature of the change.</param>
		private void parent_ComponentAdded(object sender, ComponentEventArgs e)
		{
			// Skips components that already have a list, so a repeated Added event does not make
			// Hashtable.Add throw.
			if (e.Component != null && !_actionLists.ContainsKey(e.Component))
			{
				// Check to see if the designer action service is available
			    var actionListService = GetService(typeof(DesignerActionService)) as DesignerActionService;
				if (actionListService != null)
				{
					// Check to see if this is the type of component that we can add an action design for
					if (e.Component is IButtonControl && ((IExtenderProvider)this.Component).CanExtend(e.Component))
					{
						var newActionList = new ControlBarActionList(this, e.Component as IButtonControl);
						_actionLists.Add(e.Component, newActionList);
						actionListService.Add(e.Component, newActionList);
					}
				}
			}
		}

		/// <summary>
		/// Event handler for when the component change service on the form holding us reports that
		/// a component is being removed.
		/// </summary>
		/// <param name="sender">The object reporting the component changing event.</param>
		/// <param name="e">A ComponentEventArgs object containing the component that is being removed.</param>
		private void parent_ComponentRemoving(object sender, ComponentEventArgs e)
		{
			// If we hold an ActionList for this component, remove it from our table
			// to avoid keeping it from being cleaned up
			if (e.Component != null && _actionLists.ContainsKey(e.Component))
			{
				// Only the local table entry is dropped; the list stays registered with the action
				// service for the removed component.
				_actionLists.Remove(e.Component);
			}
		}
	}
}
