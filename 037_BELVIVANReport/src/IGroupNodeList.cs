/*
 * Lets a list of group nodes report its node count, its nodes by index, and its record count,
 * first record and last record.
 */
using BELVIVAN.Util;

namespace BELVIVAN.Report
{
	internal partial interface IGroupNodeList
	{
		int GetRecordCount();
		int GetFirstRecord();
		int GetLastRecord();
		GroupNode GetNode(int index);
		int Count
		{
			get;
		}
	}
}
