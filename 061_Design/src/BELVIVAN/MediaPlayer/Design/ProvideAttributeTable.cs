/*
 * Registers design-time metadata for the C1MediaPlayer control through the base class's hook. It
 * first names the main control and two part types, then attaches description, browsability,
 * category, editor-visibility and new-item-type attributes to single properties. Each property is
 * addressed by a type-name string and a property-name string, and nothing here checks them, so a
 * misspelled name still compiles. The six template and style properties are registered in two
 * passes. The second pass runs only when the host is Visual Studio and hides them there, while
 * other hosts see them under Layout with Advanced editor visibility.
 */
namespace BELVIVAN.MediaPlayer.Design
{
	using System;
	using System.ComponentModel;
	using System.Linq;
	using System.Windows;
	using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;

	/// <summary>
	///	Helps providing AttributeTable.
	/// </summary>
	public class ProvideAttributeTable 
		:ProvideAttributeTableBase
	{
		/// <summary>
		///	AttributeTableHook.
		///	The place descendants can customize AttributeTableBuilder.
		/// </summary>
		protected override void AttributeTableHook()
		{
			// Main and Part take type names as strings. The same "C1MediaPlayer" string is the key
			// of every AddCustomAttributes call below, so renaming the control means changing each
			// of them.
			Main("C1MediaPlayer");
			Part("C1MoveToPointSlider");
			Part("TemplateControl");

			//Add CustomAttributes
			AddCustomAttributes("C1MediaPlayer", new Attribute[] { new DescriptionAttribute( "The C1MediaPlayer plays video and audio from the internet."  ) });
			// These three progress and duration properties get BrowsableAttribute.No on every
			// host, unlike the template properties further down, which are hidden only under
			// Visual Studio.
			AddCustomAttributes("C1MediaPlayer", "BufferingProgress"		, new[] { BrowsableAttribute.No });
			AddCustomAttributes("C1MediaPlayer", "DownloadProgress"			, new[] { BrowsableAttribute.No });
			AddCustomAttributes("C1MediaPlayer", "NaturalDuration"			, new[] { BrowsableAttribute.No });
			// The Is...Visible toggles for toolbar pieces are grouped under Layout, whereas
			// IsItemListVisible and IsFullScreen go under Behavior below.
			AddCustomAttributes("C1MediaPlayer", "IsChapterListButtonVisible"			, new[] { new CategoryAttribute(  "Layout"  ) });
			AddCustomAttributes("C1MediaPlayer", "IsChapterListVisible"			, new[] { new CategoryAttribute(  "Layout"  ) });
			AddCustomAttributes("C1MediaPlayer", "IsFullScreenButtonVisible"			, new[] { new CategoryAttribute(  "Layout"  ) });
			AddCustomAttributes("C1MediaPlayer", "IsItemListButtonVisible"			, new[] { new CategoryAttribute(  "Layout"  ) });
			AddCustomAttributes("C1MediaPlayer", "IsLoopButtonVisible"			, new[] { new CategoryAttribute(  "Layout"  ) });
			AddCustomAttributes("C1MediaPlayer", "IsNextButtonVisible"			, new[] { new CategoryAttribute(  "Layout"  ) });
			AddCustomAttributes("C1MediaPlayer", "IsPlayButtonVisible"			, new[] { new CategoryAttribute(  "Layout"  ) });
			AddCustomAttributes("C1MediaPlayer", "IsPositionSliderVisible"			, new[] { new CategoryAttribute(  "Layout"  ) });
			AddCustomAttributes("C1MediaPlayer", "IsPreviousButtonVisible"			, new[] { new CategoryAttribute(  "Layout"  ) });
			AddCustomAttributes("C1MediaPlayer", "IsStopButtonVisible"			, new[] { new CategoryAttribute(  "Layout"  ) });
			AddCustomAttributes("C1MediaPlayer", "IsTimePresenterVisible"			, new[] { new CategoryAttribute(  "Layout"  ) });
			AddCustomAttributes("C1MediaPlayer", "IsTitleVisible"			, new[] { new CategoryAttribute(  "Layout"  ) });
			AddCustomAttributes("C1MediaPlayer", "IsVolumeControlVisible"			, new[] { new CategoryAttribute(  "Layout"  ) });
			// The array is typed Attribute[] because it mixes CategoryAttribute and
			// EditorBrowsableAttribute, and an implicitly typed new[] cannot infer a common
			// element type from those two.
			AddCustomAttributes("C1MediaPlayer", "BufferingTemplate"			, new Attribute[] { new CategoryAttribute(  "Layout"  ), new EditorBrowsableAttribute( EditorBrowsableState.Advanced ) });
			AddCustomAttributes("C1MediaPlayer", "PausedTemplate"			, new Attribute[] { new CategoryAttribute(  "Layout"  ), new EditorBrowsableAttribute( EditorBrowsableState.Advanced ) });
			AddCustomAttributes("C1MediaPlayer", "ScreenExtension"			, new Attribute[] { new CategoryAttribute(  "Layout"  ), new EditorBrowsableAttribute( EditorBrowsableState.Advanced ) });
			AddCustomAttributes("C1MediaPlayer", "ToolBarButtonBaseStyle"			, new Attribute[] { new CategoryAttribute(  "Layout"  ), new EditorBrowsableAttribute( EditorBrowsableState.Advanced ) });
			AddCustomAttributes("C1MediaPlayer", "ToolBarExtension"			, new Attribute[] { new CategoryAttribute(  "Layout"  ), new EditorBrowsableAttribute( EditorBrowsableState.Advanced ) });
			AddCustomAttributes("C1MediaPlayer", "UnstartedTemplate"			, new Attribute[] { new CategoryAttribute(  "Layout"  ), new EditorBrowsableAttribute( EditorBrowsableState.Advanced ) });
			AddCustomAttributes("C1MediaPlayer", "AutoPlay"			, new[] { new CategoryAttribute(  "Behavior"  ) });
			AddCustomAttributes("C1MediaPlayer", "IsFullScreen"			, new[] { new CategoryAttribute(  "Behavior"  ) });
			AddCustomAttributes("C1MediaPlayer", "IsItemListVisible"			, new[] { new CategoryAttribute(  "Behavior"  ) });
			AddCustomAttributes("C1MediaPlayer", "IsLooping"			, new[] { new CategoryAttribute(  "Behavior"  ) });
			AddCustomAttributes("C1MediaPlayer", "IsMuted"			, new[] { new CategoryAttribute(  "Behavior"  ) });
			AddCustomAttributes("C1MediaPlayer", "IsPlaying"			, new[] { new CategoryAttribute(  "Behavior"  ) });
			AddCustomAttributes("C1MediaPlayer", "Position"			, new[] { new CategoryAttribute(  "Behavior"  ) });
			AddCustomAttributes("C1MediaPlayer", "Volume"			, new[] { new CategoryAttribute(  "Behavior"  ) });
			// NewItemTypesAttribute names, by full type name, the type the designer may offer when
			// adding entries to the Items collection.
			AddCustomAttributes("C1MediaPlayer", "Items"			, new Attribute[] { new CategoryAttribute(  "Data"  ), new NewItemTypesAttribute(  "BELVIVAN.MediaPlayer.C1MediaItem"  ) });

			// Designtime has major issues with advanced WPF things like templates and styles that accept containers.
			// Hide all of these in VS for now so they won't cause designer crashes.
			if (ProvideAttributeTableBase.HostType == HostType.VisualStudio)
			{
                // This runs after the general registrations and adds BrowsableAttribute.No to the
                // same six properties that received Layout and Advanced above. Under Expression,
                // the other HostType value, this block is skipped.
                AddCustomAttributes("C1MediaPlayer", "BufferingTemplate", new Attribute[] { BrowsableAttribute.No });
                AddCustomAttributes("C1MediaPlayer", "PausedTemplate", new Attribute[] { BrowsableAttribute.No });
                AddCustomAttributes("C1MediaPlayer", "ScreenExtension", new Attribute[] { BrowsableAttribute.No });
                AddCustomAttributes("C1MediaPlayer", "ToolBarButtonBaseStyle", new Attribute[] { BrowsableAttribute.No });
                AddCustomAttributes("C1MediaPlayer", "ToolBarExtension", new Attribute[] { BrowsableAttribute.No });
                AddCustomAttributes("C1MediaPlayer", "UnstartedTemplate", new Attribute[] { BrowsableAttribute.No });
            }
        }
    }
}
