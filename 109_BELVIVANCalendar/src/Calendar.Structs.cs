namespace BELVIVAN.Calendar
{
}
