using System;
using C1.Win.Interop;

namespace C1.Win.FlexReport
{
	/// <summary>
	/// This class describes data of the <see cref="FlexReportDesigner.CreatingField"/> notification.
	/// Depending on notification sequencing (CreatingField, then CreateField notification events), it either notifies application, about 
	/// an operation which is in progress (CreatingField), or informs application that it has completed. 
	/// </summary>
	public class CreateFieldEventArgs : EventArgs
	{
		/// <summary>
		/// Gets <see cref="FlexReport.SubSection"/> in which the field is created.
		/// </summary>
		public SubSection SubSection { get; private set; }

		/// <summary>
		/// Gets <see cref="C1.Win.Interop.Rect"/> describing boundaries of the newly created field inside the object model.
		/// </summary>
		public Rect FieldBounds { get; private set; }

		/// <summary>
		/// Gets <see cref="Object"/> which describes a field which user has clicked in the Field Library as a target field for creation.
		/// </summary>
		public object CreateFieldInfo {get; private set;}

		/// <summary>
		/// Creates a new instance of the <see cref="CreateFieldEventArgs"/> class.
		/// </summary>
		public CreateFieldEventArgs(SubSection subSection, Rect fieldBounds, object createFieldInfo)
		{
			// Values are stored as given, without null checks; createFieldInfo has no fixed type.
			SubSection = subSection;
			FieldBounds = fieldBounds;
			CreateFieldInfo = createFieldInfo;
		}
	}
}
