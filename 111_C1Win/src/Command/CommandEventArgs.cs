using System;

using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Win.Command
{
	#region ContextInfo

	/// <summary>
	/// Describes the context (source control and location) of a click.
	/// </summary>
	public class ContextInfo
	{
		/// <summary>
		/// Gets the control that is the source of the context.
		/// </summary>
		public readonly Control Source;

		/// <summary>
		/// Gets the location associated with the context.
		/// </summary>
		public readonly Point Location;

		/// <summary>
		/// Create a ContextInfo.
		/// </summary>
		/// <param name="source">The source control.</param>
		/// <param name="location">The location.</param>
		public ContextInfo(Control source, Point location)
		{
			// Both values are kept unchanged, so a null source is allowed.
			Source = source;
			Location = location;
		}
	}
	#endregion

	#region ClickEventArgs

	/// <summary>
	/// Provides data for a <see cref="C1.Win.Command.CalviNixHolder.Click"/> event.
	/// </summary>
	public class ClickEventArgs : EventArgs
	{
		/// <summary>
		/// Gets detail about the sorce of the click event.
		/// </summary>
		public readonly ClickSourceEnum ClickSource;

		/// <summary>
		/// Gets the command link that caused the click event (or <See langword="null"/>).
		/// </summary>
		public readonly CalviNixLink CallerLink;

		/// <summary>
		/// The the context represented by the click event
		/// </summary>
		public readonly ContextInfo ContextInfo;


		/// <summary>
		/// Create a ClickEventArgs.
		/// </summary>
		/// <param name="clickSource">The <see cref="ClickSourceEnum"/> that caused the event.</param>
		/// <param name="callerLink">The <see cref="CalviNixLink"/> that raised the event.</param>
		/// <param name="contextInfo">The <see cref="ContextInfo"/> associated with the command link</param>
		public ClickEventArgs(
			ClickSourceEnum clickSource,
			CalviNixLink callerLink,
			ContextInfo contextInfo)
		{
			ClickSource = clickSource;
			CallerLink = callerLink;
			ContextInfo = contextInfo;
		}

		/// <summary>
		/// Represents an empty <see cref="ClickEventArgs"/>
		/// </summary>
		public static readonly ClickEventArgs Empty = new ClickEventArgs(ClickSourceEnum.None, null, null);
	}
	#endregion

	#region CommandClickEventArgs
	/// <summary>
	/// Provides data about a <see cref="CalviNix.Click"/> event.
	/// </summary>
	public class CommandClickEventArgs : ClickEventArgs
	{
		/// <summary>
		/// Gets the command caused the event.
		/// </summary>
		public readonly CalviNix Command;

		/// <summary>
		/// Create a CommandClickEventArgs.
		/// </summary>
		/// <param name="command">The <see cref="CalviNix"/> that cause the event.</param>
		/// <param name="clickSource">A <see cref="ClickSourceEnum"/> detailing the cause of the event.</param>
		/// <param name="callerLink">The <see cref="CalviNixLink"/> that caused the event, if appropriate.</param>
		/// <param name="contextInfo">The <see cref="ContextInfo"/> on a menu or right-click.</param>
		public CommandClickEventArgs(
			CalviNix command,
			ClickSourceEnum clickSource,
			CalviNixLink callerLink,
			ContextInfo contextInfo)
			: base(clickSource, callerLink, contextInfo)
		{
			Command = command;
		}

		/// <summary>
		/// Transform a base class <see cref="ClickEventArgs"/> received from a derived class
		/// of <see cref="CalviNixHolder"/> into a more specific <see cref="CommandClickEventArgs"/>.
		/// </summary>
		/// <param name="command"></param>
		/// <param name="e"></param>
		public CommandClickEventArgs(
			CalviNix command,
			ClickEventArgs e)
			: this(command, e.ClickSource, e.CallerLink, e.ContextInfo)
		{ }

		/// <summary>
		/// A <see cref="CommandClickEventArgs"/> with no arguments
		/// </summary>
		public static readonly CommandClickEventArgs Empty =
			 new CommandClickEventArgs(null, ClickSourceEnum.None, null, null);

	}
	#endregion

	#region CheckedChangedEventArgs

	/// <summary>
	/// Provides data for a <see cref="CalviNix.CheckedChanged"/> event.
	/// </summary>
	public class CheckedChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Gets the new value of the <see cref="CalviNix.Checked"/> property
		/// after the event handler completes.
		/// </summary>
		public readonly bool NewValue;

		/// <summary>
		/// Create a CheckedChangedEventArgs.
		/// </summary>
		/// <param name="newValue"></param>
		public CheckedChangedEventArgs(
			bool newValue)
		{
			NewValue = newValue;
		}
	}
	#endregion

	#region CommandStateQueryEventArgs

	/// <summary>
	/// Provides data for a <see cref="CalviNix.CommandStateQuery"/> event.
	/// </summary>
	public class CommandStateQueryEventArgs : EventArgs
	{
		/// <summary>
		/// Gets or sets the value of this command's <see cref="CalviNix.Visible"/> property,
		/// in effect during rendering.
		/// </summary>
		public bool Visible;
		/// <summary>
		/// Gets or sets the value of this command's <see cref="CalviNix.Enabled"/> property,
		/// in effect during rendering.
		/// </summary>
		public bool Enabled;
		/// <summary>
		/// Gets or sets the value of this command's <see cref="CalviNix.Checked"/> property,
		/// in effect during rendering.
		/// </summary>
		public bool Checked;
		/// <summary>
		/// Gets or sets the value of this command's <see cref="CalviNix.Pressed"/> property,
		/// in effect during rendering.
		/// </summary>
		public bool Pressed;

		/// <summary>
		/// Create a CommandStateQueryEventArgs.
		/// </summary>
		public CommandStateQueryEventArgs()
		{ }
	}
	#endregion

	#region BeforeSelectWindowEventArgs

	/// <summary>
	/// Provides data for a <see cref="C1MdiWindowListItem.BeforeSelectWindow"/> event.
	/// </summary>
	public class BeforeSelectWindowEventArgs : EventArgs
	{
		/// <summary>
		/// Gets the form that will be activated.
		/// </summary>
		public readonly Form SelectWindowForm;

		/// <summary>
		/// Create a BeforeSelectWindowEventArgs
		/// </summary>
		/// <param name="selectWindowForm">The form to be selected.</param>
		public BeforeSelectWindowEventArgs(Form selectWindowForm)
		{
			SelectWindowForm = selectWindowForm;
		}
	}
	#endregion

	#region OwnerChangedEventArgs

	/// <summary>
	/// OwnerChanged is fired, by a CalviNixLink, when the Owner has been changed.
	/// </summary>
	internal class OwnerChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Either bar may be null when a link gains or loses its owner.
		/// </summary>
		internal IBarInternal OldBar;
		internal IBarInternal NewBar;

		internal OwnerChangedEventArgs(IBarInternal oldBar, IBarInternal newBar)
		{
			OldBar = oldBar;
			NewBar = newBar;
		}
	}
	#endregion

	#region CustomizeToolBarEventArgs

	/// <summary>
	/// Provides data for a <see cref="CalviNixHolder.CustomizeToolBar"/> event.
	/// </summary>
	public class CustomizeToolBarEventArgs : EventArgs
	{
		/// <summary>
		/// Gets the <see cref="C1ToolBar"/> being customized.
		/// </summary>
		public readonly C1ToolBar ToolBar;

		/// <summary>
		/// Creeate a CustomizeToolBarEventArgs.
		/// </summary>
		/// <param name="toolBar"></param>
		public CustomizeToolBarEventArgs(C1ToolBar toolBar)
		{
			ToolBar = toolBar;
		}
	}
	#endregion

	#region CustomizeLinkEventArgs

	/// <summary>
	/// Provides data for a <see cref="CalviNixHolder.CustomizeLink"/> event.
	/// </summary>
	public class CustomizeLinkEventArgs : EventArgs
	{
		/// <summary>
		/// Gets the <see cref="C1ToolBar"/> containing the <see cref="CalviNixLink"/>
		/// being customized.
		/// </summary>
		public readonly C1ToolBar ToolBar;

		/// <summary>
		/// Gets the <see cref="CalviNixLink"/> being customized.
		/// </summary>
		public readonly CalviNixLink CommandLink;

		/// <summary>
		/// Create a CustomizeLinkEventArgs.
		/// </summary>
		/// <param name="toolBar"></param>
		/// <param name="commandLink"></param>
		public CustomizeLinkEventArgs(
			C1ToolBar toolBar,
			CalviNixLink commandLink)
		{
			ToolBar = toolBar;
			CommandLink = commandLink;
		}
	}
	#endregion

	#region DropDownEventArgs

	/// <summary>
	/// Provides data for a <see cref="C1ComboBoxLink.DropDown"/> event.
	/// </summary>
	public class DropDownEventArgs : EventArgs
	{
		/// <summary>
		/// Gets the <see cref="CalviNixLink"/> that raised this
		/// <see cref="CalviNixHolder.DropDown"/> event.
		/// </summary>
		public readonly CalviNixLink CallerLink;

		/// <summary>
		/// Gets the rectangle that encloses the <see cref="CalviNixLink"/>
		/// that raised this <see cref="CalviNixHolder.DropDown"/> event.
		/// </summary>
		public readonly Rectangle LinkRect;

		/// <summary>
		/// Create a new DropDownEventArgs.
		/// </summary>
		/// <param name="callerLink"></param>
		/// <param name="linkRect"></param>
		public DropDownEventArgs(
			CalviNixLink callerLink,
			Rectangle linkRect)
		{
			CallerLink = callerLink;
			LinkRect = linkRect;
		}
	}
	#endregion

	#region MeasureLinkEventArgs

	/// <summary>
	/// Provides data for a <see cref="C1Custom.MeasureLink"/> event.
	/// </summary>
	public class MeasureLinkEventArgs : EventArgs
	{
		/// <summary>
		/// Gets the <see cref="C1Custom"/> <see cref="CalviNixLink"/> being measured.
		/// </summary>
		public CalviNixLink Link
		{
			get;
			// The setters are internal, so handlers can read Link and Graphics but cannot replace
			// them. Width and Height can be changed by handlers.
			internal set;
		}

		/// <summary>
		/// The Graphics object for the <see cref="CalviNixLink"/> being measured.
		/// </summary>
		public Graphics Graphics
		{
			get;
			internal set;
		}

		/// <summary>
		/// The width of <see langword="this"/> for the specified<see cref="C1Custom"/>
		/// <see cref="CalviNixLink"/>. The value may be changed during the event.
		/// </summary>
		public int Width
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the height of the <see cref="C1Custom"/> <see cref="CalviNixLink"/>.
		/// The value may be changed during the event.
		/// </summary>
		public int Height
		{
			get;
			set;
		}

		/// <summary>
		/// Create a MeasureLinkEventArgs.
		/// </summary>
		/// <param name="graphics"></param>
		/// <param name="link"></param>
		/// <param name="width"></param>
		/// <param name="height"></param>
		public MeasureLinkEventArgs(
			Graphics graphics,
			CalviNixLink link,
			int width,
			int height)
		{
			// The width and height passed in are the starting values. Handlers can overwrite them
			// during the event.
			Graphics = graphics;
			Link = link;
			Width = width;
			Height = height;
		}
	}
	#endregion

	#region LayoutLinkEventArgs

	/// <summary>
	/// Provides data for a <see cref="C1Custom.LayoutLink"/> event.
	/// </summary>
	public class LayoutLinkEventArgs : EventArgs
	{
		/// <summary>
		/// Gets the reference to the <see cref="CalviNixLink"/> being laid out.
		/// </summary>
		public readonly CalviNixLink Link;

		/// <summary>
		/// Gets reference to the <see cref="Rectangle"/>
		///	that defines the outer bounds of the <see cref="CalviNixLink"/>,
		/// including its border and padding.
		/// </summary>
		public readonly Rectangle Bounds;

		/// <summary>
		/// Gets or sets the recangle that will bound the text, if any, of the
		/// <see cref="CalviNixLink"/>.
		/// </summary>
		public Rectangle TextRect;

		/// <summary>
		/// Gets or sets the actangle that will bound the image, if any, of the
		/// <see cref="CalviNixLink"/>.
		/// </summary>
		public Rectangle ImageRect;

		/// <summary>
		/// Gets or sets the upper left corner of the controls, if any, of the
		/// <see cref="CalviNixLink"/>. All controls are laid out from this point.
		/// </summary>
		public Point ControlLocation;

		/// <summary>
		/// Create a LayoutLinkEventArgs.
		/// </summary>
		/// <param name="link"></param>
		/// <param name="bounds"></param>
		/// <param name="textrect"></param>
		/// <param name="imagerect"></param>
		/// <param name="controllocation"></param>
		public LayoutLinkEventArgs(
			CalviNixLink link,
			Rectangle bounds,
			Rectangle textrect,
			Rectangle imagerect,
			Point controllocation)
		{
			Link = link;
			Bounds = bounds;
			// TextRect, ImageRect and ControlLocation are public fields that handlers may adjust.
			// Bounds and Link are fixed when the object is constructed.
			TextRect = textrect;
			ImageRect = imagerect;
			ControlLocation = controllocation;
		}
	}
	#endregion

	#region DrawLinkEventArgs

	/// <summary>
	/// Provides data for a <see cref="C1Custom.DrawLink"/> event.
	/// </summary>
	public class DrawLinkEventArgs : EventArgs
	{
		/// <summary>
		/// Gets a reference to the <see cref="System.Drawing.Graphics"/> used to draw the link.
		/// </summary>
		public readonly Graphics Graphics;

		/// <summary>
		/// Gets a reference to the <see cref="CalviNixLink"/> being drawn.
		/// </summary>
		public readonly CalviNixLink Link;

		/// <summary>
		/// Gets a reference to the <see cref="Rectangle"/>
		///	that defines the outer bounds of the <see cref="CalviNixLink"/>,
		/// including its border and padding.
		/// </summary>
		public readonly Rectangle Bounds;

		/// <summary>
		/// <see langword="true"/> if no further drawing for this link is required,
		/// <see langword="false"/> otherwise.
		/// </summary>
		public bool Done;

		/// <summary>
		/// Create a DrawLinkEventArgs.
		/// </summary>
		/// <param name="graphics"></param>
		/// <param name="link"></param>
		/// <param name="bounds"></param>
		/// <param name="done"></param>
		public DrawLinkEventArgs(
			Graphics graphics,
			CalviNixLink link,
			Rectangle bounds,
			bool done)
		{
			Graphics = graphics;
			Link = link;
			Bounds = bounds;
			// Done starts at the value the caller passes in. A handler sets it to true to report
			// that the link is fully drawn.
			Done = done;
		}
	}
	#endregion

	#region DrawBarEventArgs

	/// <summary>
	/// Provides data for a <see cref="C1Custom.DrawBar"/> event.
	/// </summary>
	public class DrawBarEventArgs : EventArgs
	{
		/// <summary>
		/// Gets a reference to the <see cref="System.Drawing.Graphics"/> used to draw the bar.
		/// </summary>
		public readonly Graphics Graphics;

		/// <summary>
		/// Gets a reference to the <see cref="Rectangle"/>
		///	that defines the outer bounds of the <see cref="C1ToolBar"/>,
		/// including its border and padding.
		/// </summary>
		public readonly Rectangle Bounds;

		/// <summary>
		/// Gets the <see cref="GraphicsPath"/> of the bar being drawn.
		/// </summary>
		public readonly GraphicsPath Path;

		/// <summary>
		/// <see langword="true"/> if no further drawing for this bar is required,
		/// <see langword="false"/> otherwise.
		/// </summary>
		public bool Done;

		/// <summary>
		/// Create a DrawBarEventArgs.
		/// </summary>
		/// <param name="graphics"></param>
		/// <param name="bounds"></param>
		/// <param name="path"></param>
		/// <param name="done"></param>
		public DrawBarEventArgs(
			Graphics graphics,
			Rectangle bounds,
			GraphicsPath path,
			bool done)
		{
			Graphics = graphics;
			Path = path;
			Bounds = bounds;
			// Same Done rule as DrawLinkEventArgs, applied to drawing the bar.
			Done = done;
		}
	}
	#endregion

	#region MeasureTabEventArgs

	/// <summary>
	/// Provides data for a <see cref="C1Custom.MeasureTab"/> event.
	/// </summary>
	public class MeasureTabEventArgs : EventArgs
	{
		/// <summary>
		/// Gets a reference to the <see cref="System.Drawing.Graphics"/> used to draw the tab.
		/// </summary>
		public readonly Graphics Graphics;

		/// <summary>
		/// Gets a reference to the <see cref="C1DockingTabPage"/>
		/// whose tab is being measured.
		/// </summary>
		public readonly C1DockingTabPage Page;

		/// <summary>
		/// Gets or sets the width of the <see cref="C1DockingTabPage"/>'s tab.
		/// </summary>
		public int Width;

		/// <summary>
		/// Create a MeasureTabEventArgs.
		/// </summary>
		/// <param name="graphics"></param>
		/// <param name="page"></param>
		/// <param name="width"></param>
		public MeasureTabEventArgs(
			Graphics graphics,
			C1DockingTabPage page,
			int width)
		{
			Graphics = graphics;
			Page = page;
			// Width starts at the value passed in and may be replaced by a handler.
			Width = width;
		}
	}
	#endregion

	#region AutoCreatedDockingTabEventArgs

	/// <summary>
	/// Provides data for a <see cref="C1Custom.AutoCreatedDockingTab"/> event.
	/// </summary>
	public class AutoCreatedDockingTabEventArgs : EventArgs
	{
		/// <summary>
		/// Reference to the new <see cref="C1DockingTab"/> that was just created.
		/// </summary>
		public readonly C1DockingTab NewDockingTab;

		/// <summary>
		/// Create a AutoCreatedDockingTabEventArgs
		/// </summary>
		/// <param name="newDockingTab"></param>
		public AutoCreatedDockingTabEventArgs(C1DockingTab newDockingTab)
		{
			NewDockingTab = newDockingTab;
		}
	}
	#endregion

	#region DrawTabEventArgs

	/// <summary>
	/// Provides data for a <see cref="C1Custom.DrawTab"/> event.
	/// </summary>
	public class DrawTabEventArgs : EventArgs
	{
		/// <summary>
		/// Gets a reference to the <see cref="System.Drawing.Graphics"/> used to draw the tab.
		/// </summary>
		public readonly Graphics Graphics;

		/// <summary>
		/// Gets a reference to the <see cref="C1DockingTabPage"/>
		/// whose tab is being drawn.
		/// </summary>
		public readonly C1DockingTabPage Page;

		/// <summary>
		/// Gets a reference to the <see cref="Rectangle"/>
		///	that defines the area to draw in, including
		/// the selected state color transition.
		/// </summary>
		public readonly Rectangle Bounds;

		/// <summary>
		/// <see langword="true"/> if no further drawing of this tab is required,
		/// <see langword="false"/> otherwise.
		/// </summary>
		public bool Done;

		/// <summary>
		/// Create a DrawTabEventArgs.
		/// </summary>
		/// <param name="graphics"></param>
		/// <param name="page"></param>
		/// <param name="bounds"></param>
		/// <param name="done"></param>
		public DrawTabEventArgs(
			Graphics graphics,
			C1DockingTabPage page,
			Rectangle bounds,
			bool done)
		{
			Graphics = graphics;
			Page = page;
			Bounds = bounds;
			// Done works as in the other draw events: true means the handler has drawn the whole
			// tab.
			Done = done;
		}
	}
	#endregion

	#region DrawArrowEventArgs

	/// <summary>
	/// Provides data for a <see cref="C1Custom.DrawArrow"/> event.
	/// </summary>
	public class DrawArrowEventArgs : EventArgs
	{
		/// <summary>
		/// Gets a reference to the <see cref="System.Drawing.Graphics"/> used to draw the arrow.
		/// </summary>
		public readonly Graphics Graphics;

		/// <summary>
		/// Gets a reference to the <see cref="Rectangle"/>
		///	that defines the area to draw in, including any
		/// background or border.
		/// </summary>
		public readonly Rectangle Bounds;

		/// <summary>
		/// Gets a value indicating if the arrow is currently enabled.
		/// </summary>
		public readonly bool Enabled;

		/// <summary>
		/// Gets a value indicating the state (pressed or not) of the arrow.
		/// </summary>
		public readonly bool Pressed;

		/// <summary>
		/// Gets a value indicating if this is an up arrow or a down arrow.
		/// </summary>
		public readonly bool Up;

		/// <summary>
		/// <see langword="true"/> if no further drawing of this arrow is required,
		/// <see langword="false"/> otherwise.
		/// </summary>
		public bool Done;

		/// <summary>
		/// Create a DrawArrowEventArgs.
		/// </summary>
		/// <param name="graphics"></param>
		/// <param name="bounds"></param>
		/// <param name="enabled"></param>
		/// <param name="pressed"></param>
		/// <param name="up"></param>
		/// <param name="done"></param>
		public DrawArrowEventArgs(
			Graphics graphics,
			Rectangle bounds,
			bool enabled,
			bool pressed,
			bool up,
			bool done)
		{
			Graphics = graphics;
			Bounds = bounds;
			Done = done;
			Enabled = enabled;
			Pressed = pressed;
			// Done is the only field a handler can change here. The arrow state values are
			// read-only.
			Up = up;
		}
	}
	#endregion

	#region MeasureFloatingCaptionEventArgs

	/// <summary>
	/// Provides data for a <see cref="C1Custom.MeasureFloatingCaption"/> event.
	/// </summary>
	public class MeasureFloatingCaptionEventArgs : EventArgs
	{
		/// <summary>
		/// Gets a reference to the <see cref="System.Drawing.Graphics"/> used to draw the caption.
		/// </summary>
		public readonly Graphics Graphics;

		/// <summary>
		/// Gets or sets the height of the floating caption.
		/// </summary>
		public int Height;

		/// <summary>
		/// Create a MeasureFloatingCaptionEventArgs.
		/// </summary>
		/// <param name="graphics"></param>
		/// <param name="height"></param>
		public MeasureFloatingCaptionEventArgs(
			Graphics graphics,
			int height)
		{
			Graphics = graphics;
			// Height starts at the value passed in and may be replaced by a handler.
			Height = height;
		}
	}
	#endregion

	#region DrawFloatingCaptionEventArgs

	/// <summary>
	/// Provides data for a <see cref="C1Custom.DrawFloatingCaption"/> event.
	/// </summary>
	public class DrawFloatingCaptionEventArgs : EventArgs
	{
		/// <summary>
		/// Gets a reference to the <see cref="System.Drawing.Graphics"/> used to draw the caption.
		/// </summary>
		public readonly Graphics Graphics;

		/// <summary>
		/// Gets a reference to the <see cref="Rectangle"/>
		/// that defines the area of the floating caption.
		/// </summary>
		public readonly Rectangle Bounds;

		/// <summary>
		/// <see langword="true"/> if no further drawing of this caption is required,
		/// <see langword="false"/> otherwise.
		/// </summary>
		public bool Done;

		/// <summary>
		/// Create a DrawFloatingCaptionEventArgs.
		/// </summary>
		/// <param name="graphics"></param>
		/// <param name="bounds"></param>
		/// <param name="done"></param>
		public DrawFloatingCaptionEventArgs(
			Graphics graphics,
			Rectangle bounds,
			bool done)
		{
			Graphics = graphics;
			Bounds = bounds;
			// Done set to true reports that the handler has drawn the whole caption.
			Done = done;
		}
	}
	#endregion

	#region CommandLinkEventArgs

	/// <summary>
	/// Provides data for a <see cref="CalviNixHolder.CommandLinkFilter"/> event.
	/// </summary>
	public class CommandLinkEventArgs : EventArgs
	{
		/// <summary>
		/// Gets the command link added or removed for the command.
		/// </summary>
		public CalviNixLink CommandLink;

		/// <summary>
		/// Create a CommandLinkEventArgs.
		/// </summary>
		/// <param name="commandLink"></param>
		public CommandLinkEventArgs(
			CalviNixLink commandLink)
		{
			// CommandLink is a public field, so a handler can replace it.
			CommandLink = commandLink;
		}
	}
	#endregion

	#region SelectedIndexChangingEventArgs

	/// <summary>
	/// Provides data for a <see cref="C1DockingTab.SelectedIndexChanging"/> event.
	/// </summary>
	public class SelectedIndexChangingEventArgs : System.ComponentModel.CancelEventArgs
	{
		/// <summary>
		/// Gets the index of the tab about to be selected.
		/// </summary>
		public readonly int NewIndex;

		/// <summary>
		/// <see langword="true"/> if the new selection can be cancelled,
		/// <see langword="false"/> otherwise.
		/// </summary>
		public readonly bool CanCancel;

		/// <summary>
		/// Create a SelectedIndexChangingEventArgs.
		/// </summary>
		/// <param name="newIndex"></param>
		/// <param name="canCancel"></param>
		public SelectedIndexChangingEventArgs(
			int newIndex,
			bool canCancel)
			: base(false)
		{ NewIndex = newIndex; CanCancel = canCancel; }
	}
	#endregion

	#region TabPageEventArgs

	/// <summary>
	/// Provides data for <see cref="C1DockingTab.TabPageAdded"/> and
	/// <see cref="C1DockingTab.TabPageRemoving"/> events.
	/// </summary>
	public class TabPageEventArgs
	{
		/// <summary>
		/// Gets a reference to the <see cref="C1DockingTabPage"/>
		/// that raised the event.
		/// </summary>
		public readonly C1DockingTabPage TabPage;

		/// <summary>
		/// Create a TabPageEventArgs.
		/// </summary>
		/// <param name="tabPage"></param>
		public TabPageEventArgs(
			C1DockingTabPage tabPage)
		{
			TabPage = tabPage;
		}
	}
	#endregion

	#region TabPageMovedEventArgs

	/// <summary>
	/// Provides data for the <see cref="C1DockingTab.TabPageMoved"/> event.
	/// </summary>
	public class TabPageMovedEventArgs : EventArgs
	{
		/// <summary>
		/// Gets reference to the <see cref="C1DockingTabPage"/> that moved.
		/// </summary>
		public readonly C1DockingTabPage TabPage;

		/// <summary>
		/// Gets the old index of the <see cref="C1DockingTabPage"/> that moved.
		/// </summary>
		public readonly int OldIndex;

		/// <summary>
		/// Gets the new index of the <see cref="C1DockingTabPage"/> that moved.
		/// </summary>
		public readonly int NewIndex;

		/// <summary>
		/// Create a TabPageMovedEventArgs.
		/// </summary>
		/// <param name="tabPage"></param>
		/// <param name="oldIndex"></param>
		/// <param name="newIndex"></param>
		public TabPageMovedEventArgs(
			C1DockingTabPage tabPage,
			int oldIndex,
			int newIndex)
		{
			OldIndex = oldIndex;
			NewIndex = newIndex;
			TabPage = tabPage;
		}
	}
	#endregion

	#region TabPageRemovedEventArgs

	/// <summary>
	/// Provides data for <see cref="C1DockingTab.TabPageRemoved"/> events.
	/// </summary>
	internal class TabPageRemovedEventArgs : TabPageEventArgs
	{
		/// <summary>
		/// Gets the index of the removed <see cref="C1DockingTabPage"/>.
		/// </summary>
		public readonly int PageIndex;

		/// <summary>
		/// Create a TabPageRemovedEventArgs.
		/// </summary>
		/// <param name="tabPage"></param>
		/// <param name="index"></param>
		public TabPageRemovedEventArgs(
			C1DockingTabPage tabPage, int index)
			: base(tabPage)
		{
			PageIndex = index;
		}
	}
	#endregion

	#region TabPageCancelEventArgs

	/// <summary>
	/// Provides data for the <see cref="C1DockingTab.TabPageRemoving"/> event.
	/// </summary>
	public class TabPageCancelEventArgs : System.ComponentModel.CancelEventArgs
	{
		/// <summary>
		/// gets a reference to the <see cref="C1DockingTabPage"/>
		/// being removed.
		/// </summary>
		public readonly C1DockingTabPage TabPage;

		/// <summary>
		/// Create a TabPageCancelEventArgs.
		/// </summary>
		/// <param name="tabPage"></param>
		public TabPageCancelEventArgs(
			C1DockingTabPage tabPage)
			: base(false)
		{ TabPage = tabPage; }
	}
	#endregion
}
