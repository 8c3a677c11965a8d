using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Security.Permissions;
using C1.Framework;

namespace C1.Win.TreeView
{
	/// <summary>
	/// Column list owned by a TreePanel; Owner is assumed to be a TreePanel.
	/// </summary>
	internal class TreeColumnCollection : ElementList
	{
		public TreeColumnCollection(TreePanel tree)
			: base(tree)
		{
		}

		public TreePanel Tree
		{
			get { return (TreePanel)Owner; }
		}

        /// <summary>
        /// Gets or sets the GridColumn object specified by index.
        /// </summary>
        public new GridColumn this[int index]
        {
            get
            {
                return (GridColumn)base[index];
            }
            set
            {
                base[index] = value;
            }
        }

        public int Add(GridColumn value)
        {
            // The cast to object routes the call to the base Add, avoiding recursion into this
            // overload.
            return Add((object)value);
        }

        /// <summary>
        /// Adds a new GridColumn to the current collection.
        /// </summary>
        public int Add()
        {
            return Add(new GridColumn());
        }
    }
}
