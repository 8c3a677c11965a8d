/*
 * Lets an implementing type return a default ICoverPaneHost when asked.
 */
namespace BELVIVAN.Schedule
{
	internal interface ICoverPaneHostControl
	{
		ICoverPaneHost GetDefaultHost();
	}
}
