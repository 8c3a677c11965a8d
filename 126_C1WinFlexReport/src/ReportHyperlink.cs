/*
 * ReportHyperlink pairs a status-text expression with one link target (bookmark, URL or script)
 * and turns them into a C1Hyperlink for the rendered document. Each child value is created with
 * this object as its Owner, so child edits reach OnChanged and then OnPropertyChanged, which
 * passes them on to this object's own owner. Script context is looked up through that same owner
 * chain. Persistence goes through a shared PropsTable that writes each property only when its
 * ShouldSerialize check reports a non-default state.
 */
using System;

using C1.Win.C1Document.Serialization;

namespace C1.Win.FlexReport
{
    /// <summary>
    /// Defines target, status text and string to be parsed into actual or read-world hyperlink 
    /// for integration with hyperlink support in <see cref="C1.Win.C1Document.C1Document"/>.
    /// </summary>
    public class ReportHyperlink : IScriptContextProvider, IC1Serializable
    {
        #region Private instance fields
        /// <summary>
        /// Parent that receives change notifications and supplies the script context. While it is
        /// null, notifications are dropped and ScriptContext returns null.
        /// </summary>
        IScriptContextProvider _owner;

        ScriptStringValue _statusText;
        ReportLinkTargetBase _linkTarget;
        #endregion

        
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportHyperlink"/> class.
        /// </summary>
        public ReportHyperlink()
        {
            _statusText = new ScriptStringValue() { Owner = this };
            // An empty URL target is the default state, and ShouldSerializeLinkTarget and
            // ResetLinkTarget both measure against it.
            _linkTarget = new ReportLinkTargetUrl() { Owner = this };
        }

        #endregion

        #region Hanlding persistence of default values
        /// <summary>
        /// Determines whether any properties of the hyperlink should be persisted.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerialize()
        {
            return ShouldSerializeStatusText() || ShouldSerializeLinkTarget();
        }

        /// <summary>
        /// Resets hyperlink properties to their default values.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void Reset()
        {
            ResetStatusText();
            ResetLinkTarget();
        }

        /// <summary>
        /// Determines whether <see cref="StatusText"/> must be serialized.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeStatusText()
        {
            return _statusText.ShouldSerialize(null);
        }

        /// <summary>
        /// Resets <see cref="StatusText"/> to default (empty) value.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private void ResetStatusText()
        {
            _statusText.Clear();
        }

        /// <summary>
        /// Determines whether <see cref="LinkTarget"/> must be serialized.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeLinkTarget()
        {
            // Any target type other than URL is persisted even when empty, because a hyperlink
            // left unwritten keeps its constructed URL target. For example, an empty
            // ReportLinkTargetScript returns true here, while an empty ReportLinkTargetUrl returns
            // false.
            return (_linkTarget.GetType() != typeof(ReportLinkTargetUrl)) || _linkTarget.ShouldSerialize();
        }

        /// <summary>
        /// Resets <see cref="LinkTarget"/> to default (empty) value.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private void ResetLinkTarget()
        {
            // Goes through the LinkTarget setter, so the current target's owner is kept and a
            // change is raised. The new instance is only a source that Assign copies from.
            LinkTarget = new ReportLinkTargetUrl() { Owner = this };
        }
        #endregion

        private void OnPropertyChanged()
        {
            if (_owner != null)
            {
                _owner.OnChanged(this);
            }
        }

        internal void ResetValue()
        {
            _statusText.ResetValue();
            _linkTarget.ResetValue();
        }

        internal void BeforeRender()
        {
            _statusText.Deinit();
            _linkTarget.BeforeRender();
        }

        internal void AfterRender()
        {
            _statusText.Deinit();
            _linkTarget.AfterRender();
        }

        internal C1.Win.C1Document.C1Hyperlink Build()
        {
            // Checks the target kinds in turn and returns the first usable link. It returns null
            // when the target yields nothing to navigate to.
            ReportLinkTargetBookmark linkTargetBookmark = _linkTarget as ReportLinkTargetBookmark;
            if (linkTargetBookmark != null)
            {
                // With no report and no parameters, the link is a plain jump within the current
                // document. If the bookmark is empty, control falls through to the URL and script
                // checks, which don't match a bookmark target, so the result is null.
                if (linkTargetBookmark.Report == null && linkTargetBookmark.ParameterValues.Count <= 0)
                {
                    string bookmark = linkTargetBookmark.Bookmark.Value;
                    if (!String.IsNullOrEmpty(bookmark))
                    {
                        return new C1.Win.C1Document.C1Hyperlink(new C1.Win.C1Document.C1LinkTarget(null, bookmark), _statusText.Value);
                    }
                }
                else
                {
                    // With a report or parameters set, the link instead carries a
                    // RenderReportAction. Here the bookmark may be empty, and the status text is
                    // not attached.
                    System.Collections.Generic.Dictionary<string, object> initialParameterValues = null;
                    if (linkTargetBookmark.ParameterValues.Count > 0)
                    {
                        initialParameterValues = new System.Collections.Generic.Dictionary<string, object>();
                        foreach (ReportParameterValue param in linkTargetBookmark.ParameterValues)
                        {
                            // Two parameters with the same Name make Dictionary.Add throw an
                            // ArgumentException.
                            initialParameterValues.Add(param.Name, param.Value.Value);
                        }
                    }
                    // Stays null when only parameter values were given, so the action receives no
                    // report bytes.
                    byte[] report = null;
                    if (linkTargetBookmark.Report != null)
                    {
                        using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
                        {
                            // Serializes the target report into a byte array, so the action holds
                            // its own copy of the definition rather than a reference to the live
                            // report.
                            linkTargetBookmark.Report.Save(ms, true, true, false);
                            ms.Flush();
                            report = ms.ToArray();
                        }
                    }

                    return new C1.Win.C1Document.C1Hyperlink(new C1.Win.C1Document.C1LinkTarget(new RenderReportAction(report, initialParameterValues), linkTargetBookmark.Bookmark.Value));
                }
            }

            ReportLinkTargetUrl linkTargetUrl = _linkTarget as ReportLinkTargetUrl;
            if (linkTargetUrl != null)
            {
                string url = linkTargetUrl.Url.Value;
                if (!String.IsNullOrEmpty(url))
                {
                    // A non-empty URL becomes a file/URL link with the status text. An empty URL
                    // falls through to the script check and ends as null.
                    return new C1.Win.C1Document.C1Hyperlink(new C1.Win.C1Document.C1LinkTargetFile(url), _statusText.Value);
                }
            }

            ReportLinkTargetScript linkTargetScript = _linkTarget as ReportLinkTargetScript;
            if (linkTargetScript != null)
            {
                // OnNavigate is a plain string, not a script expression, and the resulting link
                // carries no status text.
                if (!String.IsNullOrEmpty(linkTargetScript.OnNavigate))
                {
                    return new C1.Win.C1Document.C1Hyperlink(new C1.Win.C1Document.C1LinkTarget(new ExecuteScriptAction(linkTargetScript.OnNavigate)));
                }
            }

            return null;
        }

        #region Public properties

        internal IScriptContextProvider Owner
        {
            get { return _owner; }
            set { _owner = value; }
        }

        #region Overriden
        /// <summary>
        /// Returns a string that represents this <see cref="ReportHyperlink"/>.
        /// </summary>
        /// <returns>String that represents this <see cref="ReportHyperlink"/>.</returns>
        public override string ToString()
        {
            return _linkTarget.ToString();
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Updates the state of the fields to be equal to the specified <see cref="ReportHyperlink"/>.
        /// </summary>
        /// <param name="source">The hyperlink to copy from.</param>
        public void AssignFrom(ReportHyperlink source)
        {
            _statusText.AssignFrom(source._statusText);
            // Assign may replace _linkTarget with a new instance of the source's type, keeping
            // this object as its owner. No change notification is raised here.
            ReportLinkTargetBase.Assign(ref _linkTarget, source._linkTarget);
        }
        #endregion

        /// <summary>
        /// Gets or sets text or expression yielding the text shown in the status line when the mouse is over the hyperlink. 
        /// </summary>
        [C1Description("ReportHyperlink.StatusText", "Text or expression yielding the text shown in the status line when the mouse is over the hyperlink.")]
        public ScriptStringValue StatusText
        {
            get { return _statusText; }
            set
            {
                // The notification is raised only when SetProp reports true.
                if (_statusText.SetProp(value))
                {
                    OnPropertyChanged();
                }
            }
        }


        /// <summary>
        /// Gets or sets the target of the hyperlink (a bookmark within the current report, or an external URL).
        /// </summary>
        [C1Description("ReportHyperlink.LinkTarget", "The target of the hyperlink (a bookmark within the current report, or an external URL).")]
        public ReportLinkTargetBase LinkTarget
        {
            get { return _linkTarget; }
            set 
            {
                // A null target is rejected, and assigning the instance already held does nothing.
                if (value == null) throw new ArgumentException();
                if (_linkTarget == value) return;
                // The value's contents are copied into the current target, or into a fresh object
                // of its type. Later edits to the caller's object therefore don't affect this
                // hyperlink.
                ReportLinkTargetBase.Assign(ref _linkTarget, value);
                OnPropertyChanged();
            }
        }
        #endregion

        #region IScriptContextProvider
        ScriptEngine.ReportScriptContextBase IScriptContextProvider.ScriptContext
        {
            get 
            {
                // Children such as the status text and the link target resolve their script
                // context through this property.
                return (_owner != null) ? _owner.ScriptContext : null; 
                
            }
        }

        void IScriptContextProvider.OnChanged(object sender)
        {
            // Child values call this as their owner, so any child edit is reported as a change of
            // this hyperlink.
            OnPropertyChanged();
        }
        #endregion

        #region IC1Serializable
        /// <summary>
        /// A single table is shared by every instance. The object to read or write is passed in on
        /// each call.
        /// </summary>
        private static readonly PropsTable s_PropsTable = new PropsTable();
        void IC1Serializable.Serialize(C1WriterBase writer)
        {
            s_PropsTable.Serialize(writer, this);
        }

        void IC1Serializable.Deserialize(C1ReaderBase reader)
        {
            s_PropsTable.Deserialize(reader, this);
        }

        void IC1Serializable.ReadProp(C1ReaderBase reader) { }

        private class PropsTable : C1PropsTable<ReportHyperlink>
        {
            const string c_StatusText = "StatusText";
            const string c_LinkTarget = "LinkTarget";

            public PropsTable()
            {
                RegisterProp(c_StatusText,
                    (w, o) =>
                    {
                            if (o.ShouldSerializeStatusText()) w.WriteObject(c_StatusText, o._statusText, false, false);
                            
                    },
                    (r, o) => r.ReadObject(o._statusText)
                );

                RegisterProp(c_LinkTarget,
                    (w, o) =>
                    {
                        if (o.ShouldSerializeLinkTarget()) w.WriteObject(c_LinkTarget, o._linkTarget, false, true);
                            
                    },
                    (r, o) =>
                    {
                        // ReadObject creates an object of whatever target type was stored,
                        // replacing the default URL target.
                        o._linkTarget = (ReportLinkTargetBase)r.ReadObject(null);
                        // The object created by the reader starts without an owner, so it is
                        // re-attached here. This lets change notifications and script-context
                        // lookup reach this hyperlink.
                        if (o._linkTarget != null) o._linkTarget.Owner = o;
                    }
                );
            }
        }
        #endregion
    }
}
