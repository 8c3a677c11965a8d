/*
 * Supplies the design-time designer for the ExpressionEditorCollection component and gives it a
 * smart tag with DataSource and DataMember. Reads come from the collection kept by Initialize, and
 * writes go through the designer's SetPropertyValue by property name. Unlike the two control
 * designers, it derives from C1ComponentDesigner and stores the component only after base
 * initialization.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using C1.Win.Design.Server.Designers.Generic;
using Microsoft.DotNet.DesignTools.Designers;
using Microsoft.WinForms.Utilities.Shared;
using Microsoft.DotNet.DesignTools.Designers.Actions;
using C1.Win.ExpressionEditor.Localization;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using SmartAssembly.Attributes;

namespace C1.Win.ExpressionEditor.Design.Server.Designers
{
    internal class ExpressionEditorCollectionDesigner : C1ComponentDesigner
    {
        private ExpressionEditorCollection _expressionEditorCollection;

        public override void Initialize(IComponent component) {
            base.Initialize(component);
            // The base call comes first here, so Collection is still null while base
            // initialization runs; a component of another type throws InvalidCastException
            // afterwards.
            _expressionEditorCollection = (ExpressionEditorCollection)component;
        }

        public ExpressionEditorCollection Collection {
            get {
                return _expressionEditorCollection;
            }
        }


        public override DesignerActionListCollection ActionLists {
            get {
                var list = new DesignerActionListCollection();
                list.AddRange(base.ActionLists);
                list.Add(new ExpressionEditorCollectionActionList(this));
                return list;
            }
        }

        internal class ExpressionEditorCollectionActionList : DesignerActionList
        {
            private ExpressionEditorCollectionDesigner _designer;
            private DesignerActionItemCollection _actions;

            public ExpressionEditorCollectionActionList(ExpressionEditorCollectionDesigner designer)
                : base(designer.Component) {
                _designer = designer;
            }

            public override DesignerActionItemCollection GetSortedActionItems() {
                if (_actions == null) {
                    _actions = new DesignerActionItemCollection();
                    // Both items use an empty category, so no header groups them, and their
                    // display names are the raw property names rather than localized text.
                    _actions.Add(new DesignerActionPropertyItem(nameof(DataSource), nameof(DataSource), string.Empty, DesignStrings.DataSource));
                    _actions.Add(new DesignerActionPropertyItem(nameof(DataMember), nameof(DataMember), string.Empty, DesignStrings.DataMember));
                }
                return _actions;
            }

            /// <summary>
            /// Picks the data-member editor by a type name string that is resolved at design time.
            /// </summary>
            [Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design", typeof(UITypeEditor))]
            [Obfuscation(Exclude = true)]
            [DoNotObfuscate]
            public string DataMember
            {
                get { return _designer.Collection.DataMember; }
                set { _designer.SetPropertyValue(value, nameof(DataMember), "Set DataMember"); }
            }

            [Obfuscation(Exclude = true)]
            [DoNotObfuscate]
            [AttributeProvider(typeof(IListSource))]
            public object DataSource
            {
                get { return _designer.Collection.DataSource; }
                set { _designer.SetPropertyValue(value, nameof(DataSource), "Set DataSource"); }
            }
        }
    }
}
