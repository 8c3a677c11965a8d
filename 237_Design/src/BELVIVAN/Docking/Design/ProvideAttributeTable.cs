/*
 * Registers design-time metadata for the docking controls through the AttributeTableHook override
 * of ProvideAttributeTableBase. The hook hides helper classes, marks the main controls and limits
 * which item types can be added to each Items collection. Only when the host is Visual Studio does
 * it attach the two nested classes as features. DockParentAdapter decides whether a child may be
 * reparented and moves it in and out of the parent's content collection. ItemsControlInitializer
 * gives a newly created control a fixed default size.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.VisualStudio.DesignTools.Extensibility;
using System.ComponentModel;
using Microsoft.VisualStudio.DesignTools.Extensibility.Interaction;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using Microsoft.VisualStudio.DesignTools.Extensibility.Features;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using System.Xml.Serialization;
using BELVIVAN.Docking;
using System.Windows.Markup;

namespace BELVIVAN.Docking.Design
{
    /// <summary>
    /// ProvideAttributeTable provide attribute metadata for C1Docking to support design-time experience.
    /// </summary>
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        #region ** methods

        protected override void AttributeTableHook()
        {
            //Hide the Designtime JIT classes.
            this.NoBrowsable("C1DockPicker");
            this.NoBrowsable("C1DockPickerPart");
            this.NoBrowsable("C1DockPreview");
            this.NoBrowsable("C1DockSplitter");
            this.NoBrowsable("C1DockWindow");
            this.NoBrowsable("C1DockSlidingPanel");
            this.NoBrowsable("C1DockControlPanel");
            this.NoBrowsable("WPFWindow");

            this.Main("C1DockControl");
            // C1DockControl and C1DockGroup both accept tab controls and groups as new items,
            // named by namespace-qualified strings that must match the real type names.
            this.AddCustomAttributes("C1DockControl", "Items", BrowsableAttribute.Yes,
                        new NewItemTypesAttribute("BELVIVAN.Docking.C1DockTabControl", "BELVIVAN.Docking.C1DockGroup"));
            this.AddCustomAttributes("C1DockGroup", "Items", BrowsableAttribute.Yes,
                        new NewItemTypesAttribute("BELVIVAN.Docking.C1DockTabControl", "BELVIVAN.Docking.C1DockGroup"));

            this.Main("C1DockTabControl");
            // Tab controls are limited to C1DockTabItem children, and their Items property is
            // placed in the Data category.
            this.AddCustomAttributes("C1DockTabControl", "Items", BrowsableAttribute.Yes, new CategoryAttribute("Data"),
                                                                                            new NewItemTypesAttribute("BELVIVAN.Docking.C1DockTabItem"));
            // SelectedContent is kept out of property browsing for tab controls.
            this.AddCustomAttributes("C1DockTabControl", "SelectedContent", BrowsableAttribute.No);

            ////Do the Visual Studio spicific things.
            if (HostType == HostType.VisualStudio)
            {
                // Under Visual Studio, tab items and groups are hidden as well, on top of the
                // helper classes hidden above.
                this.NoBrowsable("C1DockTabItem");
                this.NoBrowsable("C1DockGroup");

                // These features are attached only in the Visual Studio host, so an Expression
                // host gets neither the adapter nor the default size.
                this.AddCustomAttributes("C1DockControl", new FeatureAttribute(typeof(DockParentAdapter)));
                this.AddCustomAttributes("C1DockControl", new FeatureAttribute(typeof(ItemsControlInitializer)));
                this.AddCustomAttributes("C1DockGroup", new FeatureAttribute(typeof(DockParentAdapter)));
            }

        }
        #endregion

        #region ** classes
        /// <summary>
        /// 关于C1DockGroup 与C1DockTabControl 列表嵌套的一些约束
        /// 
        /// (1)C1DockTabControl中只能放C1DockTabItem
        /// (2)C1DockGroup中既可以放C1DockGroup 也可以放C1DockTabControl
        /// 
        /// </summary>
        public class DockParentAdapter : ParentAdapter
        {
            public override bool CanParent(ModelItem parent, TypeIdentifier childTypeId)
            {
                if (parent == null)
                {
                    throw new ArgumentNullException("parent");
                }
                if (childTypeId == null)
                {
                    throw new ArgumentNullException("childTypeId");
                }

                // Types are found by simple name as the first match in the control assembly, so
                // the namespace of childTypeId plays no part in the lookup.
                Assembly asm = GetC1ControlAssembly(GetType().Assembly);
                Type childType = asm.DefinedTypes.FirstOrDefault(t => t.Name == childTypeId.Name);
                Type tabCtrlType = asm.DefinedTypes.FirstOrDefault(t => t.Name == "C1DockTabControl");
                Type groupType = asm.DefinedTypes.FirstOrDefault(t => t.Name == "C1DockGroup");

                // The result is true only when the child type is assignable to both the tab
                // control type and the group type; any other child gets the base ParentAdapter
                // decision.
                if (tabCtrlType.IsAssignableFrom(childType) && groupType.IsAssignableFrom(childType))
                {
                    return true;
                }
                else
                {
                    return base.CanParent(parent, childTypeId);
                }
            }

            /// <summary>
            /// Appends the child to the end of the new parent's content collection, and does
            /// nothing if either argument is null.
            /// </summary>
            public override void Parent(ModelItem newParent, ModelItem child)
            {
                if ((newParent != null) && (child != null))
                {
                    //and add the new child
                    newParent.Content.Collection.Add(child);
                }
            }

            /// <summary>
            /// Only removes the child from its current parent's collection; newParent is not used
            /// here.
            /// </summary>
            public override void RemoveParent(ModelItem currentParent, ModelItem newParent, ModelItem child)
            {
                if ((currentParent != null) && (child != null))
                {
                    //remove the child from its collection
                    currentParent.Content.Collection.Remove(child);
                }
            }
        }


        public class ItemsControlInitializer : DefaultInitializer
        {
            public override void InitializeDefaults(ModelItem item)
            {
                base.InitializeDefaults(item);
                // The size is set after the base defaults, so a new control starts at 200 by 100
                // even if the base assigned a size.
                item.Properties["Height"].SetValue(100d);
                item.Properties["Width"].SetValue(200d);
            }
        }

        #endregion
    }
}
