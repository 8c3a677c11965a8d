/*
 * Supplies the design-time designer for C1ExpressionEditorPanel. It has one smart-tag item that
 * binds the panel to an expression editor, plus a ResetCategories entry point that the reset
 * request handler calls. The designer keeps the panel passed to Initialize, and both features read
 * through that field, so they only work after initialization.
 */
using System.Reflection;
using C1.Win.Design.Server.Designers.Generic;
using Microsoft.WinForms.Utilities.Shared;
using Microsoft.DotNet.DesignTools.Designers.Actions;
using Microsoft.DotNet.DesignTools.Designers;
using System.ComponentModel;
using C1.Win.ExpressionEditor.Localization;
using System.Collections.Generic;
using SmartAssembly.Attributes;
using System.Drawing.Design;

namespace C1.Win.ExpressionEditor.Design.Server.Designers
{
    internal class C1ExpressionEditorPanelDesigner : C1ControlDesigner
    {
        private C1ExpressionEditorPanel _panel;

        public override void Initialize(IComponent component) {
            _panel = (C1ExpressionEditorPanel)component;
            base.Initialize(component);
        }

        public C1ExpressionEditorPanel Panel {
            get { return _panel; }
        }

        public void ResetCategories()
        {
            // Looks the method up by name on the runtime type, public or not. If none exists the
            // call does nothing, and because it is invoked with no arguments it must take no
            // parameters. More than one overload with that name makes GetMethod throw
            // AmbiguousMatchException.
            var method = _panel.GetType().GetMethod("ResetCategories", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            if (method != null) method.Invoke(_panel, null);
        }

        public override DesignerActionListCollection ActionLists {
            get {
                // Base lists come first, then this panel's list, and the collection is rebuilt on
                // each read.
                var list = new DesignerActionListCollection();
                list.AddRange(base.ActionLists);
                list.Add(new ExpressionEditorPanelActionList(this));
                return list;
            }
        }

        internal class ExpressionEditorPanelActionList : DesignerActionList
        {
            private C1ExpressionEditorPanelDesigner _designer;
            private DesignerActionItemCollection _actions;

            public ExpressionEditorPanelActionList(C1ExpressionEditorPanelDesigner designer)
                : base(designer.Component) {
                _designer = designer;
            }

            public override DesignerActionItemCollection GetSortedActionItems() {
                if (_actions == null) {
                    _actions = new DesignerActionItemCollection {
                        new DesignerActionHeaderItem(DesignStrings.Data, "Data"),
                        new DesignerActionPropertyItem(nameof(ExpressionEditor), DesignStrings.ChooseExpressionEditor, "Data", DesignStrings.ExpressionEditor)
                    };
                }
                return _actions;
            }

            [Obfuscation(Exclude = true)]
            [DoNotObfuscate]
            public C1ExpressionEditor ExpressionEditor {
                get { return _designer.Panel.ExpressionEditor; }
                set {
                    // Comparing first means that assigning the editor already set issues no
                    // designer change.
                    if (_designer.Panel.ExpressionEditor != value) _designer.SetPropertyValue(value, nameof(ExpressionEditor), "Set ExpressionEditor");
                }
            }
        }
    }
}
