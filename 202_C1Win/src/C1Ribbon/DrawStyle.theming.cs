using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
#if !DOTNET11
#endif

namespace C1.Win.C1Ribbon
{
	#region ThemeBrushColor

	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	enum ThemeBrushColor
	{
		InnerText,
		OuterText,
		TextBoxText,
		DisabledText,
		GroupLabelText,
		TextArea,
		TextAreaHot,
		TextAreaDisabled,
		ParentFormText,
		ChildFormText,
		InactiveFormText,
		FormBackground,
		AppMenuLeftPane,
		AppMenuRightPane,
		// The names ThemeImages fills the colour tables by, in the same order as the members above.
		ControlText = InnerText,
		CaptionLegacy = OuterText,
		DropDownArrow = TextBoxText,
		Focus = DisabledText,
		FrameDark = GroupLabelText,
		GalleryItemBackground = TextArea,
		GlassBlack = TextAreaHot,
		GroupSeparatorLeft = TextAreaDisabled,
		HotTrack = ParentFormText,
		HotTrackGroupText = ChildFormText,
		HotTrackGroupTextDropped = InactiveFormText,
		IconBorder = FormBackground,
		MenuBackgroundRight = AppMenuLeftPane,
		TabText = AppMenuRightPane,
	}

	#endregion

	#region ThemeTextBrush

	internal enum ThemeTextBrush
	{
		DefaultInner,
		DefaultOuter,
		DefaultTextBox,
		Disabled,
		GroupLabel,
		TextArea,
		TextAreaDisabled,
		TextAreaHot,
	}

	#endregion

	#region ToolBarItemPosition

	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	enum ToolBarItemPosition
	{
		Default,
		Single,
		First,
		Last,
		Middle,
		// The theme's name of a button between others.
		Center = Middle,
	}

	#endregion
}
