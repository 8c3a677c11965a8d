// WinForms editor classes that no part holds, written from their callers: the text editor contract
// (ColoredRichTextBox implements it; 097's WPF copy works on WPF text pointers), the data source
// wrapper of C1ExpressionEditor, and the editor theme whose styles EditorThemeProvider fills.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.ExpressionEditor.Engine;
using C1.Framework;
using C1.Win.Themes;

namespace C1.Win.ExpressionEditor.UI
{
    internal delegate void WordLocationEventHandler(object sender, WordLocationEventArgs e);

    internal interface IExpressionTextEditor
    {
        string Text { get; set; }
        Point Location { get; set; }
        int SelectionStart { get; set; }
        int SelectionLength { get; set; }
        bool Enabled { get; set; }
        bool Focused { get; }
        bool EnableSelection { get; set; }
        RightToLeft RightToLeft { get; }
        Rectangle ClientRectangle { get; }
        SuperTooltipElement ToolTipError { get; }
        SuperTooltipElement ToolTipDescription { get; }

        event KeyEventHandler KeyDown;
        event KeyPressEventHandler KeyPress;
        event EventHandler LostFocus;
        event EventHandler RightToLeftChanged;
        event EventHandler TextChanged;
        event MouseEventHandler MouseMove;
        event MouseEventHandler MouseDown;
        event WordLocationEventHandler WordMouseEnter;
        event EventHandler WordMouseLeave;

        Form FindForm();
        Point PointToScreen(Point point);
        Graphics CreateGraphics();
        void Invalidate();
        void ApplyTextStyle(SyntaxTextStyle style, int pos, int length);
        int GetBaselineOffset(int pos);
        int GetCharIndexFromPosition(Point pt);
        Point GetPositionFromCharIndex(int index);
        Point GetBottomCharPosition(int index);
        void ShowErrorToolTip(ErrorInfo error, int index);
        void ShowDescriptionToolTip(ExpressionItem item, int index);
        void ShowDescriptionToolTip(ExpressionItem item, int index, int argNum);
    }

    /// <summary>The editor's styles: editor, error bar, tool tip, completion popup and its items, syntax colours.</summary>
    public class ExpressionEditorTheme : BaseStyle
    {
        internal ExpressionEditorTheme(EditorThemeProvider provider)
            : base(provider)
        {
            Root = "C1ExpressionEditor\\C1ExpressionEditorStyles";
            Editor = new EditorElementStyle();
            ErrorBar = new EditorElementStyle();
            Tooltip = new EditorElementStyle();
            Popup = new EditorElementStyle();
            PopupItem = new PopupItemStyle();
            SyntaxStyles = new SyntaxStyles();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public EditorElementStyle Editor { get { return (EditorElementStyle)GetProperty("Editor"); } set { SetProperty(value, "Editor"); } }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public EditorElementStyle ErrorBar { get { return (EditorElementStyle)GetProperty("ErrorBar"); } set { SetProperty(value, "ErrorBar"); } }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public EditorElementStyle Tooltip { get { return (EditorElementStyle)GetProperty("Tooltip"); } set { SetProperty(value, "Tooltip"); } }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public EditorElementStyle Popup { get { return (EditorElementStyle)GetProperty("Popup"); } set { SetProperty(value, "Popup"); } }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public PopupItemStyle PopupItem { get { return (PopupItemStyle)GetProperty("PopupItem"); } set { SetProperty(value, "PopupItem"); } }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public SyntaxStyles SyntaxStyles { get { return (SyntaxStyles)GetProperty("SyntaxStyles"); } set { SetProperty(value, "SyntaxStyles"); } }
    }

    /// <summary>Box style of an editor part with its text colour.</summary>
    public class EditorElementStyle : BasePropStyle
    {
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual Color ForeColor { get { return (Color)GetProperty("ForeColor"); } set { SetProperty(value, "ForeColor"); } }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual Font Font { get { return (Font)GetProperty("Font"); } set { SetProperty(value, "Font"); } }
    }

    /// <summary>A completion popup item with its hot and selected states.</summary>
    public class PopupItemStyle : EditorElementStyle
    {
        internal PopupItemStyle()
        {
            Hot = new PopupItemStateStyle();
            Selected = new PopupItemStateStyle();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public PopupItemStateStyle Hot { get { return (PopupItemStateStyle)GetProperty("Hot"); } set { SetProperty(value, "Hot"); } }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public PopupItemStateStyle Selected { get { return (PopupItemStateStyle)GetProperty("Selected"); } set { SetProperty(value, "Selected"); } }

        public override bool ApplyToStyle(Style dst)
        {
            base.ApplyToStyle(dst);
            if (dst.Hot == null)
                dst.Hot = new Style();
            Hot.ApplyToStyle(dst.Hot);
            return true;
        }
    }

    public class PopupItemStateStyle : BaseItemStyle
    {
    }

    /// <summary>Colours of the highlighted tokens and of the error underline.</summary>
    public class SyntaxStyles : BaseStyle
    {
        internal SyntaxStyles()
        {
            Constant = new SyntaxTextStyle();
            Field = new SyntaxTextStyle();
            Function = new SyntaxTextStyle();
            Integer = new SyntaxTextStyle();
            Operator = new SyntaxTextStyle();
            String = new SyntaxTextStyle();
        }

        public Color Underline { get { return (Color)GetProperty("Underline"); } set { SetProperty(value, "Underline"); } }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public SyntaxTextStyle Constant { get { return (SyntaxTextStyle)GetProperty("Constant"); } set { SetProperty(value, "Constant"); } }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public SyntaxTextStyle Field { get { return (SyntaxTextStyle)GetProperty("Field"); } set { SetProperty(value, "Field"); } }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public SyntaxTextStyle Function { get { return (SyntaxTextStyle)GetProperty("Function"); } set { SetProperty(value, "Function"); } }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public SyntaxTextStyle Integer { get { return (SyntaxTextStyle)GetProperty("Integer"); } set { SetProperty(value, "Integer"); } }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public SyntaxTextStyle Operator { get { return (SyntaxTextStyle)GetProperty("Operator"); } set { SetProperty(value, "Operator"); } }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public SyntaxTextStyle String { get { return (SyntaxTextStyle)GetProperty("String"); } set { SetProperty(value, "String"); } }
    }

    /// <summary>Fore and back colour of one kind of token; empty colours keep the editor's.</summary>
    public class SyntaxTextStyle : BaseStyle
    {
        internal static readonly SyntaxTextStyle Empty = new SyntaxTextStyle { ForeColor = Color.Empty, BackColor = Color.Empty };

        public Color ForeColor { get { return (Color)GetProperty("ForeColor"); } set { SetProperty(value, "ForeColor"); } }
        public Color BackColor { get { return (Color)GetProperty("BackColor"); } set { SetProperty(value, "BackColor"); } }
    }

    internal static class StyleExtensions
    {
        /// <summary>The framework style this theme style gives.</summary>
        internal static Style GetStyle(this BaseC1FrameworkStyle style)
        {
            var result = new Style();
            style.ApplyToStyle(result);
            return result;
        }
    }
}

namespace C1.Win.ExpressionEditor
{
    /// <summary>Holds DataSource and DataMember of the editor and gives the engine the list they name.</summary>
    internal class ExpressionEditorDataSource : IDisposable
    {
        private readonly C1ExpressionEditor _owner;
        private object _dataSource;
        private string _dataMember = string.Empty;

        public ExpressionEditorDataSource(C1ExpressionEditor owner)
        {
            _owner = owner;
        }

        public object DataSource
        {
            get { return _dataSource; }
            set
            {
                if (_dataSource != value)
                {
                    _dataSource = value;
                    RefreshData();
                }
            }
        }

        public string DataMember
        {
            get { return _dataMember; }
            set
            {
                if (_dataMember != (value ?? string.Empty))
                {
                    _dataMember = value ?? string.Empty;
                    RefreshData();
                }
            }
        }

        public void RefreshData()
        {
            _owner.Model.DataSource = _dataSource == null ? null : ListBindingHelper.GetList(_dataSource, _dataMember);
        }

        public void Dispose()
        {
            _dataSource = null;
        }
    }
}

namespace C1.Win.Editor { }
namespace C1.Win.Themes.Editor { }
namespace C1.Win.Util { }

namespace C1.Win.ExpressionEditor.UI
{
    internal partial class EditorThemeProvider
    {
        // The theme parts by the names the editor's change handler tells apart.
        public ExpressionEditorTheme EditorTheme => CurrentTheme;
        public EditorElementStyle Editor => CurrentTheme.Editor;
        public EditorElementStyle Tooltip => CurrentTheme.Tooltip;
        public EditorElementStyle ErrorBar => CurrentTheme.ErrorBar;
        public EditorElementStyle Popup => CurrentTheme.Popup;
        public PopupItemStyle PopupItem => CurrentTheme.PopupItem;
        public Color Underline => CurrentTheme.SyntaxStyles.Underline;
    }
}

namespace C1.ExpressionEditor.Model
{
    using System.Reflection;
    using C1.ExpressionEditor.Engine;

    internal static class ExpressionEditorModelExtensions
    {
        /// <summary>
        /// Gives the model the engine and lexer of <paramref name="prototype"/> (an editor of a collection
        /// takes its prototype's custom engine). The engine source shared with the WPF editor keeps the
        /// pair private, so it is read from its fields.
        /// </summary>
        internal static void SetEngine(this ExpressionEditorModel model, ExpressionEditorModel prototype)
        {
            const BindingFlags f = BindingFlags.Instance | BindingFlags.NonPublic;
            object engineModel = typeof(ExpressionEditorModel).GetField("_engine", f).GetValue(prototype);
            model.SetEngine((IEngine)typeof(EngineModel).GetField("_engine", f).GetValue(engineModel),
                (IExpressionLexer)typeof(EngineModel).GetField("_expressionLexer", f).GetValue(engineModel));
        }
    }
}
