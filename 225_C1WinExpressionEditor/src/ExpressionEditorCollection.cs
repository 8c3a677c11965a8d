/*
 * Keeps one expression editor per column name in a dictionary and pushes a shared set of
 * data-binding, display and engine settings into every editor it holds. Each setting's setter
 * stores the new value, copies it to each existing editor and raises PropertyChanged. Editors
 * created by Add get the same values through ApplySettings, which also replays custom functions
 * and aliases recorded earlier. Expression changes from any held editor are relayed as one
 * ExpressionChanged event that carries the column name. A single lazily created dialog is reused
 * to edit any column's expression, and the component also acts as a design-time extender for
 * controls whose exact type name is listed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.ExpressionEditor.Engine;
using C1.Win.ExpressionEditor.Localization;
using SmartAssembly.Attributes;

namespace C1.Win.ExpressionEditor
{
	/// <summary>
	/// Represents a collection of C1ExpressionEditor objects.
	/// </summary>
	[ToolboxItem(true)]
	[ToolboxBitmap(typeof(ExpressionEditorCollection), "C1ExpressionEditor.png")]
	[ProvideProperty("ExpressionEditorCollection", typeof(Control))]
	[C1Description("ExpressionEditorCollection", "Represents a collection of C1ExpressionEditor object.")]
	[Designer("C1.Win.ExpressionEditor.Design.ExpressionEditorCollectionDesigner, C1.Win.ExpressionEditor.6.Design, Version=6.0.20223.584")]
	public class ExpressionEditorCollection : Component, IDisposable, IEnumerable, IExtenderProvider, INotifyPropertyChanged, C1.Win.Themes.Shared.IC1ThemeControl
	{
		/// <summary>
		/// Created on first use by the Form property and reused by every dialog call; it is
		/// disposed with the component only if it was ever created.
		/// </summary>
		private ExpressionEditorForm _form;
		private string _dataMember;
		private object _dataSource;
		private object _itemContext;
		private IEngine _engine;
		private IExpressionLexer _lexer;
		private bool _underlineErrors;
		private bool _syntaxHighlighting;
		private bool _intelliAutoCompletionEnabled;
		private bool _intelliErrorsEnabled;
		private bool _intelliDescriptionEnabled;
		private bool _intelliSyntaxHighlightingEnabled;
		private bool _showErrorBox;
		/// <summary>
		/// Holds functions added while no lexer is set and aliases added while no engine is set, so
		/// ApplySettings can replay them into editors added later; SetCustomEngine empties both.
		/// </summary>
		private List<Function> _functions;
		private List<KeyValuePair<string, string>> _alias;
		/// <summary>
		/// Keyed by column name; a value can be null only when assigned through the indexer.
		/// </summary>
		private Dictionary<string, C1ExpressionEditor> _editors = new Dictionary<string, C1ExpressionEditor>();
		/// <summary>
		/// Holds the controls attached through SetExpressionEditorCollection; membership is tested
		/// with List.Contains.
		/// </summary>
		private List<object> _attachedControls = new List<object>();
		/// <summary>
		/// Holds the full type names that CanExtend accepts; subclasses of a listed type do not
		/// match, because the comparison uses the runtime type's FullName.
		/// </summary>
		private List<string> _supportedTypes = new List<string>() { "C1.Win.FlexGrid.C1FlexGrid" };

		/// <summary>
		/// Initializes a new instance of the collection with default settings.
		/// </summary>
		public ExpressionEditorCollection()
		{
			// Reset runs after the field initializers, so _editors already exists and is empty
			// here. Switching the bool fields from their default false to true raises
			// PropertyChanged for each of them; assigning null to fields that are already null
			// raises nothing.
			Reset();
		}

		/// <summary>
		/// Occurs when expression string of any item changed.
		/// </summary>
		[C1Description("ExpressionEditorCollection.ExpressionChanged", "Occurs when expression string of any item changed.")]
		[C1Category("Data")]
		public event ExpressionColectionEventHandler ExpressionChanged;

		/// <summary>
		/// Raises the <see cref="ExpressionChanged"/> event.
		/// </summary>
		protected void OnExpressionChanged(ExpressionCollectionEventArgs e)
		{
			ExpressionChanged?.Invoke(this, e);
		}

		/// <summary>
		/// Occurs when a property value changes.
		/// </summary>
		[C1Description("ExpressionEditorCollection.PropertyChanged", "Occurs when a property value changes.")]
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Raises the <see cref="PropertyChanged"/> event.
		/// </summary>
		protected void OnPropertyChanged(string propName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propName));
		}

		[C1Description("ExpressionEditorCollection.DataMember", "Gets or sets DataMember for data source of ExpressionEditor in the collection.")]
		[C1Category("Data")]
		[DefaultValue("")]
		[Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design", typeof(UITypeEditor))]
		public string DataMember
		{
			get { return _dataMember; }
			set
			{
				// Assigning the current value does nothing: no editor is touched and no event is
				// raised. Every setting setter below follows this same check, copy and notify
				// pattern.
				if (_dataMember != value)
				{
					_dataMember = value;
					foreach (var pair in _editors)
					{
						pair.Value.DataMember = _dataMember;
					}
					OnPropertyChanged("DataMember");
				}
			}
		}

		[C1Description("ExpressionEditorCollection.DataSource", "Gets or sets the data source with which ExpressionEditor will work.")]
		[C1Category("Data")]
		[DefaultValue((string)null)]
		[AttributeProvider(typeof(IListSource))]
		public object DataSource
		{
			get { return _dataSource; }
			set
			{
				if (_dataSource != value)
				{
					_dataSource = value;
					foreach (var pair in _editors)
					{
						pair.Value.DataSource = _dataSource;
					}
					OnPropertyChanged("DataSource");
				}
			}
		}

		[C1Description("C1ExpressionEditor.ItemContext", "Gets or sets the object used as the context for evaluating an expression.")]
		[C1Category("Data")]
		[DefaultValue((string)null)]
		[AttributeProvider(typeof(IListSource))]
		public object ItemContext
		{
			get { return _itemContext; }
			set
			{
				// A DataRowView is replaced by its underlying DataRow before the comparison, so
				// two views of the same row count as the same context, and editors receive the row
				// rather than the view.
				object context = GetItemContext(value);
				if (_itemContext != context)
				{
					_itemContext = context;
					foreach (var pair in _editors)
					{
						pair.Value.ItemContext = _itemContext;
					}
					OnPropertyChanged("ItemContext");
				}
			}
		}

		[C1Description("C1ExpressionEditor.UnderlineErrors", "Gets or sets a value indicating whether to underline errors.")]
		[C1Category("Appearance")]
		[DefaultValue(true)]
		public bool UnderlineErrors
		{
			get { return _underlineErrors; }
			set
			{
				if (_underlineErrors != value)
				{
					_underlineErrors = value;
					foreach (var pair in _editors)
					{
						pair.Value.UnderlineErrors = value;
					}
					OnPropertyChanged("UnderlineErrors");
				}
			}
		}

		[C1Description("C1ExpressionEditor.SyntaxHighlighting", "Gets or sets a value indicating whether to highlight syntax.")]
		[C1Category("Appearance")]
		[DefaultValue(true)]
		public bool SyntaxHighlighting
		{
			get { return _syntaxHighlighting; }
			set
			{
				if (_syntaxHighlighting != value)
				{
					_syntaxHighlighting = value;
					foreach (var pair in _editors)
					{
						pair.Value.SyntaxHighlighting = value;
					}
					OnPropertyChanged("SyntaxHighlighting");
				}
			}
		}

		[C1Description("C1ExpressionEditor.IntelliAutoCompletionEnabled", "Gets or sets a value indicating if the IntelliAutoCompletion is enabled.")]
		[C1Category("Behavior")]
		[DefaultValue(true)]
		public bool IntelliAutoCompletionEnabled
		{
			get { return _intelliAutoCompletionEnabled; }
			set
			{
				if (_intelliAutoCompletionEnabled != value)
				{
					_intelliAutoCompletionEnabled = value;
					foreach (var pair in _editors)
					{
						pair.Value.IntelliAutoCompletionEnabled = value;
					}
					OnPropertyChanged("IntelliAutoCompletionEnabled");
				}
			}
		}

		[C1Description("C1ExpressionEditor.IntelliErrorsEnabled", "Gets or sets a value indicating if the IntelliErrors is enabled.")]
		[C1Category("Behavior")]
		[DefaultValue(true)]
		public bool IntelliErrorsEnabled
		{
			get { return _intelliErrorsEnabled; }
			set
			{
				if (_intelliErrorsEnabled != value)
				{
					_intelliErrorsEnabled = value;
					foreach (var pair in _editors)
					{
						pair.Value.IntelliErrorsEnabled = value;
					}
					OnPropertyChanged("IntelliErrorsEnabled");
				}
			}
		}

		[C1Description("C1ExpressionEditor.IntelliDescriptionEnabled", "Gets or sets a value indicating the IntelliDescription is enabled.")]
		[C1Category("Behavior")]
		[DefaultValue(true)]
		public bool IntelliDescriptionEnabled
		{
			get { return _intelliDescriptionEnabled; }
			set
			{
				if (_intelliDescriptionEnabled != value)
				{
					_intelliDescriptionEnabled = value;
					foreach (var pair in _editors)
					{
						pair.Value.IntelliDescriptionEnabled = value;
					}
					OnPropertyChanged("IntelliDescriptionEnabled");
				}
			}
		}

		[C1Description("C1ExpressionEditor.IntelliSyntaxHighlightingEnabled", "Gets or sets a value indicating if the IntelliSyntaxHighlighting is enabled.")]
		[C1Category("Behavior")]
		[DefaultValue(true)]
		public bool IntelliSyntaxHighlightingEnabled
		{
			get { return _intelliSyntaxHighlightingEnabled; }
			set
			{
				if (_intelliSyntaxHighlightingEnabled != value)
				{
					_intelliSyntaxHighlightingEnabled = value;
					foreach (var pair in _editors)
					{
						pair.Value.IntelliSyntaxHighlightingEnabled = value;
					}
					OnPropertyChanged("IntelliSyntaxHighlightingEnabled");
				}
			}
		}

		[C1Description("C1ExpressionEditor.ShowErrorBox", "Gets or sets a value that indicates whether to show error box under the editor.")]
		[C1Category("Appearance")]
		[DefaultValue(true)]
		public bool ShowErrorBox
		{
			get { return _showErrorBox; }
			set
			{
				if (_showErrorBox != value)
				{
					_showErrorBox = value;
					foreach (var pair in _editors)
					{
						pair.Value.ShowErrorBox = value;
					}
					OnPropertyChanged("ShowErrorBox");
				}
			}
		}

		internal ExpressionEditorForm Form
		{
			get
			{
				if (_form == null)
				{
					_form = new ExpressionEditorForm();
				}
				return _form;
			}
		}

		/// <summary>
		/// Getting an unknown name throws KeyNotFoundException. Setting stores the editor as given,
		/// with no shared settings applied; the ExpressionChanged handler moves from the replaced
		/// editor to the new one.
		/// </summary>
		public C1ExpressionEditor this[string name]
		{
			get { return _editors[name]; }
			set
			{
				C1ExpressionEditor oldEditor;
				if (_editors.TryGetValue(name, out oldEditor) && oldEditor != null)
				{
					// Without detaching, a later change in the replaced editor would reach the
					// relay handler, where First finds no entry holding that editor and throws.
					oldEditor.ExpressionChanged -= new EventHandler(OnExpressionChanged);
				}
				if (value != null)
				{
					value.ExpressionChanged += new EventHandler(OnExpressionChanged);
				}
				_editors[name] = value;
			}
		}

		public List<string> Columns
		{
			get
			{
				// The keys are copied into a new list, so changing the returned list does not
				// alter the collection.
				var columns = new List<string>();
				foreach (var pair in _editors)
				{
					columns.Add(pair.Key);
				}
				return columns;
			}
		}

		public bool Contains(string columnName)
		{
			return _editors.ContainsKey(columnName);
		}

		public void Update(string columnName, string expression)
		{
			// An existing editor is updated in place; otherwise Add creates one with the shared
			// settings before the expression is assigned.
			if (_editors.ContainsKey(columnName))
			{
				_editors[columnName].Expression = expression;
				return;
			}
			Add(columnName).Expression = expression;
		}

		public C1ExpressionEditor Add(string columnName)
		{
			// Names are compared with the dictionary's default string comparer, which is ordinal
			// and case-sensitive.
			if (_editors.ContainsKey(columnName))
			{
				throw new DuplicateNameException("Column with the same name already exists in the collection");
			}
			var editor = new C1ExpressionEditor(false);
			// Applies every current setting, replays stored functions and aliases, and attaches
			// the ExpressionChanged relay before the editor enters the dictionary.
			ApplySettings(editor, true, null);
			_editors.Add(columnName, editor);
			return editor;
		}

		public bool Remove(string columnName)
		{
			if (_editors.ContainsKey(columnName))
			{
				// The editor is unhooked before Dispose so it cannot reach the relay afterwards;
				// an unknown name returns false rather than throwing.
				Detach(columnName);
				_editors[columnName].Dispose();
				return _editors.Remove(columnName);
			}
			return false;
		}

		public void Clear()
		{
			// The keys are copied with ToArray because Remove changes the dictionary, which would
			// break a live enumeration of its keys.
			foreach (string key in _editors.Keys.ToArray())
			{
				Remove(key);
			}
		}

		public object Evaluate(string columnName)
		{
			object result;
			// An unknown column name throws KeyNotFoundException from the dictionary indexer; a
			// failed evaluation returns null, the same result as an expression that evaluates to
			// null.
			if (_editors[columnName].TryEvaluate(out result))
			{
				return result;
			}
			return null;
		}

		public bool Rename(string oldColumnName, string newColumnName)
		{
			if (_editors.ContainsKey(oldColumnName))
			{
				// Renaming to the same name is allowed and leaves the editor under that name; a
				// name already held by another editor throws. If the old name is absent, the
				// method returns false.
				if (oldColumnName != newColumnName && _editors.ContainsKey(newColumnName))
				{
					throw new DuplicateNameException("Column with the same name already exists in the collection");
				}
				C1ExpressionEditor editor = _editors[oldColumnName];
				_editors[oldColumnName] = null;
				_editors.Remove(oldColumnName);
				// The editor keeps its ExpressionChanged subscription, and because the relay finds
				// the key by looking up the editor, later events report the new name.
				_editors.Add(newColumnName, editor);
				return true;
			}
			return false;
		}

		public string OpenExpressionEditorForm(string column, string caption, bool showApplyButton, Point? location = null)
		{
			// For a name not in the collection, the dialog opens with an empty expression and no
			// prototype editor. On OK the edited text is only returned and is not assigned to the
			// column's editor here; any other result returns the starting expression.
			C1ExpressionEditor editor = null;
			string expression = "";
			if (_editors.ContainsKey(column))
			{
				editor = _editors[column];
				expression = editor.Expression;
			}
			OnBeforeShowForm(expression, editor, caption, showApplyButton, location);
			DialogResult result = Form.ShowDialog();
			return OnAfterShowForm(expression, editor, result);
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		internal string OpenCustomExpressionEditorForm(string expression, string caption, bool showApplyButton, Point? location = null)
		{
			// Runs the same dialog flow for free text with no column and no prototype editor, so
			// the form's editor gets only the collection's own engine, functions and aliases.
			OnBeforeShowForm(expression, null, caption, showApplyButton, location);
			DialogResult result = Form.ShowDialog();
			return OnAfterShowForm(expression, null, result);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ThemeChanged(object theme)
		{
			// Only the shared dialog receives the theme here; the held editors are not passed it.
			Form.ThemeChanged(theme);
		}

		public void SetCustomEngine(IEngine engine, IExpressionLexer lexer)
		{
			// Switching engines discards the recorded functions and aliases, and every held editor
			// receives the new engine and lexer, including the null pair that Reset passes.
			_functions?.Clear();
			_alias?.Clear();
			_engine = engine;
			_lexer = lexer;
			foreach (var pair in _editors)
			{
				pair.Value.SetCustomEngine(engine, lexer);
			}
		}

		public void AddFunction(List<ExpressionItem> items, Func<List<object>, object> function, int minArgsCount, int maxArgsCount)
		{
			// When a lexer is set, the function goes only to that lexer; it is neither recorded
			// nor passed to the editors one by one.
			if (_lexer != null)
			{
				_lexer.AddFunction(items, function, minArgsCount, maxArgsCount);
				return;
			}
			if (_functions == null)
			{
				_functions = new List<Function>();
			}
			_functions.Add(new Function(items, function, minArgsCount, maxArgsCount));
			// The overload used depends on the item count and the argument range, and
			// ApplySettings repeats the same choice when replaying. For example, one item with min
			// 2 and max 2 uses the fixed-count overload, one item with 1 to 3 uses the range
			// overload, and two or more items use the list overload.
			if (items.Count != 1)
			{
				foreach (var pair in _editors)
				{
					pair.Value.AddFunction(items, function, minArgsCount, maxArgsCount);
				}
			}
			else if (minArgsCount == maxArgsCount)
			{
				foreach (var pair in _editors)
				{
					pair.Value.AddFunction(items[0], function, minArgsCount);
				}
			}
			else
			{
				foreach (var pair in _editors)
				{
					pair.Value.AddFunction(items[0], function, minArgsCount, maxArgsCount);
				}
			}
		}

		public void AddAlias(string field, string alias)
		{
			// When an engine is set, the alias goes only to that engine and is not recorded.
			if (_engine != null)
			{
				_engine.AddAlias(field, alias);
				return;
			}
			if (_alias == null)
			{
				_alias = new List<KeyValuePair<string, string>>();
			}
			_alias.Add(new KeyValuePair<string, string>(field, alias));
			foreach (var pair in _editors)
			{
				pair.Value.AddAlias(field, alias);
			}
		}

		public void Reset()
		{
			// Each setter runs its own change check, so only values that differ from the current
			// ones reach the editors and raise PropertyChanged. Dropping the custom engine at the
			// end also discards the recorded functions and aliases.
			DataMember = null;
			DataSource = null;
			ItemContext = null;
			UnderlineErrors = true;
			SyntaxHighlighting = true;
			IntelliAutoCompletionEnabled = true;
			IntelliErrorsEnabled = true;
			IntelliDescriptionEnabled = true;
			IntelliSyntaxHighlightingEnabled = true;
			ShowErrorBox = true;
			SetCustomEngine(null, null);
		}

		public void ShowAboutBox()
		{
			C1.Util.Licensing.ProviderInfo.ShowAboutBox(this);
		}

		private void Detach(string columnName)
		{
			if (_editors.ContainsKey(columnName))
			{
				_editors[columnName].ExpressionChanged -= new EventHandler(OnExpressionChanged);
			}
		}

		private void OnExpressionChanged(object sender, EventArgs e)
		{
			var editor = (C1ExpressionEditor)sender;
			// Performs a reverse lookup by value, which is linear in the number of editors; First
			// throws InvalidOperationException if the sender is no longer held.
			string column = _editors.First(x => x.Value == editor).Key;
			OnExpressionChanged(new ExpressionCollectionEventArgs(column, editor.Expression));
		}

		private object GetItemContext(object context)
		{
			if (context is DataRowView)
			{
				return ((DataRowView)context).Row;
			}
			return context;
		}

		/// <summary>
		/// A custom engine and lexer take precedence; otherwise the recorded aliases, then the
		/// recorded functions, are replayed. The prototype's engine is used only when neither
		/// applies. attachEvent is false for the dialog's editor, so its edits are not relayed as
		/// column changes.
		/// </summary>
		private void ApplySettings(C1ExpressionEditor editor, bool attachEvent = true, C1ExpressionEditor prototype = null)
		{
			editor.DataMember = DataMember;
			editor.DataSource = DataSource;
			editor.ItemContext = ItemContext;
			editor.UnderlineErrors = UnderlineErrors;
			editor.SyntaxHighlighting = SyntaxHighlighting;
			editor.IntelliAutoCompletionEnabled = IntelliAutoCompletionEnabled;
			editor.IntelliErrorsEnabled = IntelliErrorsEnabled;
			editor.IntelliDescriptionEnabled = IntelliDescriptionEnabled;
			editor.IntelliSyntaxHighlightingEnabled = IntelliSyntaxHighlightingEnabled;
			editor.ShowErrorBox = ShowErrorBox;
			// Both the engine and the lexer must be non-null; with only one of them set, the code
			// falls through to the recorded lists or the prototype.
			if (_engine != null && _lexer != null)
			{
				editor.SetCustomEngine(_engine, _lexer);
			}
			else if (_alias != null || _functions != null)
			{
				if (_alias != null)
				{
					foreach (var alias in _alias)
					{
						editor.AddAlias(alias.Key, alias.Value);
					}
				}
				if (_functions != null)
				{
					foreach (Function function in _functions)
					{
						if (function.Items.Count != 1)
						{
							editor.AddFunction(function.Items, function.Func, function.MinArgs, function.MaxArgs);
						}
						else if (function.MinArgs == function.MaxArgs)
						{
							editor.AddFunction(function.Items[0], function.Func, function.MinArgs);
						}
						else
						{
							editor.AddFunction(function.Items[0], function.Func, function.MinArgs, function.MaxArgs);
						}
					}
				}
			}
			else if (prototype != null)
			{
				editor.SetCustomEngine(prototype);
			}
			if (attachEvent)
			{
				editor.ExpressionChanged += new EventHandler(OnExpressionChanged);
			}
		}

		internal void OnBeforeShowForm(string expression, C1ExpressionEditor prototypeEditor, string caption, bool showApplyButton, Point? location)
		{
			ExpressionEditorForm form = Form;
			// The shared form is reset on every open, then given the collection's settings without
			// the relay handler, then this call's location, expression, button flag and caption.
			form.Reset();
			ApplySettings(form.Editor, false, prototypeEditor);
			form.OpenLocation = location;
			form.Expression = expression;
			form.ShowApplyButton = showApplyButton;
			form.Text = caption;
		}

		internal string OnAfterShowForm(string defaultExpression, C1ExpressionEditor prototypeEditor, DialogResult result)
		{
			// Any result other than OK, such as Cancel, returns the starting expression and
			// assigns it again to the prototype editor if there is one.
			if (result == DialogResult.OK)
			{
				return Form.Expression;
			}
			if (prototypeEditor != null)
			{
				prototypeEditor.Expression = defaultExpression;
			}
			return defaultExpression;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Null entries, which the indexer allows, are skipped; each editor is unhooked
				// before it is disposed.
				foreach (var pair in _editors)
				{
					if (pair.Value != null)
					{
						pair.Value.ExpressionChanged -= new EventHandler(OnExpressionChanged);
						pair.Value.Dispose();
					}
				}
				_form?.Dispose();
			}
			base.Dispose(disposing);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			// The non-generic path boxes the dictionary's struct enumerator; foreach over this
			// type binds to the public GetEnumerator and yields name and editor pairs.
			return GetEnumerator();
		}

		public Dictionary<string, C1ExpressionEditor>.Enumerator GetEnumerator()
		{
			return _editors.GetEnumerator();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		bool IExtenderProvider.CanExtend(object extendee)
		{
			// Only objects whose exact runtime full type name is listed are extended; null and
			// every other type return false.
			if (extendee == null)
			{
				return false;
			}
			string typeName = extendee.GetType().FullName;
			return _supportedTypes.Contains(typeName);
		}

		/// <summary>
		/// Returns this collection for an attached object and null for any other.
		/// </summary>
		public ExpressionEditorCollection GetExpressionEditorCollection(object obj)
		{
			if (_attachedControls.Contains(obj))
			{
				return this;
			}
			return null;
		}

		public void SetExpressionEditorCollection(object obj, ExpressionEditorCollection value)
		{
			// Unsupported objects are ignored without an exception. For a supported one, a
			// non-null value attaches the object and null detaches it; the value is not compared
			// with this collection.
			if (((IExtenderProvider)this).CanExtend(obj))
			{
				if (_attachedControls.Contains(obj))
				{
					if (value == null)
					{
						_attachedControls.Remove(obj);
					}
				}
				else if (value != null)
				{
					_attachedControls.Add(obj);
				}
				// The object is notified through a reflected instance method, public or not, named
				// OnExpressionEditorCollectionChanged with a single object parameter, which
				// receives the value. If that method is missing, NotImplementedException is thrown
				// after the attached list has already changed.
				MethodInfo method = obj.GetType().GetMethod("OnExpressionEditorCollectionChanged",
					BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
					null, new Type[] { typeof(object) }, null);
				if (method != null)
				{
					method.Invoke(obj, new object[] { value });
					return;
				}
				throw new NotImplementedException(string.Format("The object {0} does not implement the required OnExpressionEditorCollectionChanged method", obj));
			}
		}

		/// <summary>
		/// Provides data for the <see cref="ExpressionChanged"/> event.
		/// </summary>
		public class ExpressionCollectionEventArgs : EventArgs
		{
			/// <summary>
			/// Both fields are captured when the event is raised, with the expression read from the
			/// editor at that moment.
			/// </summary>
			public readonly string Column;
			public readonly string Expression;

			public ExpressionCollectionEventArgs(string columnName, string expression)
			{
				Column = columnName;
				Expression = expression;
			}
		}

		/// <summary>
		/// Records one AddFunction call so ApplySettings can replay it into editors created later,
		/// using the same overload choice.
		/// </summary>
		private struct Function
		{
			public Function(List<ExpressionItem> items, Func<List<object>, object> func, int minArgs, int maxArgs)
			{
				Items = items;
				Func = func;
				MinArgs = minArgs;
				MaxArgs = maxArgs;
			}

			public List<ExpressionItem> Items { get; set; }
			public Func<List<object>, object> Func { get; set; }
			public int MinArgs { get; set; }
			public int MaxArgs { get; set; }
		}

		public delegate void ExpressionColectionEventHandler(object sender, ExpressionCollectionEventArgs e);
	}
}
