// The state of 217's full print document that its partials (src/FenleVel/C1PrintDocument.cs, .PublicMembers.cs)
// read and no part holds: the fields InitDocument sets up and Clear resets, the script and flag hooks they call, the
// property ids of its binary form and the keyboard actions of its input fields.
// This engine runs no document scripts: the scripts are held (and saved) as text, no script engine is made.
using System;
using System.Collections;
using System.ComponentModel;
using C1.FenleVel.DataBinding;
using C1.FenleVel.Scripting;

namespace C1.FenleVel
{
    public partial class C1PrintDocument
    {
        /// <summary>The registry value under which "don't show again" of the no-printers warning is kept.</summary>
        private const string c_RegKeyDisableNoPrintersWarning = "DisableNoPrintersWarning";

        private Utils.FC _fc;
        private WarningCollection _warnings;
        private ProgressObjectInfoCollection _progressObjs;
        private DocumentHeader _header;
        private DocumentFooter _footer;
        private DocumentOverlay _overlay;
        private DocumentWatermark _waterMark;
        private C1PageCollection _pages;
        private PageLayout _currentPageLayout;
        private PageLayout _savedCurrentPageLayout;
        private PageLayout _renderObjectPageLayout;
        private PageLayout _userPageLayout;
        private Hashtable _renderObjectPageLayoutsStack;
        private ScriptingOptions _scriptingOptions;
        private CompatibilityOptions _compatibilityOptions;
        private FontProcessingOptions _fontProcessingOptions;
        private SystemTagCollection _systemTags;
        private DocumentFontCollection _documentFonts;
        private EmbeddedFontCollection _embeddedFonts;
        private C1DataSchema _dataSchema;
        private FormsKeyActionTabEnum _formsKeyActionTab;
        private FormsKeyActionEnterEnum _formsKeyActionEnter;
        private ArrayList _additionalObjects;
        private string _documentStartingScript;
        private string _documentEndedScript;
        private string _pageConfigureScript;
        private string _errorScript;
        private object _userData;

        /// <summary>The namespaces and assemblies of the document's scripts (held; this engine runs no scripts).</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ScriptingOptions ScriptingOptions
        {
            get { return _scriptingOptions; }
        }

        /// <summary>This engine runs no document scripts: no script engine is made for the scripts the document holds.</summary>
        private void CreateScriptEngine()
        {
        }

        /// <summary>
        /// Documents of format versions before 2.0 kept no reflowable flag (the flag word read from them has it off):
        /// such a document is reflowable, as the default is.
        /// </summary>
        private void FixReflowableFlag(C1FormatVersion formatVersion)
        {
            if (formatVersion != null && formatVersion.FormatVersion != null && formatVersion.FormatVersion.Major < 2)
                SetFlag(c_flgReflowable, true);
        }

        /// <summary>Adds the fragments of <paramref name="fragments"/> and all their children to <paramref name="count"/>.</summary>
        private static void CalcFragments(IList fragments, ref int count)
        {
            foreach (RenderFragment fragment in fragments)
            {
                count++;
                if (fragment.Children != null)
                    CalcFragments(fragment.Children, ref count);
            }
        }

        /// <summary>The document cannot be changed while it generates.</summary>
        private void CheckNotGenerating()
        {
            if (BusyState == BusyStateEnum.Generating)
                throw new InvalidOperationException(Strings.C1PrintDocument.Errors.DocumentIsGenerating);
        }

        /// <summary>Forgets the pages the layout made (see C1PageCollection.Clear).</summary>
        internal void DropLayoutPages()
        {
            _layoutPages = null;
        }

        private bool ShouldSerializeAdditionalObjects()
        {
            return _additionalObjects != null && _additionalObjects.Count > 0;
        }

        /// <summary>The second half of the progress information of a render object (src/FenleVel/AutoUpdater.cs).</summary>
        private partial class ProgressObjectInfo
        {
            public RenderObject RenderObject;
            public int LastFragmentCount;
        }
    }

    /// <summary>The property ids of the document's binary (.c1db) form.</summary>
    internal static class C1DocumentSerializable
    {
        internal const int
            c_pidDocumentInfo = 10,
            c_pidPageLayouts = 11,
            c_pidStacking = 12,
            c_pidDefaultUnit = 13,
            c_pidResolvedUnit = 14,
            c_pidTags = 15,
            c_pidStyle = 17,
            c_pidTagOpenParen = 18,
            c_pidTagCloseParent = 19,
            c_pidEscapeString = 20,
            c_pidEmfType = 21,
            c_pidFlags = 22,
            c_pidMaxPages = 23,
            c_pidTagsInputDialogClassName = 24,
            c_pidUsageInfo = 27,
            c_pidDocumentStartingScript = 28,
            c_pidDocumentEndedScript = 29,
            c_pidPageConfigureScript = 30,
            c_pidErrorScript = 31,
            c_pidPages = 33,
            c_pidDataSchema = 34,
            c_pidScriptingOptions = 35,
            c_pidCompatibilityOptions = 36,
            c_pidFormsKeyActionTab = 37,
            c_pidFormsKeyActionEnter = 38,
            c_pidFormsStyle = 39,
            c_pidDocumentFragments = 40,
            c_pidFontProcessingOptions = 41,
            c_pidCreationDevice = 42,
            c_pidCreationPrinterName = 43;
    }

    /// <summary>What the Tab key does in the document's input fields.</summary>
    public enum FormsKeyActionTabEnum
    {
        /// <summary>Tab leaves the fields of the document.</summary>
        ExitFormOnPressTab,
        /// <summary>Tab moves to the next field, past the last one out of the document.</summary>
        MoveAccrossDocOut,
    }

    /// <summary>What the Enter key does in the document's input fields.</summary>
    public enum FormsKeyActionEnterEnum
    {
        /// <summary>The field handles Enter itself.</summary>
        Default,
        /// <summary>Enter does nothing.</summary>
        None,
    }

    /// <summary>The warnings the document collects while it generates.</summary>
    public class WarningCollection : CollectionBase
    {
    }
}

namespace C1.FenleVel.Serialization
{
    /// <summary>A zipped (.c1dx) document's package does not have the parts of a document.</summary>
    public class ZipStructureException : Exception
    {
        public ZipStructureException(string message)
            : base(message)
        {
        }
    }
}
