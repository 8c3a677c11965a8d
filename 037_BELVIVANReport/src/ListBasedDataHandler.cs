using System.Collections.Generic;

namespace BELVIVAN.Report
{
    /// <summary>
    /// Base class for all data handler classes accessing data using a list.
    /// </summary>
    internal abstract class ListBasedDataHandler : DataSourceBasedDataHandler
    {
        /// <summary>
        /// Ranges from 0 to Count, where Count is the EOF position. MoveNext stops there and
        /// MovePrevious stops at 0.
        /// </summary>
        private int _position;

        public ListBasedDataHandler(DataSource dataSource)
            : base(dataSource)
        {
        }

        #region DataHandler implementation

        public override bool BOF()
        {
            return (_position == 0);
        }

        public override bool EOF()
        {
            return (_position >= Count);
        }

        public override void MoveFirst()
        {
            _position = 0;
        }

        public override void MoveLast()
        {
            // On an empty list this leaves the position at 0.
            _position = this.Count > 0 ? this.Count - 1 : 0;
        }

        public override void MoveNext()
        {
            if (_position < Count) _position++;
        }

        public override void MovePrevious()
        {
            if (_position > 0) _position--;
        }

        /// <summary>
        /// The bookmark is the list position itself, so it refers to the same record only while the
        /// list keeps its order.
        /// </summary>
        public override int GetBookmark()
        {
            return _position;
        }

        public override void SetBookmark(int bookmark)
        {
            _position = bookmark;
        }

        #endregion

        #region Public properties

        public int Position
        {
            get { return _position; }
        }

        #endregion

        #region Data field class

        // Data field implementation is common to the List-based data handlers.
        // It's protected because there's no need to access it by outer code.
        protected abstract class DataField : BELVIVAN.Report.DataField
        {
            private ListBasedDataHandler _dataHandler;

            public DataField(ListBasedDataHandler dataHandler)
            {
                _dataHandler = dataHandler;
            }

            public ListBasedDataHandler DataHandler
            {
                get { return _dataHandler; }
            }

            #region DataField implementation

            /// <summary>
            /// Fields of list-based handlers are never calculated unless a derived field overrides
            /// this.
            /// </summary>
            public override bool Calculated
            {
                get { return false; }
            }

            #endregion

        }

        #endregion

    }
}
