/*
 * Builds nested nodes from a collection: each item is appended as a node to the given collection,
 * and the subclass's BindDataCollectionChilds then fills that node's children from the item.
 */
using System.Collections.Generic;
using System.Collections;

namespace C1.Win.TreeView
{
    abstract class BaseHierarchicalDataConnector : BaseDataConnector
    {
        #region [ Nassted Binding ]
        protected override void BindDataCollection(IEnumerable dataCollection, C1TreeNodeCollection nodes)
        {
            foreach (object item in dataCollection)
            {
                this.ChangeTreeLock = true;
                C1TreeNode node = nodes.Add(item);
                this.ChangeTreeLock = false;

                BindDataCollectionChilds(item, node);
            }
        }

        protected abstract void BindDataCollectionChilds(object item, C1TreeNode node);
        #endregion
    }
}
