// A namespace named by using directives of the calendar's slot panels that no part declares a type in.
namespace C1.ScheduleCore
{
}
