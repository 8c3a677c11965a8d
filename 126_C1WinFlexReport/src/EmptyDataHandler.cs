/*
 * Supplies a shared data handler that has no records and no fields, so report code can work with a
 * data source that has nothing to show. The single instance reports zero records, is at both the
 * beginning and the end at once, and ignores every move and bookmark request.
 */
using System.Collections.Generic;
using CM = C1.Win.C1Document;
using System.Xml.XPath;
using C1.Win.FlexReport.ScriptEngine;
using C1.Win.C1Document;
using C1.Win.C1Document.Serialization;

namespace C1.Win.FlexReport
{
    internal class EmptyDataHandler : DataHandler
    {
        //---------------------------------------------------------------------------
        #region ** fields

        public static readonly EmptyDataHandler Instance = new EmptyDataHandler();

        #endregion

        //---------------------------------------------------------------------------
        #region ** ctor

        EmptyDataHandler()
        {
            // Runs once, for the shared instance; the field collection wraps a new empty list, so
            // the handler exposes no fields.
            m_Fields = new DataFieldCollection(new List<DataField>());
        }

        #endregion

        //---------------------------------------------------------------------------
        #region ** overrides

        public override int Count
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// BOF and EOF are both true, so a loop that runs until EOF makes no passes.
        /// </summary>
        public override bool BOF()
        {
            return true;
        }

        public override bool EOF()
        {
            return true;
        }

        public override int GetBookmark()
        {
            // No record is current, so -1 is returned; SetBookmark ignores any value handed back.
            return -1;
        }

        public override void MoveFirst()
        {
        }

        public override void MoveLast()
        {
        }

        public override void MoveNext()
        {
        }

        public override void MovePrevious()
        {
        }

        public override void SetBookmark(int bookmark)
        {
        }

        #endregion
    }
}
