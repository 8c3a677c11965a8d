/*
 * Adds a design-time designer for C1CheckList that keeps the base designer's smart-tag actions and
 * appends one more list with a single command for editing the Items collection. Initialize stores
 * the component as a typed CheckList before running the base setup. The ActionLists getter builds
 * a fresh collection on each call. The nested action list holds its owning designer, and its
 * EditItems command sends the request back through the designer to open the property editor for
 * Items.
 */
using C1.Win.Design.Server.Designers.Generic;
using C1.Win.TreeView.Localization;
using Microsoft.DotNet.DesignTools.Designers;
using Microsoft.DotNet.DesignTools.Designers.Actions;
using SmartAssembly.Attributes;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;

namespace C1.Win.TreeView.Design.Server.Designers;

internal class C1CheckListDesigner : C1ControlDesigner
{
    public override void Initialize(IComponent component)
    {
        // The cast throws if the component is not a C1CheckList, so this designer only works when
        // attached to that type.
        CheckList = (C1CheckList)component;
        base.Initialize(component);
    }

    public override DesignerActionListCollection ActionLists
    {
        get
        {
            DesignerActionListCollection actionLists = new DesignerActionListCollection();
            // The base lists are added first, so the inherited actions appear ahead of the
            // check-list command in the smart-tag panel.
            actionLists.AddRange(base.ActionLists);
            actionLists.Add(new CheckListActionList(this));
            return actionLists;
        }
    }

    public C1CheckList CheckList { get; private set; } = null!;

    internal class CheckListActionList : DesignerActionList
    {
        private readonly C1CheckListDesigner _designer;
        private DesignerActionItemCollection? _actions;

        public CheckListActionList(C1CheckListDesigner owner) : base(owner.Control)
        {
            _designer = owner;
        }

        public override DesignerActionItemCollection GetSortedActionItems()
        {
            // The item collection is built on the first request and cached in _actions, so later
            // calls return the same instance.
            return _actions ??= new DesignerActionItemCollection
            {
                new DesignerActionMethodItem(this, "EditItems", DesignStrings.EditItems, "Design", true),
            };
        }

        /// <summary>
        /// The action item above refers to this method by the string name EditItems, so the
        /// method's name must match that string.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        public void EditItems()
        {
            _designer.InvokePropertyEditor(nameof(C1CheckList.Items));
        }
    }
}
