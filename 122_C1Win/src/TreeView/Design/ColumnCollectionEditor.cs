/*
 * Collection editor for tree columns that only ever creates C1TreeColumn items. Columns created
 * while a C1TreeView is being edited receive the localized default name as both Name and
 * HeaderText. Columns created in any other context keep whatever the base editor gives them.
 */
using System;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Framework;
using C1.Win.TreeView;

namespace C1.Win.TreeView.Design
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class ColumnCollectionEditor : CollectionEditor
    {
        public ColumnCollectionEditor(Type type)
            : base(type)
        {
        }
        /// <summary>
        /// Both the item type and the list of creatable types are pinned to C1TreeColumn, so the
        /// "Add" button offers no other choices.
        /// </summary>
        protected override Type CreateCollectionItemType()
        {
            return typeof(C1TreeColumn);
        }

        protected override Type[] CreateNewItemTypes()
        {
            return new Type[] { typeof(C1TreeColumn) };
        }
        protected override object CreateInstance(Type itemType)
        {
            object o = base.CreateInstance(itemType);
            C1TreeColumn col = o as C1TreeColumn;
            if (col != null)
            {
                // Default naming applies only when the collection belongs to a C1TreeView; in any
                // other context the new column is returned exactly as the base created it.
                if (this.Context != null && this.Context.Instance is C1.Win.TreeView.C1TreeView)
                {
                    col.Name = C1.Win.TreeView.Localization.DesignStrings.NewColName;
                    col.HeaderText = C1.Win.TreeView.Localization.DesignStrings.NewColName;
                }
            }
            return o;
        }
    }
}
