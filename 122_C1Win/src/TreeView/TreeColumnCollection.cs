/*
 * A typed column list owned by a TreePanel that stores GridColumn elements on top of the generic
 * ElementList. The indexer casts the stored elements back to GridColumn. The parameterless Add
 * appends a new default column and returns its index.
 */
using C1.Framework;
using System.Windows.Forms;

namespace C1.Win.TreeView
{
    class TreeColumnCollection : ElementList
    {
        public TreeColumnCollection(TreePanel tree)
            :base(tree)
        {
        }
        public TreePanel Tree
        {
            get
            {
                return (TreePanel)this.Owner;
            }
        }

        public GridColumn this[int index]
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
            return base.Add((Element)value);
        }
        public int Add()
        {
            return this.Add(new GridColumn());
        }
    }
}
