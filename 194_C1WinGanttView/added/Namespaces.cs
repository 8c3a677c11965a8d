// A namespace named by using directives of the Gantt view's tasks that no part declares a type in.
namespace C1.ScheduleCore
{
}
