/*
 * Provides the design-time designer for C1ExpressionEditor and adds a smart-tag panel to it.
 * Initialize stores the edited control, and ActionLists appends an ExpressionEditorActionList
 * after the base lists. That list exposes four proxy properties grouped under Data and Appearance
 * headers. Each proxy reads straight from the control but writes through the designer's
 * SetPropertyValue, passing the property name and a description text.
 */
using C1.Util.Licensing;
using C1.Win.Design.Server.Designers.Generic;
using Microsoft.WinForms.Utilities.Shared;
using Microsoft.DotNet.DesignTools.Designers.Actions;
using Microsoft.DotNet.DesignTools.Designers;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing.Design;
using C1.Win.ExpressionEditor.Localization;
using System.Windows.Forms.Design;
using SmartAssembly.Attributes;

namespace C1.Win.ExpressionEditor.Design.Server.Designers
{
    internal class C1ExpressionEditorDesigner : C1ControlDesigner
    {
        private C1ExpressionEditor _expressionEditor;

        public override void Initialize(IComponent component) {
            // The cast runs before the base call, so a component of any other type throws
            // InvalidCastException before base initialization starts.
            _expressionEditor = (C1ExpressionEditor)component;
            base.Initialize(component);
        }

        public C1ExpressionEditor ExpressionEditor {
            get { return _expressionEditor; }
        }

        public override DesignerActionListCollection ActionLists {
            get {
                // A new collection is built on every read, with the base lists first and then this
                // control's list, so its items follow the inherited ones.
                var list = new DesignerActionListCollection();
                list.AddRange(base.ActionLists);
                list.Add(new ExpressionEditorActionList(this));
                return list;
            }
        }

        /// <summary>
        /// Smart-tag items refer to their properties by name, so each item's member name must match
        /// a public property declared here; nameof keeps the two in step when a property is
        /// renamed.
        /// </summary>
        internal class ExpressionEditorActionList : DesignerActionList
        {
            private C1ExpressionEditorDesigner _designer;
            private DesignerActionItemCollection _actions;

            public ExpressionEditorActionList(C1ExpressionEditorDesigner designer)
                : base(designer.Component) {
                _designer = designer;
            }

            public override DesignerActionItemCollection GetSortedActionItems() {
                // Items are built once per list instance and the same collection is returned on
                // later calls.
                if (_actions == null) {
                    // The last argument of each header is the category string that property items
                    // name to group beneath it, so "Data" and "Appearance" must match exactly.
                    _actions = new DesignerActionItemCollection {
                        new DesignerActionHeaderItem(DesignStrings.Data, "Data"),
                        new DesignerActionHeaderItem(DesignStrings.Appearance, "Appearance"),

                        new DesignerActionPropertyItem(nameof(DataSource), DesignStrings.ChooseDataSource, "Data", DesignStrings.DataSource),
                        new DesignerActionPropertyItem(nameof(DataMember), DesignStrings.SetDataMember, "Data", DesignStrings.DataMember),

                        new DesignerActionPropertyItem(nameof(UnderlineErrors), DesignStrings.EnableUnderlineErrors, "Appearance", DesignStrings.UnderlineErrors),
                        new DesignerActionPropertyItem(nameof(SyntaxHighlighting), DesignStrings.EnableSyntaxHighlighting, "Appearance", DesignStrings.SyntaxHighlighting),
                    };
                }
                return _actions;
            }

            
            [Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design", typeof(UITypeEditor))]
            [Obfuscation(Exclude = true)]
            [DoNotObfuscate]
            public string DataMember
            {
                get { return _designer.ExpressionEditor.DataMember; }
                // Writes go through the designer by property name rather than being assigned to
                // the control directly.
                set { _designer.SetPropertyValue(value, nameof(DataMember), "Set DataMember"); }
            }

            [Obfuscation(Exclude = true)]
            [DoNotObfuscate]
            [AttributeProvider(typeof(IListSource))]
            public object DataSource
            {
                get { return _designer.ExpressionEditor.DataSource; }
                set { _designer.SetPropertyValue(value, nameof(DataSource), "Set DataSource"); }
            }

            [Obfuscation(Exclude = true)]
            [DoNotObfuscate]
            public bool UnderlineErrors
            {
                get { return _designer.ExpressionEditor.UnderlineErrors; }
                set { _designer.SetPropertyValue(value, nameof(UnderlineErrors), "Set UnderlineErrors"); }
            }

            [Obfuscation(Exclude = true)]
            [DoNotObfuscate]
            public bool SyntaxHighlighting
            {
                get { return _designer.ExpressionEditor.SyntaxHighlighting; }
                set { _designer.SetPropertyValue(value, nameof(SyntaxHighlighting), "Set SyntaxHighlighting"); }
            }
        }
    }
}
