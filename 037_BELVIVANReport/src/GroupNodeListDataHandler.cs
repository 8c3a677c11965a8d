/*
 * Presents the leaves of a group tree as one flat, navigable record stream and makes a base data
 * handler follow it. _lists and _indices hold the current path. Entries 0 to _levelCount-1 are
 * group lists with the chosen node's index, and the last entry is the bookmark list with the
 * current leaf position. Every successful move first updates this path and then passes the leaf
 * bookmark to the base handler, whose Fields this handler shares. Running past the last leaf sends
 * the base handler past its own last record.
 */
using System;
using System.Collections.Generic;
using BELVIVAN.Document;

namespace BELVIVAN.Report
{
    internal class GroupNodeListDataHandler : DataHandler
    {
        private GroupNodeList _groupNodes;
        private DataHandler _baseDataHandler;
        /// <summary>
        /// _recordCount is taken once from the group tree; _levelCount is the number of group
        /// levels above the leaf bookmark lists.
        /// </summary>
        private int _recordCount, _levelCount;
        private int[] _indices;
        private IGroupNodeList[] _lists;

        public GroupNodeListDataHandler(GroupNodeList groupNodes, DataHandler baseDataHandler) :
            base()
        {
            _groupNodes = groupNodes;
            _baseDataHandler = baseDataHandler;

            _recordCount = _groupNodes.GetRecordCount();
            _levelCount = _groupNodes.GetLevelCount();

            // One slot more than the group levels, because the last slot holds the leaf bookmark
            // list and its index.
            _indices = new int[_levelCount + 1];
            _lists = new IGroupNodeList[_levelCount + 1];

            // Shares the base handler's fields, so field values are read from whichever record the
            // base handler is positioned on.
            m_Fields = baseDataHandler.Fields;
        }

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

        /// <summary>
        /// The tree's record count, not the number of groups.
        /// </summary>
        public override int Count
        {
            get
            {
                return _recordCount;
            }
        }

        private void BaseDataHandlerSetBookmark()
        {
            // The leaf list is cast to BookmarkList, and the bookmark at the current leaf index
            // positions the base handler.
            _baseDataHandler.SetBookmark(((BookmarkList)_lists[_levelCount])[_indices[_levelCount]]);
        }

        private void InternalMoveFirst()
        {
            // Descends through child 0 at every level; the base handler is not moved here.
            IGroupNodeList list = _groupNodes;
            for (int i = 0; i < _levelCount; ++i)
            {
                _indices[i] = 0;
                _lists[i] = list;
                list = list.GetNode(0).List;
            }
            _indices[_levelCount] = 0;
            _lists[_levelCount] = list;
        }

        /// <summary>
        /// Advances like an odometer. Example with one level, groups G0 (3 leaves) and G1 (2
        /// leaves): at [0][2] the leaf is last, so index 0 carries to 1 and the leaf resets, giving
        /// [1][0]. At [1][1] the carry pushes index 0 to 2, which equals Count, so EOF holds.
        /// </summary>
        private bool InternalMoveNext()
        {
            if (EOF())
                return false;

            if (_indices[_levelCount] < _lists[_levelCount].Count - 1)
            {
                ++_indices[_levelCount];
                return true;
            }

            // Carry upward: deeper indices may run past their counts here, but they are reset
            // below whenever some level still has a next node.
            int level = _levelCount - 1;
            for (; level >= 0; --level)
            {
                ++_indices[level];
                if (_indices[level] < _lists[level].Count)
                    break;
            }

            if (level >= 0)
            {
                GroupNode node = ((GroupNodeList)_lists[level])[_indices[level]];
                // Below the level that advanced, the path restarts at the first child of each
                // newly chosen node.
                for (++level; level < _levelCount; ++level)
                {
                    _indices[level] = 0;
                    _lists[level] = node.List;
                    node = ((GroupNodeList)node.List)[0];
                }

                _indices[_levelCount] = 0;
                _lists[_levelCount] = node.List;

                return true;
            }

            // Past the last leaf, the base handler is moved past its last record. False tells
            // MoveNext not to set a bookmark.
            _baseDataHandler.MoveLast();
            _baseDataHandler.MoveNext();
            return false;
        }

        public override bool BOF()
        {
            // True only on the very first leaf, when every index is zero; there is no position
            // before it.
            for (int i = 0; i <= _levelCount; ++i)
                if (_indices[i] > 0)
                    return false;

            return true;
        }

        public override bool EOF()
        {
            // Only the carry in InternalMoveNext pushes the top index to Count.
            return _indices[0] >= _groupNodes.Count;
        }

        public override void MoveFirst()
        {
            InternalMoveFirst();
            BaseDataHandlerSetBookmark();
        }

        public override void MoveLast()
        {
            // Mirror of InternalMoveFirst, descending through the last child at each level.
            IGroupNodeList list = _groupNodes;
            for (int i = 0; i < _levelCount; ++i)
            {
                _indices[i] = list.Count - 1;
                _lists[i] = list;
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
            // At the first leaf, MovePrevious changes nothing.
            if (BOF())
                return;

            // Still inside the current leaf list, so it simply steps back one bookmark.
            if (_indices[_levelCount] > 0)
            {
                --_indices[_levelCount];
                _baseDataHandler.SetBookmark(((BookmarkList)_lists[_levelCount])[_indices[_levelCount]]);
                return;
            }

            // Borrow upward: deeper indices may drop to -1 here, but they are reset to the last
            // child below.
            int level = _levelCount - 1;
            for (; level >= 0; --level)
            {
                --_indices[level];
                if (_indices[level] >= 0)
                    break;
            }

            if (level >= 0)
            {
                GroupNode node = ((GroupNodeList)_lists[level])[_indices[level]];
                for (++level; level < _levelCount; ++level)
                {
                    _indices[level] = node.List.Count - 1;
                    _lists[level] = node.List;
                    node = ((GroupNodeList)node.List)[node.List.Count - 1];
                }

                _indices[_levelCount] = node.List.Count - 1;
                _lists[_levelCount] = node.List;
                BaseDataHandlerSetBookmark();
            }
            else
            {
                _baseDataHandler.MoveLast();
                _baseDataHandler.MoveNext();
            }
        }

        public override int GetBookmark()
        {
            // Flat position of the current leaf. At each group level, GetLastRecord() of every
            // earlier sibling's list is added, then the leaf index. In the example above, at
            // [1][1] this gives G0's list GetLastRecord() plus 1.
            int value = 0;
            for (int i = 0; i < _levelCount; ++i)
            {
                var list = (GroupNodeList)_lists[i];
                for (int j = _indices[i], k = 0; k < j; ++k)
                    value += list[k].List.GetLastRecord();
            }
            return value + _indices[_levelCount];
        }

        public override void SetBookmark(int bookmark)
        {
            // Linear search from the first leaf, comparing GetBookmark at every step. With no
            // match the loop stops at EOF, leaving the base handler past its last record.
            InternalMoveFirst();
            do
            {
                if (GetBookmark() == bookmark)
                {
                    BaseDataHandlerSetBookmark();
                    break;
                }
            } while (InternalMoveNext() && !EOF());
        }

    }
}
