/*
 * Iterates a fixed list of bookmarks into a parent data handler, so a group section visits only
 * its own records while reading values through the parent's fields. Each move stores the position
 * in the list and sets the parent to the bookmark at that position; moving past the end instead
 * calls the parent's MoveLast and then MoveNext, leaving the parent at its end.
 */
using System;
using System.Collections.Generic;
using C1.Win.FlexReport;

namespace C1.Win.FlexReport
{
    // bookmark list data handler is used for the group sections. This type
    // of section enumerates the bookmarks of it's parent section and it's
    // this bookmarks that are passed to the BookmarkList data handler which
    // does the rest of the job.
    class BookmarkListDataHandler : DataHandler
    {
        DataHandler _parentDataHandler;
        List<int> _bookmarks;
        int _position;

        public BookmarkListDataHandler(List<int> bookmarks, DataHandler parentDataHandler)
        {
            _bookmarks = bookmarks;
            _parentDataHandler = parentDataHandler;

            _position = 0;

            // Fields are the parent's, so values follow whichever record the parent is set to.
            m_Fields = _parentDataHandler.Fields;
        }

        #region DataHandler implementation
        public override bool BOF()
        {
            return _position == 0;
        }

        public override bool EOF()
        {
            return _position >= _bookmarks.Count;
        }

        public override void MoveFirst()
        {
            _position = 0;
            // Indexes the first bookmark, so MoveFirst requires a nonempty list.
            _parentDataHandler.SetBookmark(_bookmarks[0]);
        }
        public override void MoveLast()
        {
            _position = _bookmarks.Count - 1;
            _parentDataHandler.SetBookmark(_bookmarks[_position]);
        }
        public override void MoveNext()
        {
            if (_position < _bookmarks.Count)
            {
                _position++;
                if (_position < _bookmarks.Count)
                {
                    _parentDataHandler.SetBookmark(_bookmarks[_position]);
                }
                else
                {
                    // Past the last bookmark, the parent is moved to its last record and then one
                    // further, so the parent also reports its end.
                    _parentDataHandler.MoveLast();
                    _parentDataHandler.MoveNext();
                }
            }
        }
        public override void MovePrevious()
        {
            if (_position > 0)
            {
                _position--;
                _parentDataHandler.SetBookmark(_bookmarks[_position]);
            }
        }

        public override int GetBookmark()
        {
            // Returns the position in the bookmark list, not the parent's bookmark; SetBookmark
            // expects the same kind of value.
            return _position;
        }

        public override void SetBookmark(int bookmark)
        {
            _position = bookmark;
            // A position at or past the list end leaves the parent past its last record, matching
            // MoveNext.
            if (bookmark < _bookmarks.Count)
                _parentDataHandler.SetBookmark(_bookmarks[_position]);
            else
            {
                _parentDataHandler.MoveLast();
                _parentDataHandler.MoveNext();
            }
        }

        public override int Count
        {
            get { return _bookmarks.Count; }
        }
        #endregion
    }
}
