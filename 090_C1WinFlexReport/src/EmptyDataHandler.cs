/*
 * A shared data handler with no fields and no records. It reports both BOF and EOF, a count of
 * zero and a bookmark of -1, and every move or SetBookmark call does nothing.
 */
using System.Collections.Generic;

namespace C1.Win.FlexReport
{
	internal class EmptyDataHandler : DataHandler
	{
		private EmptyDataHandler()
		{
			m_Fields = new DataFieldCollection(new List<DataField>());
		}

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

		/// <summary>
		/// The private constructor means this single instance is the only one.
		/// </summary>
		public static readonly EmptyDataHandler Instance = new EmptyDataHandler();
	}
}
