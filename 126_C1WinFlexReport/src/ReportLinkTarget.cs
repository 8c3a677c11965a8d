using System;
using System.ComponentModel;

using C1.Win.C1Document;
using C1.Win.C1Document.Serialization;

namespace C1.Win.FlexReport
{
    #region ReportLinkTargetBase
    /// <summary>
    /// Serves as an abstract base class for classes providing hyperlink targets.
    /// </summary>
    public abstract class ReportLinkTargetBase : ICloneableObject, IScriptContextProvider, IC1Serializable
    {
        #region Private fields
        IScriptContextProvider _owner;
        #endregion

        #region Internal abstract members
        internal abstract bool ShouldSerialize();
        internal abstract IC1PropsTable GetPropsTable();
        internal abstract void ResetValue();
        internal abstract void BeforeRender();
        internal abstract void AfterRender();
        #endregion

        #region Internal methods
        internal abstract ReportLinkTargetBase CreateSame();
        #endregion

        #region Virtual methods
        internal virtual void Serialize(C1WriterBase writer)
        {
            GetPropsTable().Serialize(writer, this);
        }
        internal virtual void Deserialize(C1ReaderBase reader)
        {
            GetPropsTable().Deserialize(reader, this);
        }


        internal void OnPropertyChanged()
        {
            if (_owner != null)
            {
                _owner.OnChanged(this);
            }
        }
        #endregion

        #region Static methods
        /// <summary>
        /// Keeps dst's owner when the type changes, so notifications still reach the same parent;
        /// when the types match, dst keeps its own instance and only its values are copied.
        /// </summary>
        internal static void Assign(ref ReportLinkTargetBase dst, ReportLinkTargetBase src)
        {
            if (dst.GetType() != src.GetType())
            {
                IScriptContextProvider owner = dst._owner;
                // CreateSame yields a blank instance; AssignFrom then fills it from src.
                dst = src.CreateSame();
                dst._owner = owner;
            }
            dst.AssignFrom(src);
        }
        #endregion


        internal IScriptContextProvider Owner
        {
            get { return _owner; }
            set { _owner = value; }
        }
        /// <summary>
        /// Updates the state of the fields to be equal to the specified <see cref="ReportLinkTargetBase"/>.
        /// </summary>
        /// <param name="source">The link target to copy from.</param>
        public virtual void AssignFrom(ReportLinkTargetBase source)
        {
        }

        #region ICloneableObject
        object ICloneableObject.CreateSame()
        {
            return CreateSame();
        }

        void ICloneableObject.AssignFrom(object source)
        {
            AssignFrom((ReportLinkTargetBase)source);
        }
        #endregion

        #region IScriptContextProvider
        ScriptEngine.ReportScriptContextBase IScriptContextProvider.ScriptContext
        {
            get
            {
                return (_owner != null) ? _owner.ScriptContext : null;
            }
        }

        void IScriptContextProvider.OnChanged(object sender)
        {
            OnPropertyChanged();
        }
        #endregion

        #region IC1Serializable
        void IC1Serializable.Serialize(C1WriterBase writer)
        {
            GetPropsTable().Serialize(writer, this);
        }

        void IC1Serializable.Deserialize(C1ReaderBase reader)
        {
            GetPropsTable().Deserialize(reader, this);
        }

        void IC1Serializable.ReadProp(C1ReaderBase reader) { }

        internal class PropsTable<T> : C1PropsTable<T> where T : ReportLinkTargetBase
        {
        }
        #endregion
    }

    #endregion

    #region ReportLinkTargetBookmark
    /// <summary>
    /// Serves as a hyperlink target in a <see cref="C1.Win.C1Document.C1Document"/> representing a bookmark within the current report.
    /// </summary>
    /// <remarks>
    /// A bookmark must be attached to objects in a report
    /// using <see cref="C1.Win.FlexReport.ReportField.Bookmark"/> property.
    /// </remarks>
    public class ReportLinkTargetBookmark : ReportLinkTargetBase, IReportParameterValuesOwner
    {
        #region Private fields
        ScriptStringValue _bookmark;
        C1FlexReport _report;
        ReportParameterValues _parameterValues;
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportLinkTargetBookmark"/> class.
        /// </summary>
        public ReportLinkTargetBookmark()
        {
            _bookmark = new ScriptStringValue() { Owner = this };
            _parameterValues = new ReportParameterValues() { Owner = this };
        }
        #endregion

        #region Handling persistence of default values

        /// <summary>
        /// Determines whether this target should be persisted.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal override bool ShouldSerialize()
        {
            // A target that only names a report, with no bookmark or parameter values, still
            // counts as set and is persisted.
            return ShouldSerializeBookmark() 
                || (Report != null)
                || ShouldSerializeParameterValues();
        }

        /// <summary>
        /// Determines whether <see cref="Bookmark"/> property must be serialized.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeBookmark()
        {
            return _bookmark.ShouldSerialize(null);
        }
        /// <summary>
        /// Resets this property to default (empty) value.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private void ResetBookmark()
        {
            _bookmark.Clear();
        }

        /// <summary>
        /// Determines whether this.ParameterValues should be persisted.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeParameterValues()
        {
            return _parameterValues.Count > 0;
        }

        /// <summary>
        /// Resets this.ParameterValues to default (empty) value.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private void ResetParameterValues()
        {
            _parameterValues.Clear();
        }
        #endregion

        #region Private
        private static readonly PropsTable s_PropsTable = new PropsTable();
        #endregion

        #region ReportLinkTargetBase implementation
        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        internal override void ResetValue()
        {
            _bookmark.ResetValue();
            // Parameter values keep their definitions; only their evaluated state is reset.
            _parameterValues.ResetState();
        }

        internal override void BeforeRender()
        {
            _bookmark.Deinit();
        }

        internal override void AfterRender()
        {
            _bookmark.Deinit();
            // Parameter values are cleaned up only after rendering, unlike the bookmark, which is
            // deinitialised on both sides.
            _parameterValues.AfterRender();
        }

        internal override ReportLinkTargetBase CreateSame()
        {
            return new ReportLinkTargetBookmark();
        }

        #region Overridden
        /// <summary>
        /// Returns a string that represents this instance of the <see cref="ReportLinkTargetBookmark"/> class.
        /// </summary>
        public override string ToString()
        {
            string s = String.Empty;
            if (_report != null)
            {
                s += _report.ReportName;
            }
            // The bookmark is shown only when it has persisted content. For example, report
            // "Sales" with bookmark "Top" shows "Sales\Top"; with nothing set the none text is
            // shown.
            if (ShouldSerializeBookmark())
            {
                if (String.IsNullOrEmpty(s))
                {
                    s = _bookmark.ToString();
                }
                else
                {
                    s = s + @"\" + _bookmark.ToString();
                }
            }
            if (String.IsNullOrEmpty(s))
            {
                s = Strings.GetNoneInBrackets();
            }

            return s;
        }
        #endregion

        /// <summary>
        /// Updates the state of the fields to be equal to the specified <see cref="ReportLinkTargetBookmark"/>.
        /// </summary>
        /// <param name="source">The link target to copy from.</param>
        public override void AssignFrom(ReportLinkTargetBase source)
        {
            base.AssignFrom(source);
            ReportLinkTargetBookmark lt = source as ReportLinkTargetBookmark;
            if (lt == null)
            {
                return;
            }
            _bookmark.AssignFrom(lt._bookmark);
            _parameterValues.AssignFrom(lt._parameterValues);
            // The report is shared by reference, not cloned, so both targets point to the same
            // report object.
            _report = lt._report;
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets or sets C1FlexReport object which should be opened.
        /// </summary>
        [DefaultValue(null)]
        [C1Description("ReportLinkTarget.Report", "Specifies C1FlexReport object which should be opened.")]
        public C1FlexReport Report
        {
            get { return _report; }
            set
            {
                if (_report == value) return;
                _report = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets text or expression yielding the bookmark in the current report. (To associate a bookmark with an object, use the object's Bookmark property.)
        /// </summary>
        [C1Description("ReportLinkTarget.Bookmark", "Text or expression yielding the bookmark in the current report. (To associate a bookmark with an object, use the object's Bookmark property.)")]
        public ScriptStringValue Bookmark
        {
            get { return _bookmark; }
            set
            {
                if (_bookmark.SetProp(value))
                {
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets the list of named values that will be assigned to the parameters of the report.
        /// </summary>
        [C1Description("ReportLinkTarget.ParameterValues", "The list of named values that will be assigned to the parameters of the report.")]
        public ReportParameterValues ParameterValues
        {
            get { return _parameterValues; }
        }
        #endregion

        #region IReportParameterValuesOwner
        C1FlexReport IReportParameterValuesOwner.Report
        {
            // Parameter values are resolved against the report that owns this target through the
            // script context, not against the linked Report; it is null while detached.
            get { return Owner !=  null && Owner .ScriptContext != null ? Owner.ScriptContext.Report : null; }
        }
        #endregion

        #region PropsTable
        internal class PropsTable : PropsTable<ReportLinkTargetBookmark>
        {
            const string c_Bookmark = "Bookmark";
            const string c_Report = "Report";
            const string c_ParameterValues = "ParameterValues";

            public PropsTable()
            {
                RegisterProp(c_Bookmark,
                    (w, o) =>
                    {
                            if (o.ShouldSerializeBookmark()) w.WriteObject(c_Bookmark, o._bookmark, false, false);
                    },
                    (r, o) => r.ReadObject(o._bookmark)
                );
                // The report is written unconditionally; the writer is relied on to handle a null
                // subreport.
                RegisterProp(c_Report,
                    (w, o) => w.WriteSubreport(c_Report, o._report),
                    (r, o) => o._report = r.ReadSubreport()
                );
                RegisterProp(c_ParameterValues,
                    (w, o) =>
                    {
                        if (o.ShouldSerializeParameterValues()) w.WriteCollection(c_ParameterValues, o._parameterValues);
                    },
                    (r, o) => r.ReadCollection(o._parameterValues)
                );

            }
        }
        #endregion
    }
    #endregion

    #region ReportLinkTargetUrl
    /// <summary>
    /// Serves as a hyperlink target in a <see cref="C1.Win.C1Document.C1Document"/> representing an external file or URL.
    /// </summary>
    public class ReportLinkTargetUrl : ReportLinkTargetBase
    {
        #region Private fields
        ScriptStringValue _url;
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportLinkTargetUrl"/> class.
        /// </summary>
        public ReportLinkTargetUrl()
        {
            _url = new ScriptStringValue() { Owner = this };
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportLinkTargetUrl"/> class with specified Url
        /// </summary>
        /// <param name="target">The target.</param>
        public ReportLinkTargetUrl(string target)
            : this()
        {
            // Assigns a string to a ScriptStringValue, which relies on a conversion defined on
            // that type; the instance created by this() is replaced, so Owner must be set by
            // whatever that conversion provides.
            _url = target;
        }
        #endregion

        #region Handling persistence of default values

        /// <summary>
        /// Determines whether this target should be persisted.
        /// </summary>
        internal override bool ShouldSerialize()
        {
            return ShouldSerializeUrl();
        }

        /// <summary>
        /// Determines whether <see cref="Url"/> property must be serialized.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeUrl()
        {
            return _url.ShouldSerialize(null);
        }

        /// <summary>
        /// Resets <see cref="Url"/> property to default (empty) value.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private void ResetUrl()
        {
            _url.Clear();
        }
        #endregion

        #region Private
        private static readonly PropsTable s_PropsTable = new PropsTable();
        #endregion

        #region ReportLinkTargetBase implementation
        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        internal override void ResetValue()
        {
            _url.ResetValue();
        }

        internal override void BeforeRender()
        {
            _url.Deinit();
        }

        internal override void AfterRender()
        {
            _url.Deinit();
        }

        internal override ReportLinkTargetBase CreateSame()
        {
            return new ReportLinkTargetUrl();
        }

        #region Overridden

        /// <summary>
        /// Returns a string that represents this instance of the <see cref="ReportLinkTargetUrl"/> class.
        /// </summary>
        public override string ToString()
        {
            // The format receives either the URL text or the none text, so an empty URL still
            // produces readable output.
            return String.Format(Strings.ReportLinkTagetUrlToStringFmt, ShouldSerialize() ? _url.ToString() : Strings.GetNoneInBrackets());
        }
        #endregion

        /// <summary>
        /// Updates the state of the fields to be equal to the specified <see cref="ReportLinkTargetUrl"/>.
        /// </summary>
        /// <param name="source">The link target to copy from.</param>
        public override void AssignFrom(ReportLinkTargetBase source)
        {
            base.AssignFrom(source);
            ReportLinkTargetUrl lt = source as ReportLinkTargetUrl;
            if (lt == null)
            {
                return;
            }
            _url.AssignFrom(lt._url);
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets or sets the file or URL to open.
        /// </summary>
        [C1Description("ReportLinkTargetUrl.Url", "The file or URL to open.")]
        public ScriptStringValue Url
        {
            get { return _url; }
            set
            {
                if (_url.SetProp(value))
                {
                    OnPropertyChanged();
                }
            }
        }
        #endregion

        #region PropsTable
        internal class PropsTable : PropsTable<ReportLinkTargetUrl>
        {
            const string c_Url = "Url";

            public PropsTable()
            {
                RegisterProp(c_Url,
                    (w, o) =>
                    {
                        if (o.ShouldSerializeUrl()) w.WriteObject(c_Url, o._url, false, false);
                    },
                    (r, o) => r.ReadObject(o._url)
                );
            }
        }
        #endregion
    }
    #endregion

    #region ReportLinkTargetScript
    /// <summary>
    /// Serves as a hyperlink target in a <see cref="C1.Win.C1Document.C1Document"/> representing execution of a script.
    /// </summary>
    public class ReportLinkTargetScript : ReportLinkTargetBase
    {
        #region Private fields
        string _onNavigate;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ReportLinkTargetScript"/> class.
        /// </summary>
        public ReportLinkTargetScript()
        {
        }
        #endregion

        #region Handling persistence of default values

        /// <summary>
        /// Determines whether this target should be persisted.
        /// </summary>
        internal override bool ShouldSerialize()
        {
            return ShouldSerializeScript();
        }

        /// <summary>
        /// Determines whether <see cref="OnNavigate"/> property must be serialized.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeScript()
        {
            // Empty and null scripts are treated alike: neither is saved and Build makes no link
            // from either.
            return !String.IsNullOrEmpty(_onNavigate);
        }

        /// <summary>
        /// Resets <see cref="OnNavigate"/> property to default (empty) value.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private void ResetScript()
        {
            _onNavigate = null;
        }
        #endregion

        #region Private
        private static readonly PropsTable s_PropsTable = new PropsTable();
        #endregion

        #region ReportLinkTargetBase implementation

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        /// <summary>
        /// The script is plain text with nothing evaluated, so there is no render state to reset.
        /// </summary>
        internal override void ResetValue()
        {
        }

        internal override void BeforeRender()
        {
        }

        internal override void AfterRender()
        {
        }

        internal override ReportLinkTargetBase CreateSame()
        {
            return new ReportLinkTargetScript();
        }

        #region Overridden
        /// <summary>
        /// Returns a string that represents this <see cref="ReportLinkTargetScript"/>.
        /// </summary>
        /// <returns>The text "Script".</returns>
        public override string ToString()
        {
            // The fixed text does not include the script itself.
            return "Script";
        }
        #endregion

        /// <summary>
        /// Updates the state of the fields to be equal to the specified <see cref="ReportLinkTargetScript"/>.
        /// </summary>
        /// <param name="source">The link target to copy from.</param>
        public override void AssignFrom(ReportLinkTargetBase source)
        {
            base.AssignFrom(source);
            ReportLinkTargetScript lt = source as ReportLinkTargetScript;
            if (lt == null)
            {
                return;
            }
            _onNavigate = lt._onNavigate;
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets or sets the script to execute.
        /// </summary>
        [C1Description("ReportLinkTargetScript.OnNavigate", "The script to execute.")]
        public string OnNavigate
        {
            get { return _onNavigate; }
            set
            {
                // Plain string equality, so setting the same text again raises no notification.
                if (_onNavigate == value) return;
                _onNavigate = value;
                OnPropertyChanged();
            }
        }
        #endregion

        #region PropsTable
        internal class PropsTable : PropsTable<ReportLinkTargetScript>
        {
            const string c_Script = "OnNavigate";

            public PropsTable()
            {
                // Empty scripts are not written, so loading leaves _onNavigate null rather than
                // empty.
                RegisterProp(c_Script,
                    (w, o) => w.WriteIfNotNullOrEmpty(c_Script, o._onNavigate),
                    (r, o) => o._onNavigate = r.ReadString()

                );
            }
        }
        #endregion
    }
    #endregion
}
