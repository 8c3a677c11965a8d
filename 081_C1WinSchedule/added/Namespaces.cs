// Namespaces named by using directives of the schedule's files that no part declares a type in.
namespace C1.Win.Schedule.Design
{
}

namespace C1.Win.Schedule.Editor
{
}

namespace C1.Win.Schedule.RecurrenceEditor
{
}

namespace C1.Win.Schedule.Extensions
{
}

namespace C1.Win.Schedule.UI.Renderers
{
}

namespace C1.Win.Schedule.UI.WindowsMobile
{
}

namespace C1.Win.ScheduleCore
{
}

namespace C1.Win.Win
{
}

namespace C1.Framework.Schedule
{
}
