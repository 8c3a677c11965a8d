/*
 * Supplies design-time behavior for a C1SplitterPanel hosted in a split container. Initialize
 * keeps a typed reference to the panel, and the nested action list uses it both as its component
 * and as the source of the values it shows. Smart-tag edits take a different route: each
 * action-list setter hands the new value, the property name and a description to the designer's
 * SetPropertyValue instead of writing to the panel. The panel shows no move or resize handles and
 * accepts only a C1SplitContainerDesigner as its parent.
 */
using System.Collections.Generic;
using System.Composition;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;
using C1.Win.SplitContainer;
using C1.Win.SplitContainer.Localization;
using Microsoft.DotNet.DesignTools.Client;
using Microsoft.DotNet.DesignTools.Designers;
using Microsoft.DotNet.DesignTools.Designers.Actions;
using C1.Win.Design.Server.Designers.Generic;
using C1.Win.Design.Server.Designers;

namespace C1.Win.SplitContainer.Design.Server.Designers
{
    internal class C1SplitterPanelDesigner : C1ScrollableControlDesigner
    {
        /// <summary>
        /// Keeps both the designer and the panel because reads and writes take different routes.
        /// </summary>
        internal class SplitterPanelActionList : DesignerActionList
        {
            private readonly C1SplitterPanelDesigner _designer;
            private readonly C1SplitterPanel _panel;
            /// <summary>
            /// Relies on Initialize having already run, since SplitterPanel is null until then and
            /// that null would become the list's component.
            /// </summary>
            internal SplitterPanelActionList(C1SplitterPanelDesigner designer) : base(designer.SplitterPanel)
            {
                _designer = designer;
                _panel = designer.SplitterPanel;
            }

            public override DesignerActionItemCollection GetSortedActionItems()
            {
                // Each item names a property of this list, and nameof keeps that name tied to the
                // matching property below; all items share the single "Panel" category and appear
                // in this order.
                var items = new DesignerActionItemCollection
                {
                    new DesignerActionPropertyItem(nameof(Text), DesignStrings.Actions.Text, "Panel"),
                    new DesignerActionPropertyItem(nameof(HeaderTextAlign), DesignStrings.Actions.TextAlign, "Panel"),
                    new DesignerActionPropertyItem(nameof(BorderWidth), DesignStrings.Actions.BorderWidth, "Panel"),
                    new DesignerActionPropertyItem(nameof(Dock), DesignStrings.Actions.Dock, "Panel"),
                    new DesignerActionPropertyItem(nameof(KeepRelativeSize), DesignStrings.Actions.KeepRelativeSize, "Panel"),
                    new DesignerActionPropertyItem(nameof(Resizable), DesignStrings.Actions.Resizable, "Panel"),
                    new DesignerActionPropertyItem(nameof(ResizeWhileDragging), DesignStrings.Actions.ResizeWhileDraggingSplitter, "Panel"),
                    new DesignerActionPropertyItem(nameof(Collapsible), DesignStrings.Actions.Collapsible, "Panel"),
                    new DesignerActionPropertyItem(nameof(ShowCloseButton), DesignStrings.Actions.ShowCloseButton, "Panel"),
                };
                return items;
            }

            /// <summary>
            /// Every property below follows one pattern: the getter reads the panel, and the setter
            /// passes the property name by nameof plus a description naming that property. Adding
            /// an entry means copying this pattern and adding an item to GetSortedActionItems.
            /// </summary>
            [Obfuscation(Exclude = true)]
            [SmartAssembly.Attributes.DoNotObfuscate]
            public string Text
            {
                get => _panel.Text;
                set => _designer.SetPropertyValue(value, nameof(Text), "Set Text");
            }

            [Obfuscation(Exclude = true)]
            [SmartAssembly.Attributes.DoNotObfuscate]
            public PanelTextAlign HeaderTextAlign
            {
                get => _panel.HeaderTextAlign;
                set => _designer.SetPropertyValue(value, nameof(HeaderTextAlign), "Set HeaderTextAlign");
            }

            [Obfuscation(Exclude = true)]
            [SmartAssembly.Attributes.DoNotObfuscate]
            public int BorderWidth
            {
                get => _panel.BorderWidth;
                set => _designer.SetPropertyValue(value, nameof(BorderWidth), "Set BorderWidth");
            }

            [Obfuscation(Exclude = true)]
            [SmartAssembly.Attributes.DoNotObfuscate]
            public PanelDockStyle Dock
            {
                get => _panel.Dock;
                set => _designer.SetPropertyValue(value, nameof(Dock), "Set Dock");
            }
            [Obfuscation(Exclude = true)]
            [SmartAssembly.Attributes.DoNotObfuscate]
            public bool KeepRelativeSize
            {
                get => _panel.KeepRelativeSize;
                set => _designer.SetPropertyValue(value, nameof(KeepRelativeSize), "Set KeepRelativeSize");
            }
            [Obfuscation(Exclude = true)]
            [SmartAssembly.Attributes.DoNotObfuscate]
            public bool Resizable
            {
                get => _panel.Resizable;
                set => _designer.SetPropertyValue(value, nameof(Resizable), "Set Resizable");
            }
            [Obfuscation(Exclude = true)]
            [SmartAssembly.Attributes.DoNotObfuscate]
            public bool ResizeWhileDragging
            {
                get => _panel.ResizeWhileDragging;
                set => _designer.SetPropertyValue(value, nameof(ResizeWhileDragging), "Set ResizeWhileDragging");
            }
            [Obfuscation(Exclude = true)]
            [SmartAssembly.Attributes.DoNotObfuscate]
            public bool Collapsible
            {
                get => _panel.Collapsible;
                set => _designer.SetPropertyValue(value, nameof(Collapsible), "Set Collapsible");
            }
            [Obfuscation(Exclude = true)]
            [SmartAssembly.Attributes.DoNotObfuscate]
            public bool ShowCloseButton
            {
                get => _panel.ShowCloseButton;
                set => _designer.SetPropertyValue(value, nameof(ShowCloseButton), "Set ShowCloseButton");
            }
        }


        public override void Initialize(IComponent component)
        {
            // The cast throws InvalidCastException for any other component; the reference is
            // assigned before base.Initialize runs.
            SplitterPanel = (C1SplitterPanel)component;
            base.Initialize(component);
        }
        /// <summary>
        /// No selection handles, so the panel cannot be dragged or resized directly on the design
        /// surface.
        /// </summary>
        public override SelectionRules SelectionRules => SelectionRules.None;

        public override bool CanBeParentedTo(IDesigner parentDesigner)
        {
            // Every other parent designer is rejected, so the panel can only be placed inside a
            // container handled by C1SplitContainerDesigner.
            return parentDesigner is C1SplitContainerDesigner;
        }

        public override DesignerActionListCollection ActionLists
        {
            get
            {
                // A new collection is built on each read; the panel's own list comes first, so its
                // items come before those inherited from the base designer.
                var al = new DesignerActionListCollection { new SplitterPanelActionList(this) };
                al.AddRange(base.ActionLists);
                return al;
            }
        }

        /// <summary>
        /// The private setter means it is assigned only in Initialize and stays null before that
        /// call.
        /// </summary>
        public C1SplitterPanel SplitterPanel { get; private set; }
    }
}
