namespace BELVIVAN.DxToolkit
{
	internal enum DxOrientation
	{
		Horizontal,
		Vertical,
	}

	/// <summary>
	/// Cursor shown while panning: NoMove values mark the allowed axes, Pan values the direction of
	/// movement.
	/// </summary>
	internal enum DxPanCursor
	{
		Default,
		NoMove2D,
		NoMoveHorizotal,
		NoMoveVertical,
		PanEast,
		PanNE,
		PanNorth,
		PanNW,
		PanSE,
		PanSouth,
		PanSW,
		PanWest,
	}

	internal enum DxPointerDeviceType
	{
		Mouse,
		Pen,
		Touch,
	}

	/// <summary>
	/// QueryStatus asks for element state rather than reporting an input action.
	/// </summary>
	internal enum DxPointerEventType
	{
		Clicked,
		DoubleClicked,
		Moved,
		QueryStatus,
		Pressed,
		Released,
		WheelChanged,
		// The viewer's name for a press by touch: this toolkit raises Pressed for every device (the event tells which).
		TouchDown = Pressed,
	}

	/// <summary>
	/// How the host reacts to a style change: nothing, a redraw, or marking layout dirty.
	/// </summary>
	internal enum DxStyleChangeAction
	{
		None,
		Invalidate,
		SetDirty,
	}

	internal enum DxStyleItemType
	{
		Bitmap,
		Brush,
		Color,
		Effect,
		Flag,
		Float,
		Font,
		Integer,
		String,
		TimeSpan,
	}
}
