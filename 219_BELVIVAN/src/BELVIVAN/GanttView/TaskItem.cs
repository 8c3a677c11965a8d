/*
 * Holds a per-task working copy: a fixed ID and caption, a settable bar type, a Dirty flag and its
 * own collection of cloned bar styles.
 */
using System;

namespace BELVIVAN.GanttView
{
    internal class TaskItem
    {
        private int _id;

        private string _caption;

        private BarStyleCollection _styles;

        private BarType _type;

        public bool Dirty { get; set; }

        public int ID
        {
            get { return _id; }
        }

        public string Caption
        {
            get { return _caption; }
        }

        public BarStyleCollection Styles
        {
            get { return _styles; }
        }

        public BarType Type
        {
            get { return _type; }
            set
            {
                _type = value;
            }
        }

        public TaskItem(int id, string caption, BarType type, BarStyleCollection styles)
        {
            _id = id;
            _caption = caption;
            // A SummaryBar is stored as MoveableBar, so Type never starts as SummaryBar, although
            // the setter can still assign it later.
            _type = type == BarType.SummaryBar ? BarType.MoveableBar : type;
            // A new collection is built that takes the source's View and a Clone of each style. A
            // null styles argument throws NullReferenceException at styles.View.
            _styles = new BarStyleCollection();
            _styles.View = styles.View;
            foreach (var item in styles)
            {
                _styles.Add(item.Clone() as BarStyle);
            }
        }
    }
}
