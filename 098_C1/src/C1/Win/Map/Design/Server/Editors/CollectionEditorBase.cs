/*
 * Base for the map's collection editors that flags the edited collection while its editor is open.
 * BeginEditValue sets OnEditing when the value implements IEditingNotify. EndEditValue clears the
 * flag, calls NotifyChanges on an INotify collection and drops the reference, whether or not the
 * edit was committed.
 */
using System;
using System.ComponentModel;
using Microsoft.DotNet.DesignTools.Editors;

namespace C1.Win.Map.Design.Server.Editors
{
    internal abstract class CollectionEditorBase : CollectionEditor
    {
        private IEditingNotify _editingNotify;

        protected CollectionEditorBase(IServiceProvider serviceProvider, Type collectionType) : base(serviceProvider, collectionType)
        {
        }

        protected override CollectionEditorViewModel BeginEditValue(ITypeDescriptorContext context, object value)
        {
            _editingNotify = value as IEditingNotify;
            if (_editingNotify != null)
            {
                _editingNotify.OnEditing = true;
            }
            return base.BeginEditValue(context, value);
        }

        protected override object EndEditValue(bool commitChange)
        {
            // The flag is cleared before NotifyChanges, so the change notice goes out after
            // editing has ended.
            if (_editingNotify != null)
            {
                _editingNotify.OnEditing = false;
            }
            (_editingNotify as FlexMap.INotify)?.NotifyChanges();
            _editingNotify = null;
            return base.EndEditValue(commitChange);
        }
    }
}
