// Written for the build: the date-time editors (C1.Blazor.DateTimeEditors) implement the calendar's internal
// style and icon contracts (ICalendarStyle, ICalendarIconCustomization). Assemblies are not signed here, so plain names.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("C1.Blazor.DateTimeEditors")]
