/*
 * An IEditableCollectionView that refuses every edit. Its capability flags are false, its current
 * add and edit items are null, and its placeholder position stays None. Every operation throws
 * NotSupportedException. CollectionViewProxy uses it when the wrapped view is not editable, so
 * callers that check CanAddNew, CanRemove or CanCancelEdit before acting never reach the throwing
 * methods.
 */
using System;
using System.ComponentModel;
using SmartAssembly.Attributes;

namespace C1.LiveLinq.Utils.DataBinding
{
    [DoNotObfuscate, DoNotPrune]
    internal class StubEditableCollectionView : IEditableCollectionView
    {
        /// <summary>
        /// The stub has no state, so one shared instance serves every proxy.
        /// </summary>
        [DoNotObfuscate, DoNotPrune]
        public static readonly StubEditableCollectionView Instance = new StubEditableCollectionView();
        public object AddNew()
        {
            throw new NotSupportedException();
        }

        public bool CanAddNew
        {
            get { return false; }
        }

        public bool CanCancelEdit
        {
            get { return false; }
        }

        public bool CanRemove
        {
            get { return false; }
        }

        public void CancelEdit()
        {
            throw new NotSupportedException();
        }

        public void CancelNew()
        {
            throw new NotSupportedException();
        }

        public void CommitEdit()
        {
            throw new NotSupportedException();
        }

        public void CommitNew()
        {
            throw new NotSupportedException();
        }

        public object CurrentAddItem
        {
            get { return null; }
        }

        public object CurrentEditItem
        {
            get { return null; }
        }

        public void EditItem(object item)
        {
            throw new NotSupportedException();
        }

        public bool IsAddingNew
        {
            get { return false; }
        }

        public bool IsEditingItem
        {
            get { return false; }
        }

        public NewItemPlaceholderPosition NewItemPlaceholderPosition
        {
            get { return NewItemPlaceholderPosition.None; }
            // The assigned value is discarded, so the getter keeps returning None.
            set { }
        }

        public void Remove(object item)
        {
            throw new NotSupportedException();
        }

        public void RemoveAt(int index)
        {
            throw new NotSupportedException();
        }
    }
}
