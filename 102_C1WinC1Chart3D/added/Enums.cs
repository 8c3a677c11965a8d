// Enumerations, interface and delegate of the 3D chart that its files use and no file holds; the members
// are the ones the code names. Enums cast to the chart base's or the styles' enums keep those enums' order.
// The alignment, gradient and hatch enums of the 3D chart are compiled from 176's added/Util/Styles/Enums.cs, its
// FormatEnum and LinePatternEnum from 176's added/Win/C1Chart/ChartFormatEnums.cs (EnumCopy, 176_C1/EnumCopies.targets).
using System;

namespace C1.Win.C1Chart3D
{
	/// <summary>
	/// Object that passes a change of itself up to the chart, so the chart redraws.
	/// </summary>
	public interface INotifyChanges
	{
		void NotifyChanges();
	}

	/// <summary>
	/// Handles the DataChanged event of the chart groups.
	/// </summary>
	internal delegate void DataChangeEventHandler(object sender, Chart3DDataEventArgs e);

	/// <summary>Chart type of a chart group.</summary>
	public enum Chart3DTypeEnum
	{
		Surface,
		Bar,
		Scatter
	}

	/// <summary>Layout of the data of a chart group. The area draws a surface only for a layout other than 0,
	/// and point data (scatter) has no surface.</summary>
	public enum DataLayoutEnum
	{
		PointData,
		GridData,
		IrGridData,
		Vector
	}

	/// <summary>Format of a data file.</summary>
	public enum DataFormatEnum
	{
		Xml,
		Chart7
	}

	/// <summary>Predefined views of the chart; Custom when the view matches none.</summary>
	public enum View3DEnum
	{
		Default,
		XY_2D_Pos,
		XY_2D_Neg,
		XZ_2D_Pos,
		XZ_2D_Neg,
		YZ_2D_Pos,
		YZ_2D_Neg,
		Custom
	}

	/// <summary>Interactive actions of the chart.</summary>
	public enum ActionEnum
	{
		None,
		Rotate,
		Translate,
		Scale,
		Reset,
		ZoomUpdate,
		ModifyStart,
		ModifyEnd,
		SetAxisNone,
		SetAxisX,
		SetAxisY,
		SetAxisZ
	}

	/// <summary>Axis an interactive action is bound to.</summary>
	public enum AxisTypeEnum
	{
		None,
		AxisX,
		AxisY,
		AxisZ
	}

	/// <summary>Input event that starts an interactive action.</summary>
	public enum InteractiveEventTypeEnum
	{
		MouseDown,
		MouseMove,
		MouseUp,
		KeyPress
	}

	/// <summary>How the legend shows the colours of the levels.</summary>
	public enum LegendTypeEnum
	{
		Discrete,
		Continuous,
		Stepped
	}

	/// <summary>Separator between the bounds of a level in the legend.</summary>
	public enum LegendSeparatorEnum
	{
		Dash,
		Ellipsis
	}

	/// <summary>Predefined colour sets of the contour levels.</summary>
	public enum ColorSetEnum
	{
		Custom,
		Rainbow,
		RevRainbow,
		BlackWhite,
		WhiteBlack,
		BlackRedYellow,
		BluePink,
		BlueWhiteRed,
		GreenBlue,
		GreenPurpleYellow,
		RedWhite
	}

	/// <summary>Plane a label is drawn in.</summary>
	public enum LabelView3DEnum
	{
		None,
		XZ,
		YZ
	}

	/// <summary>Position of a label around its point.</summary>
	public enum LabelCompassEnum
	{
		North,
		NorthEast,
		East,
		SouthEast,
		South,
		SouthWest,
		West,
		NorthWest
	}

	/// <summary>How a label is attached.</summary>
	public enum AttachMethodEnum
	{
		Coordinate,
		DataIndex,
		DataCoordinate
	}

	/// <summary>How the zones of a contour are computed.</summary>
	public enum ZoneMethodEnum
	{
		Contours,
		Cells
	}

	/// <summary>How contour lines are computed.</summary>
	public enum ContourMethodEnum
	{
		Default,
		Quads,
		MarchingSquares
	}

	/// <summary>Width of the bars.</summary>
	public enum BarFormatEnum
	{
		Fixed,
		Histogram
	}

	/// <summary>How an axis is annotated.</summary>
	public enum AnnotationMethodEnum
	{
		Values,
		ValueLabels,
		DataLabels,
		/// <summary>The report's chart field (090) picks the method from its data (Values or its groups' DataLabels) before the chart draws; the chart draws no annotation for it.</summary>
		Auto
	}

	/// <summary>Side of an axis its annotation is drawn on.</summary>
	public enum AnnoPositionEnum
	{
		None,
		Near,
		Far,
		Both
	}

	/// <summary>Text rotation; same order as C1.Util.Styles.RotationEnum.</summary>
	public enum RotationEnum
	{
		Rotate0,
		Rotate90,
		Rotate180,
		Rotate270,
		/// <summary>The report's chart field (090): axis titles and annotations drawn in the plane of their axis (its 3D view's text rotation, the report's default); not a rotation of a text style.</summary>
		Rot3D
	}
}
