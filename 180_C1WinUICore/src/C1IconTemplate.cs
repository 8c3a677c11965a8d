/*
 * A DataTemplate for icons that either wraps a factory delegate or builds its icon from template
 * content. Static helpers build templates by parsing XAML text that declares one C1PathIcon or one
 * C1SVGIcon. The static properties hold ready-made SVG icon templates, each parsed once during
 * type initialization and pointing at a packaged file in the library's Icons folder.
 */
using System;
using Microsoft.UI.Xaml;
using Windows.Foundation;

namespace C1.WinUI.Core
{
    /// <summary>
    /// Represents a Template for C1Icon
    /// </summary>
    /// <E2E>False</E2E>
    public class C1IconTemplate : DataTemplate
    {

        /// <summary>
        /// The factory used by CreateIcon. It may be null, in which case the template's own content
        /// is used instead.
        /// </summary>
        Func<C1Icon> _createIcon;
        /// <summary>
        /// A null factory is accepted and only changes which branch CreateIcon takes.
        /// </summary>
        public C1IconTemplate(Func<C1Icon> createIcon)
        {
            _createIcon = createIcon;
        }

        public C1Icon CreateIcon()
        {
            // With a factory, every call invokes it, so each call returns whatever icon the
            // delegate builds. Without one, the call falls back to the CreateContent<C1Icon>
            // helper on this template.
            return _createIcon != null ? _createIcon?.Invoke() : this.CreateContent< C1Icon>();
        }

        /// <summary>
        /// The data is pasted verbatim into a double-quoted Data attribute. Any text that is not
        /// valid inside such an XML attribute, such as a double quote, makes the parse fail.
        /// </summary>
        internal static DataTemplate CreatePathIconTemplate(string data, Rect? viewBox = null)
        {
            // With a viewBox, the Rect's string form is interpolated into a ViewBox attribute.
            // Without one, only Data is written, and C1PathIcon keeps its own ViewBox default.
            if(viewBox is not null)
            {
                return XamlReaderEx.Parse<DataTemplate>($@"<DataTemplate xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation"" xmlns:core=""using:C1.WinUI.Core"">
                    <core:C1PathIcon Data=""{data}"" ViewBox=""{viewBox}""/> 
                </DataTemplate>");
            }
            return XamlReaderEx.Parse<DataTemplate>(@"<DataTemplate xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation"" xmlns:core=""using:C1.WinUI.Core""> 
                    <core:C1PathIcon Data=""" + data + @"""/> 
                </DataTemplate>");
        }

        /// <summary>
        /// The file name is appended to the package path of the library's Icons folder, so it must
        /// name a file relative to that folder. For example, "close.svg" resolves to
        /// Icons/close.svg. Loading happens later, when the created C1SVGIcon receives its Source.
        /// </summary>
        internal static DataTemplate CreateSVGIconTemplate(string fileName)
        {
            return XamlReaderEx.Parse<DataTemplate>(@"<DataTemplate xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation"" xmlns:core=""using:C1.WinUI.Core""> 
                    <core:C1SVGIcon Source=""ms-appx:///C1.WinUI.Core/Icons/" + fileName + @"""/> 
                </DataTemplate>");
        }

        /// <summary>
        /// ./icons/close.svg
        /// </summary>
        public static DataTemplate Close { get; private set; } = CreateSVGIconTemplate("close.svg");

        /// <summary>
        /// ./icons/edit.svg
        /// </summary>
        public static DataTemplate Edit { get; private set; } = CreateSVGIconTemplate("edit.svg");

        /// <summary>
        /// ./icons/asterisk.svg
        /// </summary>
        public static DataTemplate Asterisk { get; private set; } = CreateSVGIconTemplate("asterisk.svg");


        /// <summary>
        /// ./icons/arrow-up.svg
        /// </summary>
        public static DataTemplate ArrowUp { get; private set; } = CreateSVGIconTemplate("arrow-up.svg");

        /// <summary>
        /// ./icons/arrow-down.svg
        /// </summary>
        public static DataTemplate ArrowDown { get; private set; } = CreateSVGIconTemplate("arrow-down.svg");

        /// <summary>
        /// ./icons/chevron-up.svg
        /// </summary>
        public static DataTemplate ChevronUp { get; private set; } = CreateSVGIconTemplate("chevron-up.svg");

        /// <summary>
        /// ./icons/chevron-down.svg
        /// </summary>
        public static DataTemplate ChevronDown { get; private set; } = CreateSVGIconTemplate("chevron-down.svg");

        /// <summary>
        /// ./icons/chevron-left.svg
        /// </summary>
        public static DataTemplate ChevronLeft { get; private set; } = CreateSVGIconTemplate("chevron-left.svg");

        /// <summary>
        /// ./icons/chevron-right.svg
        /// </summary>
        public static DataTemplate ChevronRight { get; private set; } = CreateSVGIconTemplate("chevron-right.svg");

        /// <summary>
        /// ./icons/triangle-north.svg
        /// </summary>
        public static DataTemplate TriangleNorth { get; private set; } = CreateSVGIconTemplate("triangle-north.svg");

        /// <summary>
        /// ./icons/triangle-north-east.svg
        /// </summary>
        public static DataTemplate TriangleNorthEast { get; private set; } = CreateSVGIconTemplate("triangle-north-east.svg");

        /// <summary>
        /// ./icons/triangle-east.svg
        /// </summary>
        public static DataTemplate TriangleEast { get; private set; } = CreateSVGIconTemplate("triangle-east.svg");

        /// <summary>
        /// ./icons/triangle-south-east.svg
        /// </summary>
        public static DataTemplate TriangleSouthEast { get; private set; } = CreateSVGIconTemplate("triangle-south-east.svg");

        /// <summary>
        /// ./icons/triangle-south.svg
        /// </summary>
        public static DataTemplate TriangleSouth { get; private set; } = CreateSVGIconTemplate("triangle-south.svg");

        /// <summary>
        /// ./icons/triangle-south-west.svg
        /// </summary>
        public static DataTemplate TriangleSouthWest { get; private set; } = CreateSVGIconTemplate("triangle-south-west.svg");

        /// <summary>
        /// ./icons/triangle-west.svg
        /// </summary>
        public static DataTemplate TriangleWest { get; private set; } = CreateSVGIconTemplate("triangle-west.svg");

        /// <summary>
        /// ./icons/triangle-north-west.svg
        /// </summary>
        public static DataTemplate TriangleNorthWest { get; private set; } = CreateSVGIconTemplate("triangle-north-west.svg");

        /// <summary>
        /// ./icons/triangle-up.svg
        /// </summary>
        public static DataTemplate TriangleUp { get; private set; } = CreateSVGIconTemplate("triangle-up.svg");

        /// <summary>
        /// ./icons/triangle-right-up.svg
        /// </summary>
        public static DataTemplate TriangleRightUp { get; private set; } = CreateSVGIconTemplate("triangle-right-up.svg");

        /// <summary>
        /// ./icons/triangle-right.svg
        /// </summary>
        public static DataTemplate TriangleRight { get; private set; } = CreateSVGIconTemplate("triangle-right.svg");

        /// <summary>
        /// ./icons/triangle-right-down.svg
        /// </summary>
        public static DataTemplate TriangleRightDown { get; private set; } = CreateSVGIconTemplate("triangle-right-down.svg");

        /// <summary>
        /// ./icons/triangle-down.svg
        /// </summary>
        public static DataTemplate TriangleDown { get; private set; } = CreateSVGIconTemplate("triangle-down.svg");

        /// <summary>
        /// ./icons/triangle-left-down.svg
        /// </summary>
        public static DataTemplate TriangleLeftDown { get; private set; } = CreateSVGIconTemplate("triangle-left-down.svg");

        /// <summary>
        /// ./icons/triangle-left.svg
        /// </summary>
        public static DataTemplate TriangleLeft { get; private set; } = CreateSVGIconTemplate("triangle-left.svg");

        /// <summary>
        /// ./icons/triangle-left-up.svg
        /// </summary>
        public static DataTemplate TriangleLeftUp { get; private set; } = CreateSVGIconTemplate("triangle-left-up.svg");

        /// <summary>
        /// ./icons/three-dots-horizontal.svg
        /// </summary>
        public static DataTemplate ThreeDotsHorizontal { get; private set; } = CreateSVGIconTemplate("three-dots-horizontal.svg");

        /// <summary>
        /// ./icons/three-dots-vertical.svg
        /// </summary>
        public static DataTemplate ThreeDotsVertical { get; private set; } = CreateSVGIconTemplate("three-dots-vertical.svg");

        /// <summary>
        /// Like the other icon properties, this is parsed eagerly when the type is first used. Its
        /// setter is internal rather than private, so code in this assembly can replace the
        /// template. If any of these static initializers throws, the runtime reports it as a
        /// TypeInitializationException on first access to the class.
        /// </summary>
        public static DataTemplate Funnel { get; internal set; } = CreateSVGIconTemplate("funnel.svg");

        /// <summary>
        /// Like Funnel, this has an internal setter, so this assembly can swap it for a different
        /// template.
        /// </summary>
        public static DataTemplate Gear { get; internal set; } = CreateSVGIconTemplate("gear.svg");

        /// <summary>
        /// ./icons/copy.svg
        /// </summary>
        public static DataTemplate Copy { get; private set; } = CreateSVGIconTemplate("copy.svg");

        /// <summary>
        /// ./icons/cut.svg
        /// </summary>
        public static DataTemplate Cut { get; private set; } = CreateSVGIconTemplate("cut.svg");

        /// <summary>
        /// ./icons/paste.svg
        /// </summary>
        public static DataTemplate Paste { get; private set; } = CreateSVGIconTemplate("paste.svg");

        /// <summary>
        /// ./icons/delete.svg
        /// </summary>
        public static DataTemplate Delete { get; private set; } = CreateSVGIconTemplate("delete.svg");

        /// <summary>
        /// ./icons/select-all.svg
        /// </summary>
        public static DataTemplate SelectAll { get; private set; } = CreateSVGIconTemplate("select-all.svg");

        /// <summary>
        /// ./icons/undo.svg
        /// </summary>
        public static DataTemplate Undo { get; private set; } = CreateSVGIconTemplate("undo.svg");
    }
}
