namespace BELVIVAN.Calendar
{
	partial class C1Calendar
	{
	}
}
