/*
 * Holds the data source and tree model a connector works on, and declares the node operations and
 * binding steps that subclasses supply. The public BindDataSource stores both references first and
 * then calls the parameterless abstract BindDataSource, which reads them back through the
 * DataSource and TreeModel properties. UnbindDataSource clears the tree's top-level nodes while
 * ChangeTreeLock is raised, then drops both references. GetProperty lets subclasses look up a
 * named property on an item's runtime type.
 */
using System.Collections.Generic;
using System.Collections;
using System.Reflection;

namespace C1.Win.TreeView
{
    abstract class BaseDataConnector : IDataConnector
    {
        #region [ Private Variables ]
        private object _dataSource;
        private TreeModel _treeModel;
        #endregion

        #region [ Protected Variables ]
        /// <summary>
        /// Raised to true only around tree edits the connector makes itself, and lowered right
        /// after each one, as in UnbindDataSource and the hierarchical binding.
        /// </summary>
        protected bool ChangeTreeLock { get; set; }
        #endregion

        #region [ Protected Properties ]
        protected object DataSource
        {
            get { return _dataSource; }
        }

        protected TreeModel TreeModel
        {
            get { return _treeModel; }
        }
        #endregion

        #region [ Public Variables ]
        /// <summary>
        /// While true, the events connector's DataSource_ListChanged returns at once and ignores
        /// every list change.
        /// </summary>
        public bool EventsLook { get; set; }
        #endregion

        #region [ Abstract Methods ]
        public abstract void AddNode(C1TreeNode node);
        public abstract void InsertNode(C1TreeNode node, int newIndex);
        public abstract void RemoveNode(C1TreeNode node, C1TreeNode parent);
        public abstract void ClearNodes(C1TreeNode parent, C1TreeNode[] nodeChilds);
        public abstract void MoveNode(C1TreeNode node, int oldIndex, int newIndex);

        protected abstract void BindDataSource();
        protected abstract void BindDataCollection(IEnumerable dataCollection, C1TreeNodeCollection nodes);

        protected abstract object GetKeyValue(object item, string parentKeyField);
        #endregion

        #region [ Public Methods ]
        /// <summary>
        /// Both fields must be assigned before the abstract BindDataSource runs, because subclasses
        /// reach them only through the DataSource and TreeModel properties.
        /// </summary>
        public virtual void BindDataSource(object dataSource, TreeModel treeModel)
        {
            _dataSource = dataSource;
            _treeModel = treeModel;

            BindDataSource();
        }

        public virtual void UnbindDataSource()
        {
            // With no tree model there are no nodes to clear, but both references are still
            // nulled, so a repeated call leaves the same state.
            if (_treeModel != null)
            {
                this.ChangeTreeLock = true;
                _treeModel.Nodes.Clear();
                this.ChangeTreeLock = false;
            }
            _treeModel = null;
            _dataSource = null;
        }
        #endregion

        #region [ Protected Methods ]
        /// <summary>
        /// Returns null for a null object; otherwise Type.GetProperty returns null when the runtime
        /// type has no public property of that name.
        /// </summary>
        protected PropertyInfo GetProperty(object obj, string propertyName)
        {
            if (obj == null)
            {
                return null;
            }
            return obj.GetType().GetProperty(propertyName);
        }
        #endregion
    }
}
