/*
 * Describes a report hyperlink as status text plus one link target, which is a bookmark
 * (optionally in another report with parameter values), a URL/file, or a script. Nested values set
 * their owner to the object that holds them. Change notifications travel up that owner chain
 * through OnChanged, and the script context is looked up the same way. Persistence goes through
 * static per-class property tables that call back into each instance's ShouldSerialize helpers.
 * Before and after rendering the caller resets cached values, and Build turns the current target
 * into a C1Hyperlink for the rendered document, or null when no usable target is set.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.ComponentModel;
using C1.Win.FlexReport.ScriptEngine;
using C1.Win.FlexReport.Serialization;
using C1.Win.Document;
using C1.Win.Document.Serialization;
using System.IO;

namespace C1.Win.FlexReport
{
	/// <summary>
	/// Holds the status text and the polymorphic link target for one hyperlink, and is the owner
	/// through which both get their script context.
	/// </summary>
	public class ReportHyperlink : IScriptContextProvider, IC1Serializable
	{
		#region Fields

		/// <summary>
		/// Shared by all instances; it holds only the property read/write callbacks, never
		/// per-object state.
		/// </summary>
		private static readonly PropsTable s_PropsTable = new PropsTable();
		/// <summary>
		/// Receives change notifications and supplies the script context; while null, changes are
		/// not reported anywhere and ScriptContext returns null.
		/// </summary>
		private IScriptContextProvider _owner;
		private ScriptStringValue _statusText;
		private ReportLinkTargetBase _linkTarget;

		#endregion

		#region Ctor

		public ReportHyperlink()
		{
			// Making this object the owner lets changes inside the status text reach OnChanged and
			// lets it find the script context.
			_statusText = new ScriptStringValue() { Owner = this };
			// A new hyperlink starts with an empty URL target, which ShouldSerializeLinkTarget
			// treats as the default that is not written.
			_linkTarget = new ReportLinkTargetUrl() { Owner = this };
		}

		#endregion

		#region Persistence

		/// <summary>
		/// Used by <see cref="ReportHyperlink"/> reader/writer.
		/// </summary>
		private class PropsTable : C1PropsTable<ReportHyperlink>
		{
			private const string c_StatusText = "StatusText";
			private const string c_LinkTarget = "LinkTarget";

			public PropsTable()
			{
				base.RegisterProp(c_StatusText,
									 (w, o) =>
										{
											if (o.ShouldSerializeStatusText())
												w.WriteObject(c_StatusText, o._statusText, false, false);
										},
									 (r, o) =>
										{
											// Status text is read into the existing instance, so
											// its owner link is kept.
											r.ReadObject(o._statusText, null);
										});
				base.RegisterProp(c_LinkTarget,
									 (w, o) =>
										{
											if (o.ShouldSerializeLinkTarget())
												w.WriteObject(c_LinkTarget, o._linkTarget,
												              false, true);
										},
									 (r, o) =>
										{
											// The target is read as a new object rather than into
											// the current one, because the stored subclass may
											// differ from the current one. The new object has no
											// owner, so the next lines reattach it.
											o._linkTarget =
												(ReportLinkTargetBase)
												r.ReadObject(null, null);
											if (o._linkTarget != null)
												o._linkTarget.Owner = o;
										});
			}
		}

		[SmartAssembly.Attributes.DoNotObfuscate]
		[Obfuscation(Exclude = true, ApplyToMembers = true)]
		internal bool ShouldSerialize()
		{
			// True if either the status text or the link target differs from its default, so an
			// untouched hyperlink can be skipped entirely.
			return ShouldSerializeStatusText() || ShouldSerializeLinkTarget();
		}

		[SmartAssembly.Attributes.DoNotObfuscate]
		[Obfuscation(Exclude = true, ApplyToMembers = true)]
		internal void Reset()
		{
			ResetStatusText();
			ResetLinkTarget();
		}

		[SmartAssembly.Attributes.DoNotObfuscate]
		[Obfuscation(Exclude = true, ApplyToMembers = true)]
		private bool ShouldSerializeStatusText()
		{
			return _statusText.ShouldSerialize(null);
		}

		[SmartAssembly.Attributes.DoNotObfuscate]
		[Obfuscation(Exclude = true, ApplyToMembers = true)]
		private void ResetStatusText()
		{
			_statusText.Clear();
		}

		[SmartAssembly.Attributes.DoNotObfuscate]
		[Obfuscation(Exclude = true, ApplyToMembers = true)]
		private bool ShouldSerializeLinkTarget()
		{
			// Any non-URL target is written even when empty; for example, a script target with no
			// OnNavigate text is still saved so its type survives. A URL target is written only if
			// its Url has content.
			return (_linkTarget.GetType() != typeof(ReportLinkTargetUrl) || _linkTarget.ShouldSerialize());
		}

		[SmartAssembly.Attributes.DoNotObfuscate]
		[Obfuscation(Exclude = true, ApplyToMembers = true)]
		private void ResetLinkTarget()
		{
			// Goes through the LinkTarget setter, so a non-URL target is swapped for an empty URL
			// one with the owner carried over, and the owner is notified.
			LinkTarget = new ReportLinkTargetUrl() { Owner = this };
		}
		#endregion

		#region Implementation

		/// <summary>
		/// Reports a change to the owner, if there is one.
		/// </summary>
		private void OnPropertyChanged()
		{
			if (_owner != null)
				_owner.OnChanged(this);
		}

		internal void ResetValue()
		{
			_statusText.ResetValue();
			_linkTarget.ResetValue();
		}

		/// <summary>
		/// Both render hooks clear the cached status text value and then let the target clear its
		/// own values.
		/// </summary>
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

		/// <summary>
		/// Tries the target types in order: bookmark, then URL, then script, and returns null when
		/// none gives a link. Example: a bookmark target with no report, no parameters and an empty
		/// bookmark falls through both later type checks and returns null.
		/// </summary>
		internal C1Hyperlink Build()
		{
			ReportLinkTargetBookmark localLinkTarget = _linkTarget as ReportLinkTargetBookmark;
			if (localLinkTarget != null)
			{
				// With no other report and no parameters, this is a plain jump inside the current
				// document, and it is only produced when the bookmark text is non-empty.
				if (localLinkTarget.Report == null && localLinkTarget.ParameterValues.Count <= 0)
				{
					string result = localLinkTarget.Bookmark.Value;
					if (!string.IsNullOrEmpty(result))
						return new C1Hyperlink(new C1LinkTarget(null, result), _statusText.Value);
				}
				else
				{
					Dictionary<string, object> parameters = null;
					// The dictionary stays null when there are no parameters; a repeated parameter
					// name makes Dictionary.Add throw.
					if (localLinkTarget.ParameterValues.Count > 0)
					{
						parameters = new Dictionary<string, object>();
						foreach (ReportParameterValue item in localLinkTarget.ParameterValues)
							parameters.Add(item.Name, item.Value.Value);
					}
					byte[] bytes = null;
					// The linked report is saved into memory and carried as bytes, so the action
					// holds a snapshot. With parameters only, bytes stay null.
					if (localLinkTarget.Report != null)
					{
						using (MemoryStream ms = new MemoryStream())
						{
							localLinkTarget.Report.Save(ms, true, true, false);
							ms.Flush();
							bytes = ms.ToArray();
						}
					}
					// This branch returns a link even when the bookmark is empty, and unlike the
					// other branches it passes no status text.
					return new C1Hyperlink(new C1LinkTarget(new RenderReportAction(bytes, parameters), localLinkTarget.Bookmark.Value));
				}
			}

			ReportLinkTargetUrl urlLinkTarget = _linkTarget as ReportLinkTargetUrl;
			if (urlLinkTarget != null)
			{
				string result = urlLinkTarget.Url.Value;
				// A non-empty Url becomes a file/URL link; an empty one falls through to the
				// script check and then to null.
				if (!string.IsNullOrEmpty(result))
					return new C1Hyperlink(new C1LinkTargetFile(result), _statusText.Value);
			}

			ReportLinkTargetScript scriptLinkTarget = _linkTarget as ReportLinkTargetScript;
			// The script text is handed over as is and run when the link is followed; an empty
			// script gives no link.
			if (scriptLinkTarget != null && !string.IsNullOrEmpty(scriptLinkTarget.OnNavigate))
				return new C1Hyperlink(new C1LinkTarget(new ExecuteScriptAction(scriptLinkTarget.OnNavigate), null));

			return null;
		}

		#endregion

		#region Object Model

		/// <summary>
		/// Gets or sets the owner of current ReportHyperlink.
		/// </summary>
		internal IScriptContextProvider Owner
		{
			get { return _owner; }
			set { _owner = value; }
		}

		public override string ToString()
		{
			// The display text comes entirely from the current target.
			return _linkTarget.ToString();
		}

		/// <summary>
		/// Assigns properties from given reportHyperlink.
		/// </summary>
		/// <param name="source">An object to copy properties from.</param>
		public void AssignFrom(ReportHyperlink source)
		{
			_statusText.AssignFrom(source._statusText);
			// May replace _linkTarget with a new object of the source's target type, as described
			// in ReportLinkTargetBase.Assign.
			ReportLinkTargetBase.Assign(ref _linkTarget, source._linkTarget);
		}

		[C1Description("ReportHyperlink.StatusText", "Text or expression yielding the text shown in the status line when the mouse is over the hyperlink.")]
		public ScriptStringValue StatusText
		{
			get { return _statusText; }
			set
			{
				// The owner is notified only when SetProp reports that the value changed.
				if (_statusText.SetProp(value))
					OnPropertyChanged();
			}
		}

		[C1Description("ReportHyperlink.LinkTarget", "The target of the hyperlink (a bookmark within the current report, or an external URL).")]
		public ReportLinkTargetBase LinkTarget
		{
			get { return _linkTarget; }
			set
			{
				// A null target is rejected, and assigning the current instance does nothing.
				// Otherwise the values are copied into the held instance (or a new one of the same
				// type as value), so value itself is not kept and later edits to it have no effect
				// here.
				if (value == null)
					throw new ArgumentException();
				if (_linkTarget == value)
					return;
				ReportLinkTargetBase.Assign(ref _linkTarget, value);
				OnPropertyChanged();
			}
		}

		#endregion

		#region IScriptContextProvider implementation

		/// <summary>
		/// The hyperlink has no context of its own; it forwards the owner's context, or null when
		/// it is detached.
		/// </summary>
		ReportScriptContextBase IScriptContextProvider.ScriptContext
		{
			get
			{
				if (_owner != null)
					return _owner.ScriptContext;
				return null;
			}
		}

		/// <summary>
		/// Changes raised by the status text or the target come in here and are passed on to this
		/// hyperlink's owner.
		/// </summary>
		void IScriptContextProvider.OnChanged(object sender)
		{
			OnPropertyChanged();
		}

		#endregion

		#region IC1Serializable implementation

		void IC1Serializable.Serialize(C1WriterBase writer)
		{
			s_PropsTable.Serialize(writer, this);
		}

		void IC1Serializable.Deserialize(C1ReaderBase reader)
		{
			s_PropsTable.Deserialize(reader, this);
		}

		/// <summary>
		/// Empty because all properties are read through the props table callbacks.
		/// </summary>
		void IC1Serializable.ReadProp(C1ReaderBase reader) { }

		#endregion
	}

	/// <summary>
	/// Base for all hyperlink targets: it holds the owner link, forwards the script context and
	/// change notifications, and defines the hooks each target type implements for persistence,
	/// reset, rendering and cloning.
	/// </summary>
	public abstract class ReportLinkTargetBase : ICloneableObject, IScriptContextProvider, IC1Serializable
	{
		#region Fields

		private IScriptContextProvider _owner;

		#endregion

		#region Background

		internal abstract bool ShouldSerialize();
		internal abstract IC1PropsTable GetPropsTable();
		internal abstract void ResetValue();
		internal abstract void BeforeRender();
		internal abstract void AfterRender();
		/// <summary>
		/// Must return a new, empty instance of the same concrete type; Assign relies on it when
		/// changing the target's type.
		/// </summary>
		internal abstract ReportLinkTargetBase CreateSame();

		/// <summary>
		/// Each subclass supplies its own static props table, so one routine serializes every
		/// target type.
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
		/// Copies src into dst, first replacing dst when the types differ. Example: dst is a URL
		/// target and src is a bookmark, so dst becomes a new bookmark target that keeps dst's
		/// owner and then copies src's values. The old dst object is left as it was. Both arguments
		/// must be non-null.
		/// </summary>
		internal static void Assign(ref ReportLinkTargetBase dst, ReportLinkTargetBase src)
		{
			if (dst.GetType() != src.GetType())
			{
				IScriptContextProvider owner = dst._owner;
				dst = src.CreateSame();
				dst._owner = owner;
			}
			dst.AssignFrom(src);
		}

		#endregion

		#region Object Model

		/// <summary>
		/// Gets or sets the owner of current ReportLinkTargetBase.
		/// </summary>
		internal IScriptContextProvider Owner
		{
			get { return _owner; }
			set { _owner = value; }
		}

		/// <summary>
		/// Copies properties from a source.
		/// </summary>
		/// <param name="source"><see cref="ReportLinkTargetBase"/> object to copy from.</param>
		public virtual void AssignFrom(ReportLinkTargetBase source)
		{
		}

		#endregion

		#region ICloneableObject implementation

		/// <summary>
		/// Maps the general cloning interface onto the typed CreateSame and AssignFrom.
		/// </summary>
		object ICloneableObject.CreateSame()
		{
			return CreateSame();
		}

		void ICloneableObject.AssignFrom(object source)
		{
			// A source that is not a ReportLinkTargetBase makes this cast throw
			// InvalidCastException.
			AssignFrom((ReportLinkTargetBase)source);
		}

		#endregion

		#region IScriptContextProvider implementation

		/// <summary>
		/// The same owner forwarding as in ReportHyperlink, so nested script values can find the
		/// report's context.
		/// </summary>
		ReportScriptContextBase IScriptContextProvider.ScriptContext
		{
			get
			{
				if (_owner != null)
					return _owner.ScriptContext;
				return null;
			}
		}

		void IScriptContextProvider.OnChanged(object sender)
		{
			OnPropertyChanged();
		}

		#endregion

		#region IC1Serializable implementation

		void IC1Serializable.Serialize(C1WriterBase writer)
		{
			GetPropsTable().Serialize(writer, this);
		}

		void IC1Serializable.Deserialize(C1ReaderBase reader)
		{
			GetPropsTable().Deserialize(reader, this);
		}

		void IC1Serializable.ReadProp(C1ReaderBase reader) { }

		#endregion

		#region PropsTable

		/// <summary>
		/// Used by ReportLinkTargetBase reader/writer.
		/// </summary>
		internal class PropsTable<T> : C1PropsTable<T>
			where T : ReportLinkTargetBase
		{
		}

		#endregion
	}

	/// <summary>
	/// Points to a bookmark in the current report, or opens another report, optionally with
	/// parameter values and a bookmark in it.
	/// </summary>
	public class ReportLinkTargetBookmark : ReportLinkTargetBase, IReportParameterValuesOwner
	{
		#region Fields

		private static readonly PropsTable s_PropsTable = new PropsTable();
		private ScriptStringValue _bookmark;
		/// <summary>
		/// The report to open; null means the bookmark refers to the report that contains the
		/// hyperlink.
		/// </summary>
		private C1FlexReport _report;
		private ReportParameterValues _parameterValues;

		#endregion

		#region Ctor

		public ReportLinkTargetBookmark()
		{
			_bookmark = new ScriptStringValue() { Owner = this };
			// The parameter collection is owned by this target, so through
			// IReportParameterValuesOwner it sees the hosting report.
			_parameterValues = new ReportParameterValues() { Owner = this };
		}

		#endregion

		#region Persistence

		internal class PropsTable : PropsTable<ReportLinkTargetBookmark>
		{
			private const string c_Bookmark = "Bookmark";
			private const string c_Report = "Report";
			private const string c_ParameterValues = "ParameterValues";

			public PropsTable()
			{
				base.RegisterProp(c_Bookmark,
									(w, o) =>
									{
										if (o.ShouldSerializeBookmark())
											w.WriteObject(c_Bookmark, o._bookmark, false, false);
									},
									(r, o) =>
									{
										r.ReadObject(o._bookmark, null);
									});
				// The report is written with no ShouldSerialize check, and reading it replaces the
				// field.
				base.RegisterProp(c_Report,
									(w, o) => w.WriteSubreport(c_Report, o._report),
									(r, o) => o._report = r.ReadSubreport());
				base.RegisterProp(c_ParameterValues,
									(w, o) =>
									{
										if (o.ShouldSerializeParameterValues())
											w.WriteCollection(c_ParameterValues, o._parameterValues, false,
															  false, false, true);
									},
									(r, o) =>
									{
										r.ReadCollection(o._parameterValues, null);
									});
			}
		}

		[SmartAssembly.Attributes.DoNotObfuscate]
		[Obfuscation(Exclude = true, ApplyToMembers = true)]
		internal override bool ShouldSerialize()
		{
			// Any of the three parts makes the target worth saving; for example, a report alone
			// with no bookmark is enough.
			return ShouldSerializeBookmark() || Report != null || ShouldSerializeParameterValues();
		}

		[SmartAssembly.Attributes.DoNotObfuscate]
		[Obfuscation(Exclude = true, ApplyToMembers = true)]
		private bool ShouldSerializeBookmark()
		{
			return _bookmark.ShouldSerialize(null);
		}

		[SmartAssembly.Attributes.DoNotObfuscate]
		[Obfuscation(Exclude = true, ApplyToMembers = true)]
		private void ResetBookmark()
		{
			_bookmark.Clear();
		}

		[SmartAssembly.Attributes.DoNotObfuscate]
		[Obfuscation(Exclude = true, ApplyToMembers = true)]
		private bool ShouldSerializeParameterValues()
		{
			return _parameterValues.Count > 0;
		}

		[SmartAssembly.Attributes.DoNotObfuscate]
		[Obfuscation(Exclude = true, ApplyToMembers = true)]
		private void ResetParameterValues()
		{
			_parameterValues.Clear();
		}
		#endregion

		#region Implementation

		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		internal override void ResetValue()
		{
			_bookmark.ResetValue();
			// Parameter values are reset with ResetState rather than cleared, so the list of names
			// is kept.
			_parameterValues.ResetState();
		}

		internal override void BeforeRender()
		{
			_bookmark.Deinit();
		}

		internal override void AfterRender()
		{
			_bookmark.Deinit();
			// Only AfterRender also lets the parameter values clean up; BeforeRender clears just
			// the bookmark.
			_parameterValues.AfterRender();
		}

		internal override ReportLinkTargetBase CreateSame()
		{
			return new ReportLinkTargetBookmark();
		}

		#endregion

		#region Object Model

		public override string ToString()
		{
			// Builds "ReportName\Bookmark" when both are set (a report named Sales with bookmark
			// Top gives Sales\Top), uses either part alone otherwise, and falls back to the "none"
			// text.
			string s = string.Empty;
			if (_report != null)
				s += _report.ReportName;
			if (ShouldSerializeBookmark())
			{
				if (string.IsNullOrEmpty(s))
					s = _bookmark.ToString();
				else
					s = s + @"\" + _bookmark.ToString();
			}
			if (!string.IsNullOrEmpty(s))
				return s;
			return Strings.GetNoneInBrackets();
		}

		/// <summary>
		/// Copies properties from a source.
		/// </summary>
		/// <param name="source"><see cref="ReportLinkTargetBookmark"/> object to copy from.</param>
		public override void AssignFrom(ReportLinkTargetBase source)
		{
			base.AssignFrom(source);
			ReportLinkTargetBookmark src = source as ReportLinkTargetBookmark;
			// A source of another target type copies nothing here, so the bookmark fields keep
			// their values.
			if (src == null)
				return;
			_bookmark.AssignFrom(src._bookmark);
			_parameterValues.AssignFrom(src._parameterValues);
			// The report object is shared by reference, not copied.
			_report = src._report;
		}

		[DefaultValue(null)]
		[C1Description("ReportLinkTarget.Report", "Specifies C1FlexReport object which should be opened.")]
		public C1FlexReport Report
		{
			get { return _report; }
			set
			{
				if (_report == value)
					return;
				_report = value;
				OnPropertyChanged();
			}
		}

		[C1Description("ReportLinkTarget.Bookmark", "Text or expression yielding the bookmark in the current report. (To associate a bookmark with an object, use the object's Bookmark property.)")]
		public ScriptStringValue Bookmark
		{
			get { return _bookmark; }
			set
			{
				if (_bookmark.SetProp(value))
					OnPropertyChanged();
			}
		}

		[C1Description("ReportLinkTarget.ParameterValues", "The list of named values that will be assigned to the parameters of the report.")]
		public ReportParameterValues ParameterValues
		{
			get { return _parameterValues; }
		}

		#endregion

		#region IReportParameterValuesOwner implementation

		/// <summary>
		/// This is the report hosting the hyperlink (taken from the owner's script context), not
		/// the target Report above; parameter values use it for their context.
		/// </summary>
		C1FlexReport IReportParameterValuesOwner.Report
		{
			get
			{
				if (this.Owner != null && this.Owner.ScriptContext != null)
					return this.Owner.ScriptContext.Report;
				else
					return null;
			}
		}

		#endregion
	}

	/// <summary>
	/// Target that opens a file or URL given by a text value or expression.
	/// </summary>
	public class ReportLinkTargetUrl : ReportLinkTargetBase
	{
		#region Fields

		private static readonly PropsTable s_PropsTable = new PropsTable();
		private ScriptStringValue _url;

		#endregion

		#region Ctor

		public ReportLinkTargetUrl()
		{
			_url = new ScriptStringValue() { Owner = this };
		}

		public ReportLinkTargetUrl(string target)
			: this()
		{
			// The string is converted to a ScriptStringValue and replaces the instance created by
			// the chained constructor.
			_url = target;
		}
		#endregion

		#region Persistence

		internal class PropsTable : PropsTable<ReportLinkTargetUrl>
		{
			private const string c_Url = "Url";

			public PropsTable()
			{
				base.RegisterProp(c_Url,
				                  (w, o) =>
				                  	{
				                  		if (o.ShouldSerializeUrl())
				                  			w.WriteObject(c_Url, o._url, false,
				                  			              false);
				                  	},
				                  (r, o) =>
				                  	{
				                  		r.ReadObject(o._url, null);
				                  	});
			}
		}

		internal override bool ShouldSerialize()
		{
			return ShouldSerializeUrl();
		}

		[SmartAssembly.Attributes.DoNotObfuscate]
		[Obfuscation(Exclude = true, ApplyToMembers = true)]
		private bool ShouldSerializeUrl()
		{
			return _url.ShouldSerialize(null);
		}

		[SmartAssembly.Attributes.DoNotObfuscate]
		[Obfuscation(Exclude = true, ApplyToMembers = true)]
		private void ResetUrl()
		{
			_url.Clear();
		}

		#endregion

		#region Implementation

		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		internal override void ResetValue()
		{
			// Resets the evaluated Url so the next render evaluates it again.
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

		#endregion

		#region Object Model

		public override string ToString()
		{
			// The Url text appears only when it is set; otherwise the format gets the "none" text.
			return string.Format(Strings.ReportLinkTagetUrlToStringFmt,
								 ShouldSerialize() ? _url.ToString() : Strings.GetNoneInBrackets());
		}

		/// <summary>
		/// Copies properties from a source.
		/// </summary>
		/// <param name="source"><see cref="ReportLinkTargetUrl"/> object to copy from.</param>
		public override void AssignFrom(ReportLinkTargetBase source)
		{
			base.AssignFrom(source);
			ReportLinkTargetUrl src = source as ReportLinkTargetUrl;
			if (src == null)
				return;
			_url.AssignFrom(src._url);
		}

		[C1Description("ReportLinkTargetUrl.Url", "The file or URL to open.")]
		public ScriptStringValue Url
		{
			get { return _url; }
			set
			{
				if (_url.SetProp(value))
					OnPropertyChanged();
			}
		}

		#endregion
	}

	/// <summary>
	/// Target that runs a script when the link is followed. The script is kept as plain text, not
	/// as an evaluated value, so it has no owner wiring and nothing to reset.
	/// </summary>
	public class ReportLinkTargetScript : ReportLinkTargetBase
	{
		#region Fields

		private static readonly PropsTable s_PropsTable = new PropsTable();
		private string _onNavigate;

		#endregion

		#region Ctor

		public ReportLinkTargetScript()
		{
		}
		#endregion

		#region Persistence

		internal class PropsTable : PropsTable<ReportLinkTargetScript>
		{
			private const string c_Script = "OnNavigate";

			public PropsTable()
			{
				base.RegisterProp(c_Script,
				                  (w, o) =>
				                  	{
				                  		// Nothing is written for a null or empty script; reading
				                  		// replaces the field with the stored string.
				                  		w.WriteIfNotNullOrEmpty(c_Script, o._onNavigate);
				                  	},
				                  (r, o) =>
				                  	{
				                  		o._onNavigate = r.ReadString();
				                  	});
			}
		}

		internal override bool ShouldSerialize()
		{
			return ShouldSerializeScript();
		}

		[SmartAssembly.Attributes.DoNotObfuscate]
		[Obfuscation(Exclude = true, ApplyToMembers = true)]
		private bool ShouldSerializeScript()
		{
			return !string.IsNullOrEmpty(_onNavigate);
		}

		[SmartAssembly.Attributes.DoNotObfuscate]
		[Obfuscation(Exclude = true, ApplyToMembers = true)]
		private void ResetScript()
		{
			_onNavigate = null;
		}

		#endregion

		#region Implementation

		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		/// <summary>
		/// The three render/reset hooks are empty because this target holds no cached evaluated
		/// values.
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

		#endregion

		#region Object Model

		public override string ToString()
		{
			// Always returns the same label, whatever the script text is.
			return "Script";
		}

		/// <summary>
		/// Copies properties from a source.
		/// </summary>
		/// <param name="source"><see cref="ReportLinkTargetScript"/> object to copy from.</param>
		public override void AssignFrom(ReportLinkTargetBase source)
		{
			base.AssignFrom(source);
			ReportLinkTargetScript src = source as ReportLinkTargetScript;
			if (src == null)
				return;
			_onNavigate = src._onNavigate;
		}

		[C1Description("ReportLinkTargetScript.OnNavigate", "The script to execute.")]
		public string OnNavigate
		{
			get { return _onNavigate; }
			set
			{
				// The comparison is by string value, so setting the same text again raises no
				// notification.
				if (_onNavigate == value)
					return;
				_onNavigate = value;
				OnPropertyChanged();
			}
		}

		#endregion
	}
}
