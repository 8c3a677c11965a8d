/*
 * Describes and builds the clickable link attached to a report object: a hyperlink holds status
 * text and one link target, and the target is a bookmark (optionally in a subreport with
 * parameters), a URL or a navigation script. Change notifications bubble from values inside a
 * target to the hyperlink and then to whatever owns the hyperlink, through the shared
 * IScriptContextProvider owner chain, which also supplies the script context. Each type saves and
 * loads itself through a static property table of named write/read pairs. At render time Build
 * turns the current target into a document hyperlink, or returns null when the target is empty.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using BELVIVAN.Document;
using BELVIVAN.Document.Serialization;
using BELVIVAN.Report.ScriptEngine;
using BELVIVAN.Report.Serialization;
using SmartAssembly.Attributes;

namespace BELVIVAN.Report
{
	/// <summary>
	/// The hyperlink object of a <see cref="FlexReport"/>.
	/// </summary>
	public class ReportHyperlink : IScriptContextProvider, IC1Serializable
	{
		/// <summary>
		/// One table is shared by all instances; its lambdas receive the instance to read or write,
		/// so it holds no per-object state.
		/// </summary>
		private static readonly PropsTable s_PropsTable = new PropsTable();

		class PropsTable : C1PropsTable<ReportHyperlink>
		{
			const string c_StatusText   = "StatusText";
			const string c_LinkTarget   = "LinkTarget";

			public PropsTable()
			{
				// The reader fills the existing status-text object rather than replacing it, so
				// its Owner link set in the constructor survives loading.
				RegisterProp(c_StatusText,
					(w, o) => { if (o.ShouldSerializeStatusText()) w.WriteObject(c_StatusText, o._statusText, false, false); },
					(r, o) => r.ReadObject(o._statusText));
				// The target is written only when ShouldSerializeLinkTarget says so; on reading, a
				// new target object replaces the old one and must have its Owner set again, or its
				// change notifications and script context lookups would stop at the target.
				RegisterProp(c_LinkTarget,
					(w, o) => { if (o.ShouldSerializeLinkTarget()) w.WriteObject(c_LinkTarget, o._linkTarget, false, true); },
					(r, o) =>
						{
							o._linkTarget = (ReportLinkTargetBase)r.ReadObject();
							if (o._linkTarget != null)
								o._linkTarget.Owner = o;
						});
			}
		}

		/// <summary>
		/// Parent that receives change notifications and supplies the script context; null while
		/// the hyperlink is detached.
		/// </summary>
		private IScriptContextProvider	_owner;
		private ScriptStringValue		_statusText;
		private ReportLinkTargetBase	_linkTarget;

		/// <summary>
		/// Creates a new instance of the <see cref="ReportHyperlink"/> class.
		/// </summary>
		public ReportHyperlink()
		{
			// Every hyperlink starts with an empty URL target, which is the state
			// ShouldSerializeLinkTarget treats as the default.
			_statusText = new ScriptStringValue { Owner = this };
			_linkTarget = new ReportLinkTargetUrl { Owner = this };
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		internal bool ShouldSerialize()
		{
			// The hyperlink is worth saving when either part differs from its default.
			return ShouldSerializeStatusText() || ShouldSerializeLinkTarget();
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		internal void Reset()
		{
			ResetStatusText();
			ResetLinkTarget();
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeStatusText()
		{
			return _statusText.ShouldSerialize(null);
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private void ResetStatusText()
		{
			_statusText.Clear();
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeLinkTarget()
		{
			// A target of any type other than URL is always saved, even when empty; a URL target
			// is saved only when its URL has content, so a new hyperlink writes nothing.
			return _linkTarget.GetType() != typeof(ReportLinkTargetUrl) || _linkTarget.ShouldSerialize();
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private void ResetLinkTarget()
		{
			// Goes through the LinkTarget setter, so an existing URL target is updated in place
			// and a change notification is raised.
			LinkTarget = new ReportLinkTargetUrl { Owner = this };
		}

		private void OnPropertyChanged()
		{
			// Detached hyperlinks drop the notification instead of failing.
			if (_owner != null)
				_owner.OnChanged(this);
		}

		internal void ResetValue()
		{
			// Delegates to the target, so each target type resets only the values it owns.
			_statusText.ResetValue();
			_linkTarget.ResetValue();
		}

		internal void BeforeRender()
		{
			// Status text is deinitialized both before and after rendering, and the target handles
			// its own values.
			_statusText.Deinit();
			_linkTarget.BeforeRender();
		}

		internal void AfterRender()
		{
			_statusText.Deinit();
			_linkTarget.AfterRender();
		}

		internal C1Hyperlink Build()
		{
			// Targets are tried in order (bookmark, URL, script), and the first one that produces
			// a link wins.
			ReportLinkTargetBookmark bm = _linkTarget as ReportLinkTargetBookmark;
			if (bm != null)
			{
				// A bookmark with no subreport and no parameters is a jump within the current
				// document, so the link has no action and carries the status text.
				if (bm.Report == null && bm.ParameterValues.Count <= 0)
				{
					// An empty bookmark yields no link here; because the URL and script casts then
					// fail for a bookmark, Build returns null.
					string bookmark = bm.Bookmark.Value;
					if (!string.IsNullOrEmpty(bookmark))
						return new C1Hyperlink(new C1LinkTarget(null, bookmark), _statusText.Value);
				}
				else
				{
					// Dictionaries and the report bytes stay null when unused, so the action
					// receives null for parameters when the collection is empty and for the report
					// when none is set.
					Dictionary<string, object> pars = null;
					if (bm.ParameterValues.Count > 0)
					{
						pars = new Dictionary<string, object>();
						// Add throws if two parameter values share a name, so duplicate names make
						// Build fail.
						foreach (ReportParameterValue prmVal in bm.ParameterValues)
							pars.Add(prmVal.Name, prmVal.Value.Value);
					}

					byte[] rptByteArr = null;
					if (bm.Report != null)
					{
						using (MemoryStream str = new MemoryStream())
						{
							// The subreport is saved into memory and passed as bytes, so the
							// action works from a snapshot taken at build time rather than the
							// live report object.
							bm.Report.Save(str, true, true);
							str.Flush();
							rptByteArr = str.ToArray();
						}
					}

					// This link is built without the status text, unlike the local-bookmark and
					// URL cases.
					return new C1Hyperlink(new C1LinkTarget(new RenderReportAction(rptByteArr, pars), bm.Bookmark.Value));
				}
			}

			ReportLinkTargetUrl url = _linkTarget as ReportLinkTargetUrl;
			if (url != null)
			{
				// The URL is the evaluated value of the script string; an empty result gives no
				// link.
				string urlStr = url.Url.Value;
				if (!string.IsNullOrEmpty(urlStr))
					return new C1Hyperlink(new C1LinkTargetFile(urlStr), _statusText.Value);
			}

			ReportLinkTargetScript script = _linkTarget as ReportLinkTargetScript;
			// A script target with no OnNavigate text produces no link.
			if (script != null && !string.IsNullOrEmpty(script.OnNavigate))
				return new C1Hyperlink(new C1LinkTarget(new ExecuteScriptAction(script.OnNavigate), null));

			// Null means the object renders without a hyperlink.
			return null;
		}

		internal IScriptContextProvider Owner
		{
			get { return _owner; }
			set { _owner = value; }
		}

		/// <summary>
		/// Overridden. Returns information about the hyperlink in a string form.
		/// </summary>
		/// <returns>String, containing information about the hyperlink.</returns>
		public override string ToString()
		{
			// The description comes entirely from the target.
			return _linkTarget.ToString();
		}

		/// <summary>
		/// Copies all properties from the specified report hyperlink to this one.
		/// </summary>
		/// <param name="source">The source <see cref="ReportHyperlink"/>.</param>
		public void AssignFrom(ReportHyperlink source)
		{
			_statusText.AssignFrom(source._statusText);
			// Assign may swap in a new target object when the source target is of a different
			// type; the existing owner is kept.
			ReportLinkTargetBase.Assign(ref _linkTarget, source._linkTarget);
		}

		#region PUBLIC

		/// <summary>
		/// Gets or sets the status bar text for a hyperlink.
		/// The result of the evaluation of the expression defined by this property is displayed in the status bar of a viewer.
		/// </summary>
		public ScriptStringValue StatusText
		{
			get { return _statusText; }
			set
			{
				// A notification is raised only when SetProp returns true.
				if (_statusText.SetProp(value))
					OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the service hyperlink properties.
		/// </summary>
		public ReportLinkTargetBase LinkTarget
		{
			get { return _linkTarget; }
			set
			{
				// A hyperlink always has a target; use a target with empty values instead of null.
				if (value == null)
					throw new System.ArgumentException();

				// Reference comparison: assigning the current target again is a no-op.
				if (_linkTarget == value)
					return;

				// The passed object is never stored. Its values are copied into the current target
				// or into a fresh object of the same type, so the caller keeps no shared
				// reference.
				ReportLinkTargetBase.Assign(ref _linkTarget, value);
				OnPropertyChanged();
			}
		}

		#endregion PUBLIC


		#region IScriptContextProvider

		ReportScriptContextBase IScriptContextProvider.ScriptContext
		{
			// Values inside the hyperlink find their script context by asking up the owner chain;
			// detached hyperlinks have none.
			get { return _owner != null ? _owner.ScriptContext : null; }
		}

		void IScriptContextProvider.OnChanged(object sender)
		{
			// A change in a child value is reported upward as a change of the hyperlink itself.
			OnPropertyChanged();
		}

		#endregion IScriptContextProvider

		#region IC1Serializable

		/// <summary>
		/// Both directions run through the shared table built above.
		/// </summary>
		void IC1Serializable.Serialize(C1WriterBase writer)
		{
			s_PropsTable.Serialize(writer, this);
		}

		void IC1Serializable.Deserialize(C1ReaderBase reader)
		{
			s_PropsTable.Deserialize(reader, this);
		}

		void IC1Serializable.ReadProp(C1ReaderBase reader) { }

		#endregion IC1Serializable
	}

	/// <summary>
	/// Represents base class for the service links of the report document.
	/// </summary>
	public abstract class ReportLinkTargetBase : ICloneableObject, IScriptContextProvider, IC1Serializable
	{
		/// <summary>
		/// Generic base that gives each concrete target its own property table typed to that
		/// target.
		/// </summary>
		internal class PropsTable<T> : C1PropsTable<T> where T : ReportLinkTargetBase { }

		private IScriptContextProvider _owner;

		/// <summary>
		/// Each target type decides on its own when it holds non-default data; the hyperlink uses
		/// this to skip saving an empty URL target.
		/// </summary>
		internal abstract bool ShouldSerialize();
		internal abstract IC1PropsTable GetPropsTable();

		internal abstract void ResetValue();
		internal abstract void BeforeRender();
		internal abstract void AfterRender();

		/// <summary>
		/// Returns a new, empty instance of the same concrete type; Assign relies on it to change a
		/// target's type.
		/// </summary>
		internal abstract ReportLinkTargetBase CreateSame();

		/// <summary>
		/// The table comes from the subclass, so one base method serializes whichever target type
		/// is present.
		/// </summary>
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
				_owner.OnChanged(this);
		}

		/// <summary>
		/// Because dst is passed by ref, the caller's field can be replaced. For example, when dst
		/// is a URL target and src is a bookmark target, dst becomes a new bookmark target that
		/// keeps dst's owner and then receives src's values.
		/// </summary>
		internal static void Assign(ref ReportLinkTargetBase dst, ReportLinkTargetBase src)
		{
			if (dst.GetType() != src.GetType())
			{
				IScriptContextProvider owner = dst._owner;
				dst = src.CreateSame();
				dst._owner = owner;
			}
			// When the types already match, the existing object is updated in place and keeps its
			// identity.
			dst.AssignFrom(src);
		}

		internal IScriptContextProvider Owner
		{
			get { return _owner; }
			set { _owner = value; }
		}

		/// <summary>
		/// Copies all properties from the specified report object to this one. 
		/// </summary>
		/// <param name="source">The source <see cref="ReportLinkTargetBase"/>.</param>
		public virtual void AssignFrom(ReportLinkTargetBase source) { }

		#region ICloneableObject

		/// <summary>
		/// Lets generic cloning code duplicate a target without knowing its concrete type.
		/// </summary>
		object ICloneableObject.CreateSame()
		{
			return CreateSame();
		}

		/// <summary>
		/// The cast throws if the source is not a link target.
		/// </summary>
		void ICloneableObject.AssignFrom(object source)
		{
			AssignFrom((ReportLinkTargetBase)source);
		}

		#endregion ICloneableObject


		#region IScriptContextProvider

		/// <summary>
		/// Targets get their script context from the hyperlink that owns them.
		/// </summary>
		ReportScriptContextBase IScriptContextProvider.ScriptContext
		{
			get { return _owner != null ? _owner.ScriptContext : null; }
		}

		/// <summary>
		/// Changes inside a target bubble up as a change of the target.
		/// </summary>
		void IScriptContextProvider.OnChanged(object sender)
		{
			OnPropertyChanged();
		}

		#endregion IScriptContextProvider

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

		#endregion IC1Serializable
	}

	/// <summary>
	/// Represents bookmark target for the report.
	/// </summary>
	public class ReportLinkTargetBookmark : ReportLinkTargetBase, IReportParameterValuesOwner
	{
		/// <summary>
		/// Registers the three bookmark properties in the order they are written.
		/// </summary>
		internal class PropsTable : PropsTable<ReportLinkTargetBookmark>
		{
			const string c_Bookmark         = "Bookmark";
			const string c_Report           = "Report";
			const string c_ParameterValues  = "ParameterValues";

			public PropsTable()
			{
				RegisterProp(c_Bookmark,
					(w, o) => { if (o.ShouldSerializeBookmark()) w.WriteObject(c_Bookmark, o._bookmark, false, false); },
					(r, o) => r.ReadObject(o._bookmark));
				// The subreport is written without a ShouldSerialize check, unlike the other two
				// properties.
				RegisterProp(c_Report,
					(w, o) => C1WriterReaderExt.WriteSubreport(w, c_Report, o._report),
					(r, o) => o._report = C1WriterReaderExt.ReadSubreport(r));
				// Parameter values are saved only when the collection is not empty.
				RegisterProp(c_ParameterValues,
					(w, o) => { if (o.ShouldSerializeParameterValues()) w.WriteCollection(c_ParameterValues, o._parameterValues, false, false, false, true); },
					(r, o) => r.ReadCollection(o._parameterValues));
			}
		}

		private static readonly PropsTable s_PropsTable = new PropsTable();

		private ScriptStringValue	_bookmark;
		private FlexReport			_report;
		private ReportParameterValues _parameterValues;

		/// <summary>
		/// Creates a new instance of the <see cref="ReportLinkTargetBookmark"/> class.
		/// </summary>
		public ReportLinkTargetBookmark()
		{
			_bookmark = new ScriptStringValue { Owner = this };
			_parameterValues = new ReportParameterValues { Owner = this };
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		internal override bool ShouldSerialize()
		{
			// A set subreport alone is enough to save the target, even with an empty bookmark and
			// no parameters.
			return ShouldSerializeBookmark() || Report != null || ShouldSerializeParameterValues();
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeBookmark()
		{
			return _bookmark.ShouldSerialize(null);
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private void ResetBookmark()
		{
			_bookmark.Clear();
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeParameterValues()
		{
			// Parameter values count as set only when the collection holds at least one item.
			return _parameterValues.Count > 0;
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private void ResetParameterValues()
		{
			_parameterValues.Clear();
		}

		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		internal override void ResetValue()
		{
			_bookmark.ResetValue();
			// Parameter values have their state reset, while the bookmark has its value reset.
			_parameterValues.ResetState();
		}

		internal override void BeforeRender()
		{
			_bookmark.Deinit();
		}

		internal override void AfterRender()
		{
			_bookmark.Deinit();
			// Only after rendering do parameter values get their own cleanup; the bookmark is
			// deinitialized on both sides.
			_parameterValues.AfterRender();
		}

		internal override ReportLinkTargetBase CreateSame()
		{
			return new ReportLinkTargetBookmark();
		}

		/// <summary>
		/// Overridden. Returns information about the bookmark in a string form.
		/// </summary>
		/// <returns>String, containing information about the bookmark.</returns>
		public override string ToString()
		{
			// Example: report name Sales with a bookmark gives Sales, a backslash, then the
			// bookmark text; a bookmark alone gives just its text; neither gives the "none"
			// placeholder.
			string str = string.Empty;
			if (_report != null)
				str += _report.ReportName;
			if (ShouldSerializeBookmark())
				str = string.IsNullOrEmpty(str) ? _bookmark.ToString() : str + @"\" + _bookmark.ToString();
			return !string.IsNullOrEmpty(str) ? str : Strings.GetNoneInBrackets();
		}

		/// <summary>
		/// Copies all properties from the specified report object to this one. 
		/// </summary>
		/// <param name="source">The source <see cref="ReportLinkTargetBookmark"/>.</param>
		public override void AssignFrom(ReportLinkTargetBase source)
		{
			// A source of another target type leaves this object unchanged.
			base.AssignFrom(source);

			ReportLinkTargetBookmark src = source as ReportLinkTargetBookmark;
			if (src == null)
				return;

			_bookmark.AssignFrom(src._bookmark);
			_parameterValues.AssignFrom(src._parameterValues);
			// The subreport is shared by reference, not copied, so both targets point to the same
			// report object.
			_report = src._report;
		}

		#region PUBLIC

		/// <summary>
		/// Gets or sets a subreport target.
		/// </summary>
		[DefaultValue(null)]
		public FlexReport Report
		{
			get { return _report; }
			set
			{
				// Reference comparison prevents a notification when the same report is set again.
				if (_report == value)
					return;
				_report = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets an expression returns a bookmark name.
		/// </summary>
		public ScriptStringValue Bookmark
		{
			get { return _bookmark; }
			set
			{
				// A notification is raised only when SetProp returns true.
				if (_bookmark.SetProp(value))
					OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets a collection of report parameter values.
		/// </summary>
		public ReportParameterValues ParameterValues
		{
			// Read-only: the collection object is created once with this target as owner and is
			// edited in place.
			get { return _parameterValues; }
		}

		FlexReport IReportParameterValuesOwner.Report
		{
			// Parameter values are resolved against the report of the owning script context, not
			// the subreport in Report; this gives null when the target is detached.
			get { return Owner == null || Owner.ScriptContext == null ? null : Owner.ScriptContext.Report; }
		}

		#endregion PUBLIC
	}

	/// <summary>
	/// Represents Url target for the report.
	/// </summary>
	public class ReportLinkTargetUrl : ReportLinkTargetBase
	{
		/// <summary>
		/// A single Url property, saved only when it has content.
		/// </summary>
		internal class PropsTable : PropsTable<ReportLinkTargetUrl>
		{
			const string c_Url = "Url";

			public PropsTable()
			{
				RegisterProp(c_Url,
					(w, o) => { if (o.ShouldSerializeUrl()) w.WriteObject(c_Url, o._url, false, false); },
					(r, o) => r.ReadObject(o._url));
			}
		}

		private static readonly PropsTable s_PropsTable = new PropsTable();

		private ScriptStringValue _url;

		/// <summary>
		/// Creates a new instance of the <see cref="ReportLinkTargetUrl"/> class.
		/// </summary>
		public ReportLinkTargetUrl()
		{
			// The URL value is owned by this target so its changes and script lookups go through
			// the owner chain.
			_url = new ScriptStringValue { Owner = this };
		}

		/// <summary>
		/// Creates a new instance of the <see cref="ReportLinkTargetUrl"/> class.
		/// </summary>
		/// <param name="target">The URL hyperlink target as a string value.</param>
		public ReportLinkTargetUrl(string target)
			: this()
		{
			_url = target;
		}

		/// <summary>
		/// An empty URL is the default state of every hyperlink.
		/// </summary>
		internal override bool ShouldSerialize()
		{
			return ShouldSerializeUrl();
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeUrl()
		{
			return _url.ShouldSerialize(null);
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private void ResetUrl()
		{
			_url.Clear();
		}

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

		/// <summary>
		/// Overridden. Returns information about the service links URL in a string form.
		/// </summary>
		/// <returns>String, containing information about the service links URL.</returns>
		public override string ToString()
		{
			// The format string receives either the URL text or the "none" placeholder.
			return string.Format(Strings.ReportLinkTagetUrlToStringFmt, ShouldSerialize() ? _url.ToString() : Strings.GetNoneInBrackets());
		}

		/// <summary>
		/// Copies all properties from the specified report object to this one.
		/// </summary>
		/// <param name="source">The source <see cref="ReportLinkTargetUrl"/>.</param>
		public override void AssignFrom(ReportLinkTargetBase source)
		{
			base.AssignFrom(source);

			// A source of another target type leaves the URL unchanged.
			ReportLinkTargetUrl src = source as ReportLinkTargetUrl;
			if (src == null)
				return;

			_url.AssignFrom(src._url);
		}

		#region PUBLIC

		/// <summary>
		/// Gets or sets the URL string of the hyperlink target.
		/// </summary>
		public ScriptStringValue Url
		{
			get { return _url; }
			set
			{
				// A notification is raised only when SetProp returns true.
				if (_url.SetProp(value))
					OnPropertyChanged();
			}
		}

		#endregion PUBLIC
	}

	/// <summary>
	/// Represents Script target for the report.
	/// </summary>
	public class ReportLinkTargetScript : ReportLinkTargetBase
	{
		/// <summary>
		/// The property is stored under the name OnNavigate.
		/// </summary>
		internal class PropsTable : PropsTable<ReportLinkTargetScript>
		{
			const string c_Script = "OnNavigate";

			public PropsTable()
			{
				// The script is kept as a plain string and omitted from output when null or empty.
				RegisterProp(c_Script,
					(w, o) => w.WriteIfNotNullOrEmpty(c_Script, o._onNavigate),
					(r, o) => o._onNavigate = r.ReadString());
			}
		}

		private static readonly PropsTable s_PropsTable = new PropsTable();

		private string _onNavigate;

		/// <summary>
		/// Creates a new instance of the <see cref="ReportLinkTargetScript"/> class.
		/// </summary>
		public ReportLinkTargetScript() { }

		#region PUBLIC

		/// <summary>
		/// Only a non-empty script counts as data; null and the empty string are treated alike.
		/// </summary>
		internal override bool ShouldSerialize()
		{
			return ShouldSerializeScript();
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeScript()
		{
			return !string.IsNullOrEmpty(_onNavigate);
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private void ResetScript()
		{
			_onNavigate = null;
		}
		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		/// <summary>
		/// The target holds only a plain string with no per-render state, so these steps have
		/// nothing to do.
		/// </summary>
		internal override void ResetValue() { }

		internal override void BeforeRender() { }

		internal override void AfterRender() { }

		internal override ReportLinkTargetBase CreateSame()
		{
			return new ReportLinkTargetScript();
		}

		public override string ToString()
		{
			// A fixed label: the script text itself is not shown.
			return "Script";
		}

		public override void AssignFrom(ReportLinkTargetBase source)
		{
			base.AssignFrom(source);

			// A source of another target type leaves the script unchanged.
			ReportLinkTargetScript src = source as ReportLinkTargetScript;
			if (src == null)
				return;

			_onNavigate = src._onNavigate;
		}

		public string OnNavigate
		{
			get { return _onNavigate; }
			set
			{
				// Ordinal string comparison; setting the same text again raises no notification.
				if (_onNavigate == value)
					return;
				_onNavigate = value;
				OnPropertyChanged();
			}
		}

		#endregion PUBLIC
	}
}
