/*
 * Records two snapshots of the column list and each column's Visible flag, one before and one
 * after a change, and switches the view between them. SavePreviousState and SaveNextState must
 * both run before Do or Undo, because those methods index the saved lists.
 */
using BELVIVAN.GanttView;
using System.Collections.Generic;

#nullable disable

namespace C1.GanttView
{
    internal class ChangeColumnsCommand : BaseCommand
    {
        List<BaseColumn> _prevColumns;
        List<BaseColumn> _nextColumns;

        /// <summary>
        /// Visible flags are stored apart from the columns because the same column objects can
        /// appear in both snapshots, and Visible is changed on them in place.
        /// </summary>
        bool[] _prevVisibleStates;
        bool[] _nextVisibleStates;

        public ChangeColumnsCommand(RenvaLin view)
            : base(view)
        {
        }

        #region ** BaseCommand implementation

        protected override void Do()
        {
            // restore next state
            for (int i = 0; i < _nextColumns.Count; i++)
            {
                // Flags are written back before the view gets the list, so columns shared with the
                // other snapshot show the state for this side.
                _nextColumns[i].Visible = _nextVisibleStates[i];
            }
            View.ChangeColumnsAction(_nextColumns);
        }

        protected override void Undo()
        {
            // recover previous state
            for (int i = 0; i < _prevColumns.Count; i++)
            {
                _prevColumns[i].Visible = _prevVisibleStates[i];
            }
            View.ChangeColumnsAction(_prevColumns);
        }

        #endregion

        /// <summary>
        /// Save previous state.
        /// </summary>
        /// <param name="columns"> to change</param>
        public void SavePreviousState(IList<BaseColumn> columns)
        {
            _prevColumns = new List<BaseColumn>();
            // The references go into a new list, so later edits to the caller's collection do not
            // change the snapshot; the column objects themselves are shared.
            _prevColumns.AddRange(columns);
            _prevVisibleStates = new bool[columns.Count];
            for (int i = 0; i < columns.Count; i++)
            {
                _prevVisibleStates[i] = columns[i].Visible;
            }
        }

        /// <summary>
        /// Save next state.
        /// </summary>
        /// <param name="columns">changed</param>
        public void SaveNextState(IList<BaseColumn> columns)
        {
            _nextColumns = new List<BaseColumn>();
            _nextColumns.AddRange(columns);
            _nextVisibleStates = new bool[columns.Count];
            for (int i = 0; i < columns.Count; i++)
            {
                _nextVisibleStates[i] = columns[i].Visible;
            }
        }
    }
}
