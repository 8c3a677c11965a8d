using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;

internal class VersionInfo
{
  /// <summary>
  /// Version string for this build; nothing in these files reads it.
  /// </summary>
  internal const string Version = "20223.777";
}
namespace BELVIVAN.ExpressionEditor
{
  using System.Windows;
  using System.Windows.Controls;
  using System.ComponentModel;
  using C1.Util;
  using C1.Util.Licensing;
  using C1.ExpressionEditor.Engine;

  /// <summary>
  /// The expression editor that provide user interface for users to add the custom expressions. 
  /// </summary>
  [TemplatePart(Name = ExpressionTextBoxElementName, Type = typeof(C1ExpressionRichTextBox))]
  [TemplatePart(Name = ExpressionErrorTextElementName, Type = typeof(TextBlock))]
  [LicenseProvider]
  public class C1ExpressionEditor : Control, IDisposable
  {
    #region Fields(2)

    private C1.ExpressionEditor.Model.ExpressionEditorModel _model;
    private ExpressionEditorViewModel _viewModel;
    private IntelliDescription _intelliDescription;
    internal bool _isLoaded;

    #endregion Fields

    #region Events

    /// <summary>
    /// Raised when the expression of expression editor is changed.
    /// </summary>
    public event EventHandler ExpressionChanged;

    /// <summary>
    /// Raises the <see cref="ExpressionChanged"/> event.
    /// </summary>
    /// <param name="e">Event data.</param>
    protected void OnExpressionChanged(EventArgs e)
    {
      if (ExpressionChanged != null)
      {
        ExpressionChanged(this, e);
      }
    }

    #endregion Events

    #region Public Properties

    /// <summary>
    /// Gets the command used to add an expression item into Expression property.
    /// </summary>
    public System.Windows.Input.ICommand InsertItem
    {
      get
      {
        return _viewModel.InsertItem;
      }
    }

    #endregion Public Properties

    #region Methods(21)

    // Constructors(2)

    static C1ExpressionEditor()
    {
      Type ownerType = typeof(C1ExpressionEditor);
      // Expression, DataSource and ItemContext get change callbacks so that each new value reaches
      // the model; the three display flags default to true and have no callbacks here.
      ExpressionProperty = DependencyProperty.Register("Expression", typeof(string), typeof(C1ExpressionEditor), new PropertyMetadata(
            new PropertyChangedCallback(OnExpressionPropertyChanged)));
      DataSourceProperty = DependencyProperty.Register("DataSource", typeof(object), typeof(C1ExpressionEditor), new PropertyMetadata(
            new PropertyChangedCallback(OnDataSourcePropertyChanged)));
      ItemContextProperty = DependencyProperty.Register("ItemContext", typeof(object), typeof(C1ExpressionEditor), new PropertyMetadata(
            new PropertyChangedCallback(OnItemContextPropertyChanged)));
      ShowErrorBoxProperty = DependencyProperty.Register("ShowErrorBox", typeof(bool), typeof(C1ExpressionEditor), new PropertyMetadata(true));
      UnderlineErrorsProperty = DependencyProperty.Register("UnderlineErrors", typeof(bool), typeof(C1ExpressionEditor), new PropertyMetadata(true));
      SyntaxHighlightingProperty = DependencyProperty.Register("SyntaxHighlighting", typeof(bool), typeof(C1ExpressionEditor), new PropertyMetadata(true));

      // Points the default style key at this type so the theme style and template for
      // C1ExpressionEditor apply instead of the base Control's.
      DefaultStyleKeyProperty.OverrideMetadata(ownerType, new FrameworkPropertyMetadata(ownerType));
    }

    private void SetCustomDefaultValues()
    {
      // The model must exist before the view model, which takes it in its constructor. The handler
      // is attached last, once both fields are set.
      LicenseHelper.License(typeof(C1ExpressionEditor), this);
      _model = new C1.ExpressionEditor.Model.ExpressionEditorModel();
      _viewModel = new ExpressionEditorViewModel(_model);
      _model.PropertyChanged += _model_PropertyChanged;
    }

    #region Methods(19)

    // Public Methods (9) 

    /// <summary>
    /// Determines whether the expression can be parsed without any errors.
    /// </summary>
    public bool IsValid
    {
      get
      {
        object result = null;
        // An expression that parses but fails during evaluation still counts as invalid. Each read
        // of this property runs a trial evaluation.
        return _model.IsValid && TryEvaluate(out result);
      }
    }

    /// <summary>
    /// Adds the given alias for the given field.
    /// </summary>
    /// <param name="field">The field.</param>
    /// <param name="alias">The alias.</param>
    public void AddAlias(string field, string alias)
    {
      _model.AddAlias(field, alias);
    }

    /// <summary>
    /// Adds the given function of an expression item.
    /// </summary>
    /// <param name="item">The expression item.</param>
    /// <param name="function">The function.</param>
    /// <param name="minArgsCount">The min count of args in the given function.</param>
    /// <param name="maxArgsCount">The max count of args in the given function.</param>
    public void AddFunction(ExpressionItem item, Func<List<object>, object> function, int minArgsCount, int maxArgsCount)
    {
      _model.AddFunction(item, function, minArgsCount, maxArgsCount);
    }

    /// <summary>
    /// Adds the given function with multi variants of an expression item.
    /// </summary>
    /// <param name="items">The expression items with different args.</param>
    /// <param name="function">The function.</param>
    /// <param name="minArgsCount">The min count of args in the given function.</param>
    /// <param name="maxArgsCount">The max count of args in the given function.</param>
    public void AddFunction(List<ExpressionItem> items, Func<List<object>, object> function, int minArgsCount, int maxArgsCount)
    {
      _model.AddFunction(items, function, minArgsCount, maxArgsCount);
    }

    /// <summary>
    /// Adds the given function of an expression item.
    /// </summary>
    /// <param name="item">The expression item.</param>
    /// <param name="function">The function.</param>
    /// <param name="argsCount">The count of args in the given function.</param>
    public void AddFunction(ExpressionItem item, Func<List<object>, object> function, int argsCount)
    {
      // Fixed arity: the minimum and maximum argument counts are the same value, so argsCount 2
      // accepts exactly two arguments.
      AddFunction(item, function, argsCount, argsCount);
    }

    /// <summary>
    /// Evaluates the expression.
    /// </summary>
    /// <param name="row">The row of table that will evaluate</param>
    public object Evaluate(int row = 0)
    {
      // The result is always returned. It is written back into the host only when SelectedObject
      // is set.
      object res = _model.Evaluate();
      if (SelectedObject != null)
      {
        // The column is the one this editor is registered for in the host's editor collection. The
        // row defaults to 0, so a call without an argument writes into the first row.
        var columnName = SelectedObject.ExpressionEditors.GetColumnName(this); 
        SelectedObject.SetCellValue(row, columnName, res);
      }
      return res;
    }

    /// <summary>
    /// Tries to evaluate the expression.
    /// </summary>
    public bool TryEvaluate(out object result)
    {
      return _model.TryEvaluate(out result);
    }
 
    /// <summary>
    /// Gets all the errors.
    /// </summary>
    /// <returns>The error list.</returns>
    public List<ErrorInfo> GetErrors()
    {
      return _model.GetErrors();
    }

    /// <summary>
    /// Gets or sets the  SelectedObject object.
    /// </summary>
    private ISupportExpressions _selObject;
    public ISupportExpressions SelectedObject
    {
      get
      {
        return _selObject;
      }

      set
      {
        // Only the reference is stored; nothing else here reacts to a new host object.
        if (_selObject != value)
        {
          _selObject = value;
        }
      }
    }

    public void SetCustomEngine(IEngine engine, IExpressionLexer lexer)
    {
      // Both engine and lexer are needed for a custom engine. If either one is null, the model
      // falls back to its default engine, as ResetEngine does.
      if (engine != null && lexer != null)
      {
        _model.SetEngine(engine, lexer);
      }
      else
      {
        _model.ResetEngine();
      }
      // The function lists and error text depend on the engine, so they are refreshed afterwards.
      // _intelliDescription stays null until the template part has been initialized.
      if (_intelliDescription != null)
      {
        _intelliDescription.UpdateItems();
      }
      if (_viewModel != null)
      {
        _viewModel.UpdateItems();
      }
      UpdateErrorBox();
    }

    /// <summary>
    ///  Resets the Engine and Lexer to default.
    /// </summary>
    public void ResetEngine()
    {
      _model.ResetEngine();
      if (_intelliDescription != null)
      {
        _intelliDescription.UpdateItems();
      }
      if (_viewModel != null)
      {
        _viewModel.UpdateItems();
      }
      UpdateErrorBox();
    }

    /// <summary>
    /// Gets the view model that corresponding to C1ExpressionEditor.
    /// </summary>
    internal ExpressionEditorViewModel ViewModel
    {
      get
      {
        return _viewModel;
      }
    }

    private void OnDataSourceChanged(object oldValue)
    {
      // The model gets the new source before UpdateFields, so the highlighter's field list is
      // rebuilt after the change.
      _model.DataSource = DataSource;
      UpdateFields();
    }

    private void OnItemContextChanged(object oldValue)
    {
      // Same order as for DataSource: update the model first, then refresh the highlighted field
      // names.
      _model.ItemContext = ItemContext;
      UpdateFields();
    }

    private void UpdateErrorBox()
    {
      // Does nothing before the template part exists, so errors appear only once the template has
      // been applied.
      if (_elementExpressionErrorText != null)
      {
        if (IsValid)
        {
          _elementExpressionErrorText.Text = "";
          return;
        }
        // Only the first error is shown. If the expression is invalid but the model lists no
        // errors, the box is cleared.
        var errorInfo = _model.GetErrors().FirstOrDefault();
        if (errorInfo != null)
        {
          _elementExpressionErrorText.Text = errorInfo.FullMessage;
          return;
        }
        _elementExpressionErrorText.Text = "";
      }
    }

    private void OnExpressionChanged(string oldValue)
    {
      // The whole text is replaced, so the insertion point goes back to the start rather than
      // pointing into the old text.
      _viewModel.CursorPosition = 0;
      // Setting the model's Expression raises its PropertyChanged. The handler below compares the
      // values and does not write the same text back to this property.
      _model.Expression = Expression;
      // The text box and error box are synchronized only after the template has been applied;
      // before that only the model holds the text.
      if (_elementExpressionTextBox != null)
      {
        _elementExpressionTextBox.Text = Expression;
        UpdateErrorBox();
      }
    }

    // Private Methods (10) 

    private void DetachEvents()
    {
      if (_elementExpressionTextBox != null)
      {
        _elementExpressionTextBox.SelectionChanged -= _elementExpressionTextBox_SelectionChanged;
      }
      // Detaching lets the model drop its reference to this editor's handler.
      _model.PropertyChanged -= _model_PropertyChanged;
    }

    private void InitializeExpressionTextBoxPart()
    {
      // The text box gets the model before its selection events are hooked and before the
      // highlighter lists are filled. IntelliDescription is built last, on the fully initialized
      // text box.
      _elementExpressionTextBox.InitializeModel(_model);
      _elementExpressionTextBox.SelectionChanged += _elementExpressionTextBox_SelectionChanged;
      UpdateFields();
      UpdateFunctionss();
      // Starts with the caret at the end of the existing text.
      _elementExpressionTextBox.CaretPosition = _elementExpressionTextBox.Document.ContentEnd;
      _intelliDescription = new IntelliDescription(_elementExpressionTextBox, _model);
    }

    void _elementExpressionTextBox_SelectionChanged(object sender, RoutedEventArgs e)
    {
      var start = _elementExpressionTextBox.Document.ContentStart;
      System.Windows.Documents.TextPointer end = null;
      // With a selection, the position is its start; otherwise it is the caret.
      if (_elementExpressionTextBox.Selection.Text != "")
      {
        end = _elementExpressionTextBox.Selection.Start;
      }
      else
      {
        end = _elementExpressionTextBox.CaretPosition;
      }
      // The position is the character count from the start of the document. For "[A]+1" with the
      // caret after "+", the value is 4.
      _viewModel.CursorPosition = new System.Windows.Documents.TextRange(start, end).Text.Length;
    }

    private void _model_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      switch (e.PropertyName)
      {
        case "Expression":
          // The inequality check stops the loop in which the property write sets the model, and
          // the model raises this event again. Focus goes back to the text box after the model
          // changes the text.
          if (_elementExpressionTextBox != null && Expression != _model.Expression)
          {
            Expression = _model.Expression;
            _elementExpressionTextBox.Focus();
          }
          // Raised for every change to the model's Expression, whether or not the control property
          // had to be updated.
          OnExpressionChanged(EventArgs.Empty);
          break;
        case "ItemContext":
          break;
        case "DataSource":
          break;
      }
    }

    private void InitializeErrorBoxPart()
    {
    }

    private void UpdateFields()
    {
      var fields = new List<string>();
      foreach (var field in _viewModel.Fields)
      {
        // Fields are registered with their brackets so the highlighter matches them as written. A
        // field named Price becomes "[Price]".
        fields.Add("[" + field.Name + "]");
      }
      // Without a template part or a highlighter there is nothing to colour. Each update
      // re-highlights the whole content.
      if (_elementExpressionTextBox != null && _elementExpressionTextBox.CurrentHighlighter != null)
      {
        _elementExpressionTextBox.CurrentHighlighter.UpdateFields(fields);
        _elementExpressionTextBox.HighlighterContent();
      }
    }

    private void UpdateFunctionss()
    {
      var fields = new List<string>();
      // Everything except fields is passed to the highlighter by bare name, without brackets.
      foreach (var field in _model.GetExpressionItems().Where(x => x.ItemType != ItemType.Field))
      {
        fields.Add(field.Name);
      }
      if (_elementExpressionTextBox != null && _elementExpressionTextBox.CurrentHighlighter != null)
      {
        _elementExpressionTextBox.CurrentHighlighter.UpdateFunctionss(fields);
        _elementExpressionTextBox.HighlighterContent();
      }
    }

    #endregion Methods

    #region IDisposable Implementation

    /// <summary>
    /// Disposes resources held by this <see cref="C1ExpressionEditor"/> instance.
    /// </summary>
    public void Dispose()
    {
      Dispose( /*disposing:*/true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Releases unused resources held by this <see cref="C1ExpressionEditor"/> instance.
    /// </summary>
    /// <param name="disposing">
    /// This parameter is considered only if its value
    /// is <c>true</c>. If this parameter is <c>false</c> then
    /// managed resources (other <see cref="IDisposable"/> objects)
    /// referenced by this instance are not disposed.
    /// </param>
    protected virtual void Dispose(bool disposing)
    {
      // A repeated Dispose does nothing.
      if (_disposed)
        return;

      if (disposing)
      {
        // Free other state (managed objects).
        DetachEvents();
        // Only the view model is disposed here; the model is released only by detaching its event.
        if (_viewModel != null)
        {
          _viewModel.Dispose();
          _viewModel = null;
        }
      }

      // Set a flag to indicate that the object has been disposed.
      _disposed = true;
    }

    // keep track of whether the object has been disposed
    private bool _disposed;

    #endregion IDisposable Implementation

    #endregion Methods

    #region DependencyProperties

    #region ExpressionProperty

    /// <summary>
    /// Gets or sets the text expression in expression editor.
    /// </summary>
    public string Expression
    {
      get { return (string)GetValue(ExpressionProperty); }
      set { SetValue(ExpressionProperty, value); }
    }

    /// <summary> 
    /// Identifies the <see cref="Expression"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty ExpressionProperty;

    private static void OnExpressionPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var target = (d as C1ExpressionEditor);
      var oldValue = (string)e.OldValue;
      // The property is registered only on this type, so d is always a C1ExpressionEditor.
      target.OnExpressionChanged(oldValue);
    }

    #endregion ExpressionProperty

    #region DataSourceProperty

    /// <summary>
    /// Gets or sets the data source in expression editor.
    /// </summary>
    public object DataSource
    {
      get { return GetValue(DataSourceProperty); }
      set { SetValue(DataSourceProperty, value); }
    }

    /// <summary>
    /// Identifies the <see cref="DataSource"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty DataSourceProperty;

    private static void OnDataSourcePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var target = (d as C1ExpressionEditor);
      var oldValue = e.OldValue;
      target.OnDataSourceChanged(oldValue);
    }

    #endregion DataSourceProperty

    #region ItemContextProperty

    /// <summary>
    /// Gets or sets the current data item.
    /// </summary>
    public object ItemContext
    {
      get { return GetValue(ItemContextProperty); }
      set { SetValue(ItemContextProperty, value); }
    }

    /// <summary>
    /// Identifies the <see cref="ItemContext"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty ItemContextProperty;

    private static void OnItemContextPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var target = (d as C1ExpressionEditor);
      var oldValue = e.OldValue;
      target.OnItemContextChanged(oldValue);
    }

    #endregion ItemContextProperty

    #region ShowErrorBoxProperty

    /// <summary>
    /// Gets or sets a value indicating whether the ErrorBox is shown or not.
    /// </summary>
    public bool ShowErrorBox
    {
      get { return (bool)GetValue(ShowErrorBoxProperty); }
      set { SetValue(ShowErrorBoxProperty, value); }
    }

    /// <summary>
    /// Identifies the <see cref="ShowErrorBox"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty ShowErrorBoxProperty;

    #endregion ShowErrorBoxProperty

    #region UnderlineErrorsProperty

    /// <summary>
    /// Gets or sets a value indicating whether the error parts of expression are underlined.
    /// </summary>
    public bool UnderlineErrors
    {
      get { return (bool)GetValue(UnderlineErrorsProperty); }
      set { SetValue(UnderlineErrorsProperty, value); }
    }

    /// <summary>
    /// Identifies the <see cref="UnderlineErrors"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty UnderlineErrorsProperty;

    #endregion UnderlineErrorsProperty

    #region SyntaxHighlightingProperty

    /// <summary>
    /// Gets or sets a value indicating whether the color highlighting is used based on syntax.
    /// </summary>
    public bool SyntaxHighlighting
    {
      get { return (bool)GetValue(SyntaxHighlightingProperty); }
      set { SetValue(SyntaxHighlightingProperty, value); }
    }

    /// <summary>
    /// Identifies the <see cref="SyntaxHighlighting"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty SyntaxHighlightingProperty;

    #endregion SyntaxHighlightingProperty

    #endregion DependencyProperties

    #region TemplatePartsRegion

    /// <summary>
    /// Initializes a new instance of the <see cref="C1ExpressionEditor"/> class.
    /// </summary>
    public C1ExpressionEditor()
    {
      SetCustomDefaultValues();
    }
    #region Template Elements

    #region ExpressionTextBox

    /// <summary>Provide a private strongly typed field of ExpressionTextBox.</summary>
    internal C1ExpressionRichTextBox _elementExpressionTextBox;

    /// <summary>Identifies the ExpressionTextBox template part.</summary>
    internal const string ExpressionTextBoxElementName = "ExpressionTextBox";

    #endregion ExpressionTextBox
    #region ExpressionErrorText

    /// <summary>Provide a private strongly typed field of ExpressionErrorText.</summary>
    internal TextBlock _elementExpressionErrorText;

    /// <summary>Identifies the ExpressionErrorText template part.</summary>
    internal const string ExpressionErrorTextElementName = "ExpressionErrorText";

    #endregion ExpressionErrorText

    #endregion Template Elements

    #region Override Methods

    #region OnApplyTemplate

    /// <summary>
    /// Extends the <see cref="F:System.Windows.FrameworkElement.OnApplyTemplate" /> method.
    /// </summary>
    public override void OnApplyTemplate()
    {
      var initializeErrors = string.Empty;
      base.OnApplyTemplate();

      // we're loading now
      _isLoaded = true;

      // ExpressionTextBox template part is required.
      _elementExpressionTextBox = GetTemplateChild<C1ExpressionRichTextBox>(
          ExpressionTextBoxElementName, /*required:*/true, ref initializeErrors);
      if (_elementExpressionTextBox != null)
      {
        // The text box is set up as soon as it is found. The error TextBlock is read afterwards,
        // so the error box first fills on the next expression change or engine change.
        InitializeExpressionTextBoxPart();
      }
      // ExpressionErrorText template part is required.
      _elementExpressionErrorText = GetTemplateChild<TextBlock>(
          ExpressionErrorTextElementName, /*required:*/true, ref initializeErrors);
      // initialize errors 
      if (!string.IsNullOrEmpty(initializeErrors))
      {
        _isLoaded = false;
        // Control.Template is not meant to be null but it happens during design-time.
        if (Template == null)
          return;
        // do not throw an exception at design time
        if (PlatformIndependent.IsInDesignMode(this))
          return;
        // report missing template parts
        throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Template cannot be applied to C1ExpressionEditor.\nDetails: {0}", initializeErrors));
      }

    }

    #endregion OnApplyTemplate

    #region Helper Methods

    private T GetTemplateChild<T>(string childName, bool required, ref string errors)
            where T : class
    {
      // The as cast returns null instead of throwing when the child is missing or of another type.
      // VerifyTemplateChild decides whether that is added to the error text.
      var child = GetTemplateChild(childName);
      ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
      return (child as T);
    }

    private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors)
            where T : class
    {
      var resource = root.Resources[resourceName];
      ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);
      return (resource as T);
    }

    private static System.Windows.Media.Animation.Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
    {
      return GetTemplateChildResource<System.Windows.Media.Animation.Storyboard>(root, resourceName, required, ref errors);
    }

    #endregion Helper Methods

    #endregion Override Methods

    #endregion TemplatePartsRegion
  }
}
