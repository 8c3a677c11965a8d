/*
 * Provides one shared data handler that has no fields and no records, for use where no data is
 * available.
 */
using System.Collections.Generic;

namespace BELVIVAN.Report
{
	class EmptyDataHandler : DataHandler
	{
		private EmptyDataHandler()
		{
			m_Fields = new DataFieldCollection(new List<DataField>());				
		}

		public static readonly EmptyDataHandler Instance = new EmptyDataHandler();

		/// <summary>
		/// BOF and EOF both return true, so any loop over records ends at once. The moves do
		/// nothing and the bookmark is -1.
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

		public override int Count
		{
			get { return 0; }
		}
	}
}
