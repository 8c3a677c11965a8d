using System;

using C1.FenleVel.Export;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.ComponentModel;
using C1.Win.Localization;
namespace C1.FenleVel.Export
{
    /// <summary>
	/// Abstract base class for exporters. 
	/// </summary>
	public abstract class ExportProvider
	{

        /// <summary>
        /// Determines whether an object can be exported.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object"/> to be exported.</param>
        /// <returns><c>true</c> if an object can be exported, otherwise <c>false</c>.</returns>
        public abstract bool CanExportObject(object obj);


        /// <summary>
        /// Determines whether a type can be exported.
        /// </summary>
        /// <param name="documentType">The <see cref="System.Type"/> to be exported.</param>
        /// <returns><c>true</c> if a type can be exported, otherwise <c>false</c>.</returns>
        public abstract bool CanExportType(Type documentType);

        
        /// <summary>
        /// Determines whether a range can be exported.
        /// </summary>
        /// <param name="range">
        /// A <see cref="OutputRangeTypeEnum"/> value to be exported.
        /// </param>
        /// <returns>
        /// <c>true</c> if a range can be exported, otherwise <c>false</c>.
        /// </returns>
        public virtual bool CanExportRange(OutputRangeTypeEnum range)
        {
            // The base provider accepts only the whole document; providers that can export page
            // lists or ranges override this.
            return range == OutputRangeTypeEnum.All;
        }


        /// <summary>
        /// Creates a new instance of the <see cref="Exporter"/> class.
        /// </summary>
        /// <returns>
        /// A <b>Exporter</b> object.
        /// </returns>
        public abstract Exporter NewExporter();

        /// <summary>
        /// Gets a name of the export format this provider exports (e.g. "RTF").
        /// </summary>
        public abstract string FormatName { get; }


        /// <summary>
        /// Gets a string that is used to obtain a localized export format name
        /// for the <see cref="FormatName"/> via <see cref="Strings.Export"/>[<see cref="FormatKey"/>].
        /// </summary>
        public virtual string FormatKey
        {
            get
            {
                // Defaults to the runtime class name, so each derived provider gets its own
                // localization key without overriding.
                return GetType().Name;
            }
        }


        /// <summary>
        /// Gets a default filename extension (e.g. ".rtf").
        /// </summary>
        public abstract string DefaultExtension { get; }


        /// <summary>
        /// Gets a preferred ordinal value for an exporter, which is used to sort export providers
        /// in save dialogs.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual int PreferredOrdinal 
        { 
            get
            {
                // Int32.MaxValue sorts providers that do not override this after every provider
                // that does.
                return Int32.MaxValue;
            }
        }


        /// <summary>
        /// <c>true</c> if a provider supports export to stream.
        /// </summary>
        public virtual bool CanExportToStream 
        { 
            get 
            {
                return false;
            }
        }


        /// <summary>
        /// Gets a value indicating whether the provider is capable of showing options.
        /// </summary>
        public virtual bool CanShowOptions
        {
            get
            {
                // Options are offered by default; a provider returns false to skip the dialog
                // entirely, and ShowOptionsDialog then returns false without showing a form.
                return true;
            }
        }


        /// <summary>
        /// Gets a type of a default options form. A form must contain all the controls specified in
        /// the <see cref="ExportOptionsFormBase"/> class and behave properly. For example, if the user
        /// unchecks the "pages" radio button, radio buttons for the "page list" and "page range", 
        /// which should also be include into the form, should be disabled; from the other hand,
        /// if the user checks the "pages" radio button, only the chosen one of the "page list" and
        /// "page range" buttons should be enabled.
        /// </summary>
        /// <remarks>
        /// If the value is not derived from the <see cref="DefaultExportOptionsForm"/> class,
        /// <see cref="Exporter.ShowOptions"/> is set to <c>false</c>.
        /// </remarks>
        public virtual Type DefaultOptionsFormClass
        {
            get
            {
                // OptionsFormClass accepts only types assignable to this value, so any custom
                // options form must derive from it.
                return typeof(DefaultExportOptionsForm);
            }
        }


        /// <summary>
        /// Gets a flag indicating which document's info field are supported by the exporter.
        /// Refer to the <see cref="DocumentInfoFields"/> enumeration for the list of possible values.
        /// If the <see cref="Exporter.DocumentInfo"/> property is not <c>null</c>, and the 
        /// <see cref="SupportedDocumentInfoFields"/> property is not zero, 
        /// <see cref="Exporter.DocumentInfo"/> is passed to and exporter.
        /// </summary>
        public virtual DocumentInfoFields SupportedDocumentInfoFields
        {
            get
            {
                // With None the exporter never copies its DocumentInfo back into the print
                // document after the options dialog.
                return DocumentInfoFields.None;
            }
        }


        /// <summary>
        /// Gets or sets a value indicating whether the exporter shows export result by default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool PreviewOutputFileByDefault
        {
            get
            {
                // The base provider asks for the saved file to be opened by default.
                return true;
            }
        }

        /// <summary>
        /// Gets a value that indicates whether the document needs to be generated.
        /// </summary>
        protected internal abstract bool ShouldEnsureGeneratedDocument
        {
            // When true, Export calls EnsureGeneratedDocument before the options dialog so page
            // counts and ranges reflect generated content.
            get;
        }
	}
}
