/*
 * Walks the records of a tree of groups in order and keeps a base data handler set to the current
 * record. Slots 0 to _levelCount-1 of _indices and _lists hold the group node list at each depth
 * and the chosen node in it. The extra last slot holds the BookmarkList of the innermost node and
 * the current entry in it. Moving works like an odometer: the last slot changes first, and when it
 * runs out the nearest level with another node advances while every deeper level resets to its
 * first or last node. After each successful move, the base handler is set to the bookmark in the
 * last slot.
 */
using System;
using System.Collections.Generic;
using C1.Win.FlexReport;

namespace C1.Win.FlexReport
{
    // group node list data handler is used for the group sections. Uses a similar
    // algorithm as the bookmark list to find a record position of parentDataHandler
    class GroupNodeListDataHandler : DataHandler
    {
        GroupNodeList _groupNodes;
        DataHandler _baseDataHandler;

        // calculated values
        int _recordCount;
        /// <summary>
        /// Depth of group nesting; the arrays have one extra slot for the record level.
        /// </summary>
        int _levelCount;
        
        /// <summary>
        /// Current index per level; the last slot is the record index within the innermost bookmark
        /// list.
        /// </summary>
        int[] _indices;
        /// <summary>
        /// List being walked at each level. Entries below _levelCount are group node lists, and the
        /// last entry is a BookmarkList.
        /// </summary>
        IGroupNodeList[] _lists;

        public GroupNodeListDataHandler(GroupNodeList groupNodes, DataHandler baseDataHandler)
        {
            _groupNodes = groupNodes;
            _baseDataHandler = baseDataHandler;

            _recordCount = _groupNodes.GetRecordCount();
            _levelCount = _groupNodes.GetLevelCount();

            _indices = new int[_levelCount + 1];
            _lists = new IGroupNodeList[_levelCount + 1];

            // Fields are the base handler's, so values follow the record it is set to.
            m_Fields = baseDataHandler.Fields;
        }

        #region Private functions
        private void BaseDataHandlerSetBookmark()
        {
            // Reads the bookmark in the record slot and sets the base handler to it.
            _baseDataHandler.SetBookmark((_lists[_levelCount] as BookmarkList)[_indices[_levelCount]]);
        }

        private void InternalMoveFirst()
        {
            IGroupNodeList list = (IGroupNodeList)_groupNodes;
            for (int i = 0; i < _levelCount; i++)
            {
                _indices[i] = 0;
                _lists[i] = list;
                // Descends through the first node at every level, so each level is expected to
                // have at least one node.
                list = list.GetNode(0).List;
            }
            _indices[_levelCount] = 0;
            _lists[_levelCount] = list;
        }

        private bool InternalMoveNext()
        {
            if (EOF())
                return false;

            // Stays in the same innermost group while it still has records.
            if (_indices[_levelCount] < (_lists[_levelCount].Count - 1))
            {
                _indices[_levelCount]++;
                return true;
            }

            int i;
            // Carries upward: each level's index is increased until one still has a node left.
            // Example with one level and groups whose bookmarks are [4, 7] and [2]: from indices
            // [0, 1] the record slot is used up, so level 0 moves to 1 and the record slot resets
            // to 0 in the second group, giving bookmark 2.
            for (i = _levelCount - 1; i >= 0; i--)
            {
                _indices[i]++;
                if (_indices[i] < _lists[i].Count)
                    break;
            }
            if (i >= 0) // there are more rows on the current level
            {
                GroupNode node = (_lists[i] as GroupNodeList)[_indices[i]];
                i++;
                for (; i < _levelCount; i++)
                {
                    _indices[i] = 0;
                    _lists[i] = node.List;
                    node = (node.List as GroupNodeList)[0];
                }
                _indices[_levelCount] = 0;
                _lists[_levelCount] = node.List;
                return true;
            }

            // No level has a node left. Level 0's index now equals the group count, so EOF is
            // true, and the base handler is moved past its last record.
            _baseDataHandler.MoveLast();
            _baseDataHandler.MoveNext();
            return false;
        }
        #endregion

        #region DataHandler implementation
        public override bool BOF()
        {
            // BOF only when every level, including the record slot, is at index 0.
            for (int i = 0; i <= _levelCount; i++)
            {
                if (_indices[i] > 0) return false;
            }
            return true;
        }
        public override bool EOF()
        {
            // EOF once the top-level index has run past the top-level node list.
            return _indices[0] >= _groupNodes.Count;
        }

        public override void MoveFirst()
        {
            InternalMoveFirst();
            BaseDataHandlerSetBookmark();
        }
        public override void MoveLast()
        {
            IGroupNodeList list = (IGroupNodeList)_groupNodes;
            for (int i = 0; i < _levelCount; i++)
            {
                _indices[i] = list.Count - 1;
                _lists[i] = list;
                // Mirror of InternalMoveFirst, descending through the last node at each level.
                list = list.GetNode(list.Count - 1).List;
            }
            _indices[_levelCount] = list.Count - 1;
            _lists[_levelCount] = list;

            BaseDataHandlerSetBookmark();
        }
        public override void MoveNext()
        {
            if (InternalMoveNext())
                BaseDataHandlerSetBookmark();
        }
        public override void MovePrevious()
        {
            if (BOF())
                return;

            // Within the same innermost group, step back one record.
            if (_indices[_levelCount] > 0)
            {
                _indices[_levelCount]--;
                _baseDataHandler.SetBookmark((_lists[_levelCount] as BookmarkList)[_indices[_levelCount]]);
                return;
            }

            int i;
            // Borrows upward the same way MoveNext carries, but decrementing. Deeper levels are
            // then reset to their last node and last record.
            for (i = _levelCount - 1; i >= 0; i--)
            {
                _indices[i]--;
                if (_indices[i] >= 0)
                    break;
            }
            if (i >= 0) // there are more rows on the current level
            {
                GroupNode node = (_lists[i] as GroupNodeList)[_indices[i]];
                i++;
                for (; i < _levelCount; i++)
                {
                    _indices[i] = node.List.Count - 1;
                    _lists[i] = node.List;
                    node = (node.List as GroupNodeList)[node.List.Count - 1];
                }
                _indices[_levelCount] = node.List.Count - 1;
                _lists[_levelCount] = node.List;
                BaseDataHandlerSetBookmark();
            }
            else
            {
                // With no earlier record, the base handler is put past its end.
                _baseDataHandler.MoveLast();
                _baseDataHandler.MoveNext();
            }
        }

        public override int GetBookmark()
        {
            // count the bookmarks above
            int bookmark = 0;
            // Adds GetLastRecord of every earlier node at each level, then adds the record index,
            // turning the path into a single number.
            for (int i = 0; i < _levelCount; i++)
            {
                GroupNodeList groupNodes = (GroupNodeList)_lists[i];
                int index = _indices[i];
                for (int j = 0; j < index; j++)
                {
                    bookmark += groupNodes[j].List.GetLastRecord();
                }
            }

            return bookmark + _indices[_levelCount];
        }
        public override void SetBookmark(int bookmark)
        {
            InternalMoveFirst();
            // Walks from the first record and recomputes GetBookmark after each step, so the cost
            // grows with the bookmark's distance from the start. If the end is reached first, the
            // method returns with the base handler past its end.
            while (GetBookmark() != bookmark)
            {
                if (!InternalMoveNext())
                    return;
                if (EOF())
                    return;
            }
            
            BaseDataHandlerSetBookmark();
        }

        public override int Count
        {
            // Record count taken once from the group nodes at construction.
            get { return _recordCount; }
        }
        #endregion

        #region Public interface
        public GroupNodeList GroupNodes
        {
            get
            {
                return _groupNodes;
            }
        }
        public DataHandler BaseDataHandler
        {
            get
            {
                return _baseDataHandler;
            }
        }
        #endregion
    }
}
