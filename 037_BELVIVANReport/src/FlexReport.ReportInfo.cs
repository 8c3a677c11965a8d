using System.ComponentModel;
using System.Reflection;
using BELVIVAN.Document.Serialization;
using BELVIVAN.Report.Legacy;
using SA = SmartAssembly.Attributes;

namespace BELVIVAN.Report
{
    /// <summary>
    /// Defines a report information that would appear in the document properties  
    /// such as the report title and author. The class also implements the 
    /// <see cref="INotifyPropertyChanged"/> interface to allow data binding.
    /// </summary>
    public class ReportInfo : IC1Serializable, INotifyPropertyChanged
    {
        #region fields
        /// <summary>
        /// Every field starts as an empty string, so the getters return empty and not null until a
        /// setter, import, load or AssignFrom stores null.
        /// </summary>
        string _author = string.Empty;
        string _title = string.Empty;
        string _subject = string.Empty;
        string _keywords = string.Empty;
        string _creator = string.Empty;
        #endregion fields

        #region Legacy serialization

        /// <summary>
        /// Imports the ReportInfo object from the specified XML node.
        /// </summary>
        /// <param name="node">The source XML node to import from.</param>
        internal void Import(XmlNodeWrapperBase node)
        {
            // Import writes the fields directly, so PropertyChanged is not raised and bound
            // listeners keep their old values until they read again.
            _author = Utils.ReadString(node, "Author", string.Empty);
            _title = Utils.ReadString(node, "Title", string.Empty);
            _subject = Utils.ReadString(node, "Subject", string.Empty);
            _keywords = Utils.ReadString(node, "Keywords", string.Empty);
            _creator = Utils.ReadString(node, "Creator", string.Empty);
        }

        [Obfuscation(Exclude = true)]
        [SA.DoNotObfuscate]
        internal bool ShouldSerialize()
        {
            // This is true if any one of the five values is non-empty, so a ReportInfo that holds
            // only null or empty strings is left out of the legacy output.
            return !string.IsNullOrEmpty(_author) ||
                   !string.IsNullOrEmpty(_title) ||
                   !string.IsNullOrEmpty(_subject) ||
                   !string.IsNullOrEmpty(_keywords) ||
                   !string.IsNullOrEmpty(_creator);
        }
        #endregion Legacy serialization

        #region object model

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the <see cref="INotifyPropertyChanged.PropertyChanged"/> event.
        /// </summary>
        /// <param name="propertyName">The name of the property that changed.</param>
        void OnPropertyChanged(string propertyName)
        {
            // The handler is read twice, so a listener that unsubscribes on another thread between
            // the check and the call can make the call fail with a null reference.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Returns a new DocumentInfo that have the same value as this ReportInfo.
        /// </summary>
        /// <returns>A new DocumentInfo that have the same value as this ReportInfo.</returns>
        internal Document.DocumentInfo ToDocumentInfo()
        {
            var docInfo = new Document.DocumentInfo
            {
                Author = Author,
                Title = Title,
                Subject = Subject,
                Creator = Creator
            };
            // Keywords goes through SetKeywordsAsText and not the initializer, so the text is
            // handed to DocumentInfo to convert into its own keyword form.
            docInfo.SetKeywordsAsText(Keywords);
            return docInfo;
        }

        /// <summary>
        /// Copies the value of the specified ReportInfo to this ReportInfo.
        /// </summary>
        /// <param name="source">The source ReportInfo to copy value from.</param>
        public void AssignFrom(ReportInfo source)
        {
            // The fields are copied without raising PropertyChanged, so bound views do not
            // refresh. A null source throws NullReferenceException.
            _author = source._author;
            _title = source._title;
            _subject = source._subject;
            _keywords = source._keywords;
            _creator = source._creator;
        }

        /// <summary>
        /// Clears all properties in this object.
        /// </summary>
        public void Clear()
        {
            // Like AssignFrom, this resets the fields with no change notice.
            _author = string.Empty;
            _title = string.Empty;
            _subject = string.Empty;
            _keywords = string.Empty;
            _creator = string.Empty;
        }

        /// <summary>
        /// Creates a copy of this ReportInfo instance.
        /// </summary>
        /// <returns>A copy of this ReportInfo instance.</returns>
        public ReportInfo Clone()
        {
            // The copy is shallow. Strings cannot change, so the copy is independent, but it also
            // carries the PropertyChanged delegate, so the original's subscribers get the clone's
            // change events too.
            return (ReportInfo) MemberwiseClone();
        }

        /// <summary>
        /// Returns a string that represents this ReportInfo.
        /// </summary>
        /// <returns> A string that represents this ReportInfo.</returns>
        public override string ToString()
        {
            // When the title is null or empty, a localized "none" text is shown instead of a
            // blank.
            if (!string.IsNullOrEmpty(_title))
                return _title;
            else
                return Strings.GetNoneInBrackets();
        }

        /// <summary>
        /// Gets or sets the name of the report author.
        /// </summary>
        [DefaultValue("")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public string Author
        {
            get { return _author; }
            set
            {
                // The ordinal string comparison skips notice when the value is the same. Changing
                // null to empty still counts as a change and raises the event.
                if (_author != value)
                {
                    _author = value;
                    OnPropertyChanged("Author");
                }
            }
        }

        /// <summary>
        /// Gets or sets the title of the report document that would appear in the 
        /// document properties.
        /// </summary>
        [DefaultValue("")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public string Title
        {
            get { return _title; }
            set
            {
                if (_title != value)
                {
                    _title = value;
                    OnPropertyChanged("Title");
                }
            }
        }

        /// <summary>
        /// Gets or sets the subject of the report document.
        /// </summary>
        [DefaultValue("")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public string Subject
        {
            get { return _subject; }
            set
            {
                if (_subject != value)
                {
                    _subject = value;
                    OnPropertyChanged("Subject");
                }
            }
        }

        /// <summary>
        /// Gets or sets the keywords of the report document.
        /// </summary>
        [DefaultValue("")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public string Keywords
        {
            get { return _keywords; }
            set
            {
                if (_keywords != value)
                {
                    _keywords = value;
                    OnPropertyChanged("Keywords");
                }
            }
        }

        /// <summary>
        /// Gets or sets the document creator that would appear in the document properties.
        /// </summary>
        [DefaultValue("")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public string Creator
        {
            get { return _creator; }
            set
            {
                if (_creator != value)
                {
                    _creator = value;
                    OnPropertyChanged("Creator");
                }
            }
        }
        #endregion object model

        #region IC1Serializable Members

        /// <summary>
        /// Only properties registered in s_PropsTable are written. Empty values are skipped, so
        /// they read back as the field default.
        /// </summary>
        void IC1Serializable.Serialize(C1WriterBase writer)
        {
            s_PropsTable.Serialize(writer, this);
        }

        void IC1Serializable.Deserialize(C1ReaderBase reader)
        {
            s_PropsTable.Deserialize(reader, this);
        }

        /// <summary>
        /// Every property is handled by the table, so there is nothing extra to read here.
        /// </summary>
        void IC1Serializable.ReadProp(C1ReaderBase reader)
        {
        }

        #endregion IC1Serializable Members

        #region props table
        /// <summary>
        /// One shared table serves every instance. It is built once when the type is first used,
        /// and it holds only delegates, not per-object state.
        /// </summary>
        static readonly PropsTable s_PropsTable = new PropsTable();
        class PropsTable : C1PropsTable<ReportInfo>
        {
            public PropsTable()
            {
                // Each entry pairs a key with a writer and a reader. The writer leaves null or
                // empty values out, and the reader sets the field directly without raising
                // PropertyChanged.
                RegisterProp(c_Author, 
                             (w, o) => w.WriteIfNotNullOrEmpty(c_Author, o._author), 
                             (r, o) => o._author = r.ReadString());
                
                RegisterProp(c_Title,
                             (w, o) => w.WriteIfNotNullOrEmpty(c_Title, o._title),
                             (r, o) => o._title = r.ReadString());
                
                RegisterProp(c_Subject,
                             (w, o) => w.WriteIfNotNullOrEmpty(c_Subject, o._subject),
                             (r, o) => o._subject = r.ReadString());
                
                RegisterProp(c_Keywords,
                             (w, o) => w.WriteIfNotNullOrEmpty(c_Keywords, o._keywords),
                             (r, o) => o._keywords = r.ReadString());
                
                RegisterProp(c_Creator,
                             (w, o) => w.WriteIfNotNullOrEmpty(c_Creator, o._creator),
                             (r, o) => o._creator = r.ReadString());
            }

            /// <summary>
            /// These keys are the stored property names. Renaming one breaks loading of data saved
            /// with the old name.
            /// </summary>
            internal const string c_Author = "Author";
            internal const string c_Title = "Title";
            internal const string c_Subject = "Subject";
            internal const string c_Keywords = "Keywords";
            internal const string c_Creator = "Creator";
        }
        #endregion props table
    }
}
