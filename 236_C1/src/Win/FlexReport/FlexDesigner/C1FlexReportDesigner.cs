/*
 * Declares types shared across the report designer, with no method bodies. They include enums for
 * caption visibility, hit-test regions, mouse actions and ruler resets. The service interfaces let
 * designer parts reach reports, picture and script editors, settings storage, themes, tooltips,
 * subreport navigation and Direct2D render resources. A struct groups the pixel rectangles and
 * borders used when drawing one element.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Drawing;
using System.Security;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Collections;
using System.Security.Cryptography;
using System.Windows.Forms.Design;
using Microsoft.Win32;
using C1.Win.CalviNix;

namespace C1.Win.FlexReport.FlexDesigner
{
    public enum AutoOnOff
    {
        Auto,
        On,
        Off
    }

    /// <summary>
    /// The value type of IRenderResourcesProvider.CaptionsVisibility.
    /// </summary>
    public enum CaptionsVisibility
    {
        Section,
        All,
        Hairline,
        Hidden
    }

    //---------------------------------------------------------------------
    #region ** HitTestArea
    internal enum HitTestArea
    {
        /// <summary>
        /// Regions a hit test can report. They range from rulers, the report selector and collapse
        /// buttons to band captions, band bodies and bricks. None and EmptyArea are separate
        /// values.
        /// </summary>
        None,
        ReportSelector,
        RulerHorz,
        RulerVert,
        LeftIndicatorMargin,
        SectionCollapseButton,
        BandCollapseButton,
        BandCaption,
        BandBody,
        Brick,
        EmptyArea
    }
    #endregion

    //---------------------------------------------------------------------
    #region ** Services
    #region ** IDirtyStateService

    public interface IDirtyStateService
    {
        bool IsDirty { get; }
    }

    #endregion

    #region ** IGetReportsService

    /// <summary>
    /// Exposes one current report alongside an enumerable list of reports.
    /// </summary>
    public interface IGetReportsService
    {
        C1FlexReport Report { get; }
        IEnumerable<C1FlexReport> GetReportList();
        
    }
    #endregion

    #region ** IPictureHolderEditorService

    public interface IPictureHolderEditorService
    {
        /// <summary>
        /// Returns a bool and hands back the edited value through result. allowExpressions is
        /// passed in by the caller.
        /// </summary>
        bool EditPictureHolder(object propOwner, string propName, object value, bool allowExpressions, out object result);
    }
    #endregion

    #region ** IScriptValueListItem

    public interface IScriptValueListItem
    {
        bool IsScriptEditor { get; }
        bool IsLabel { get; }
        bool IsValue { get; }
        bool IsExpression { get; }
        string Text { get; }
        string DisplayText { get; }
    }
    #endregion

    #region ** IScriptValueListService

    public interface IScriptValueListService
    {
        /// <summary>
        /// Both methods add entries to a list the caller supplies rather than returning a new one.
        /// imageFieldsToo is passed as a flag.
        /// </summary>
        void FillListWithFields(IList list, C1FlexReport report, DataSource ds, ScriptEditorContextKind contextKind, bool imageFieldsToo);
        void FillListWithSortDirections(IList list);
    }
    #endregion

    #region ** IScriptEditorService

    public enum ScriptEditorContextKind
    {
        DataHandler,
        ReportScript,
        DataView,
        MetaView
    }

    /// <summary>
    /// One overload names the target by owner object and property name. The other takes the
    /// standard ITypeDescriptorContext, which carries the instance and property descriptor of a
    /// design-time edit.
    /// </summary>
    public interface IScriptEditorService
    {
        bool EditScript(C1FlexReport report, string dataSourceName, ScriptEditorContextKind contextKind, object propertyOwner, string propertyName, string displayName, bool isExpression, out object result);
        bool EditScript(C1FlexReport report, string dataSourceName, ScriptEditorContextKind contextKind, ITypeDescriptorContext typeDescriptorContext, string displayName, bool isExpression, out object result);
    }
    #endregion

    #region ** IRenderResourcesProvider

    /// <summary>
    /// Groups the Direct2D, DirectWrite and WIC objects needed for drawing with the layout values:
    /// content width, top-left offset, zoom factor, image store and caption visibility.
    /// </summary>
    public interface IRenderResourcesProvider
    {
        C1.Util.DX.Direct2D.Device D2DDevice { get; }
        C1.Util.DX.DirectWrite.Factory DWFactory { get; }
        C1.Util.DX.Direct2D.SolidColorBrush SolidBrush { get; }
        C1.Util.DX.Direct2D.Factory D2DFactory { get; }
        C1.Util.DX.WIC.ImagingFactory2 ImagingFactory { get; }
        C1.Util.DX.Direct2D.StrokeStyleProperties D2DStrokeStyleProperties { get; }
        C1.Util.DX.Direct2D.StrokeStyle D2DStrokeStyle { get; }
        C1.Util.DX.Direct2D.DeviceContext D2DDeviceContext { get; }
        float ContentWidth { get; }
        C1.Util.DX.Point2F TopLeftOffset { get; }
        float ZoomFactor { get; }
        ImageStore ImageStore { get; }
        CaptionsVisibility CaptionsVisibility { get; }
    }
    #endregion

    #region ** IThemeService

    public interface IThemeService
    {
        string Theme { get; }

        C1.Win.C1Themes.C1Theme CachedTheme { get; }
    }
    #endregion

    #region ** IISettingsPersisterService

    public interface ISettingsPersisterService
    {
        void SaveObject(string name, object obj);
        /// <summary>
        /// Returns void and takes an existing object, so loading fills that instance rather than
        /// creating one. SaveValue and LoadValue handle plain strings by name.
        /// </summary>
        void LoadObject(string name, object obj);
        void SaveValue(string name, string value);
        string LoadValue(string name);
    }
    #endregion

    #region ** ISubreportDesignService

    public interface ISubreportDesignService
    {
        /// <summary>
        /// Overloads for a SubreportField or a general Field as the master.
        /// </summary>
        void LinkSubreport(SubreportField masterField);
        void LinkSubreport(Field masterField);
        void GoToSubreport(C1FlexReport subReport);
    }
    #endregion

    #region ** ITooltipService

    public interface ITooltipService
    {
        /// <summary>
        /// Tooltip text is set, read and cleared per control.
        /// </summary>
        void SetToolTip(Control control, string text);
        string GetToolTip(Control control);
        void ClearToolTip(Control control);
    }
    #endregion
    #endregion

    //---------------------------------------------------------------------
    #region ** misc

    public enum MouseMoveAction
    {
        /// <summary>
        /// Eight resize values cover every edge and corner handle, plus moving a selection and
        /// drawing a new field.
        /// </summary>
        None,
        ResizeTopLeft,
        ResizeTop,
        ResizeTopRight,
        ResizeRight,
        ResizeBottomRight,
        ResizeBottom,
        ResizeBottomLeft,
        ResizeLeft,
        Move,
        CreateField
    }
    //==========================================
    internal enum SidesEnum
    { 
        /// <summary>
        /// Explicit values fix the order clockwise, starting from the left side.
        /// </summary>
        Left   = 0,
        Top    = 1,
        Right  = 2,
        Bottom = 3,
    };
    //---------------------------------
    internal struct VisualDrawParams
    {
        public Interop.Rect BoundsPx;
        /// <summary>
        /// Nullable, so an element can be drawn without parent bounds. The other rectangles are
        /// always present.
        /// </summary>
        public Interop.Rect? ParentBoundsPx;
        public Interop.Rect BackgroundBoundsPx;
        public Interop.Rect ContentBoundsPx;
        public C1.Win.C1Document.BorderParams Borders;
    }

    public enum TopCaptionVisibility
    {
        Visible,
        Hairline,
        Hidden
    }
    public enum VerticalRulerResetMode
    {
        None,
        Section,
        SubSection
    }

    #endregion
}
