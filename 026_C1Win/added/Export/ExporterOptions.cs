using System;
using System.ComponentModel;
using C1.FenleVel.Export;

namespace C1.Win.FenleVel
{
    // The options of one export format in the preview's ExportOptions, in no part: written from its callers
    // (ExportOptions.cs, FenleVelFileActions.FileSave): whether the format is offered, the options form's class name,
    // whether the options are shown and the file opened after export; serialized only when changed.

    /// <summary>The preview's options of one export format.</summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ExporterOptions
    {
        private const bool def_enabled = true;
        private const bool def_showOptions = true;
        private const bool def_preview = true;

        private ExportProvider _exportProvider;
        private bool _enabled = def_enabled;
        private string _optionsDialogClassName = string.Empty;
        private bool _showOptions = def_showOptions;
        private bool _preview = def_preview;

        /// <summary>Options to be filled by deserialization (FormatKey names the format).</summary>
        public ExporterOptions()
        {
        }

        public ExporterOptions(ExportProvider exportProvider)
        {
            _exportProvider = exportProvider;
        }

        /// <summary>The format's provider.</summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ExportProvider ExportProvider
        {
            get { return _exportProvider; }
        }

        /// <summary>The key of the format (saved in place of the provider; setting it finds the registered provider).</summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string FormatKey
        {
            get { return _exportProvider == null ? string.Empty : _exportProvider.FormatKey; }
            set { _exportProvider = ExportProviders.RegisteredProviders.FindExportProviderByFormatKey(value); }
        }

        /// <summary>Whether the format is offered to the user.</summary>
        [DefaultValue(def_enabled)]
        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        /// <summary>The class name of the options form shown before export (empty: the exporter's own).</summary>
        [DefaultValue("")]
        public string OptionsDialogClassName
        {
            get { return _optionsDialogClassName; }
            set { _optionsDialogClassName = value ?? string.Empty; }
        }

        /// <summary>Whether the options form is shown before export.</summary>
        [DefaultValue(def_showOptions)]
        public bool ShowOptions
        {
            get { return _showOptions; }
            set { _showOptions = value; }
        }

        /// <summary>Whether the written file is opened after export.</summary>
        [DefaultValue(def_preview)]
        public bool Preview
        {
            get { return _preview; }
            set { _preview = value; }
        }

        /// <summary>Takes the settings of <paramref name="source"/> (not its provider).</summary>
        public void AssignFrom(ExporterOptions source)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            _enabled = source._enabled;
            _optionsDialogClassName = source._optionsDialogClassName;
            _showOptions = source._showOptions;
            _preview = source._preview;
        }

        /// <summary>Whether any setting differs from its default.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal bool ShouldSerialize()
        {
            return _enabled != def_enabled || _optionsDialogClassName.Length != 0 || _showOptions != def_showOptions || _preview != def_preview;
        }

        /// <summary>Sets every setting back to its default.</summary>
        public void Reset()
        {
            _enabled = def_enabled;
            _optionsDialogClassName = string.Empty;
            _showOptions = def_showOptions;
            _preview = def_preview;
        }

        public override string ToString()
        {
            return _exportProvider == null ? string.Empty : _exportProvider.FormatName;
        }
    }
}
