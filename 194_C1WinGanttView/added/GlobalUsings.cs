// The Gantt view's classes name the shared XML helper (C1.Framework's XmlUtil) without importing
// its namespace.
global using XmlUtil = C1.Framework.XmlUtil;
// Names some of the Gantt view's files use for the project's scheduling enums.
global using ProjectScheduleFrom = C1.Win.GanttView.ScheduleFrom;
global using ScheduleConstraintPriority = C1.Win.GanttView.SchedulePriority;
