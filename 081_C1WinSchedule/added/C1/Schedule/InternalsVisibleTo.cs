// The WinForms schedule (081) sets an appointment's collection while its forms edit a copy.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("C1.Win.Schedule")]
