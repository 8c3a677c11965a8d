/*
 * Copies a dependency property value from a source object to a target object and keeps the two in
 * step. The constructor binds the private SourceSink property one-way to the source by property
 * name. Each change of that binding calls OnSourceSinkChanged, which re-reads the source through
 * SourceProperty and then sets or clears the target. Dispose removes the binding, after which
 * changes no longer reach the target.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace BELVIVAN.Schedule
{
  class PropertyPropagator : DependencyObject
  {
    readonly DependencyObject _sourceObject;
    readonly DependencyProperty _sourceProperty;

    readonly DependencyObject _targetObject;
    readonly DependencyProperty _targetProperty;

    /// <summary>
    /// This is the binding path, and it should name the same property as _sourceProperty, because
    /// the binding only signals changes while the copied value is read through _sourceProperty.
    /// </summary>
    private readonly string _sourcePropertyName;

    // the property is used to redirect changes
    static readonly DependencyProperty SourceSinkProperty = DependencyProperty.Register(
      "SourceSink", typeof(Object), typeof(PropertyPropagator), new PropertyMetadata(null, OnSourceSinkChanged));

    internal PropertyPropagator(DependencyObject sourceObject, DependencyProperty sourceProperty, string sourcePropertyName,DependencyObject targetObject, DependencyProperty targetProperty)
    {
      if (sourceObject == null)
        throw new ArgumentNullException("sourceObject");
      if (sourceProperty == null)
        throw new ArgumentNullException("sourceProperty");

      if (targetObject == null)
        throw new ArgumentNullException("targetObject");
      if (targetProperty == null)
        throw new ArgumentNullException("targetProperty");

      _sourceObject = sourceObject;
      _sourcePropertyName = sourcePropertyName;
      _sourceProperty = sourceProperty;

      _targetObject = targetObject;
      _targetProperty = targetProperty;

      // Init runs last, after every field is set, because setting the binding can raise
      // OnSourceSinkChanged straight away, and that reads these fields.
      Init();
    }

    public void Dispose()
    {
      BindingOperations.ClearBinding(this, SourceSinkProperty);
    }

    void Init()
    {
      Binding binding = new Binding(_sourcePropertyName);
      binding.Mode = BindingMode.OneWay;
      binding.Source = SourceObject;
      BindingOperations.SetBinding(this, SourceSinkProperty, binding);
    }

    public DependencyObject SourceObject
    {
      get { return _sourceObject; }
    }

    public DependencyProperty SourceProperty
    {
      get { return _sourceProperty; }
    }

    public DependencyObject TargetObject
    {
      get { return _targetObject; }
    }

    public DependencyProperty TargetProperty
    {
      get { return _targetProperty; }
    }

    void ProcessSourceValueChanged()
    {
      // A null value or one reference-equal to the metadata default clears the target instead of
      // setting it, so the target falls back to its own value sources.
      object sourceValue = SourceObject.GetValue(SourceProperty);

      // if source value is null or default value, we need clear our property
      if (sourceValue == null || object.ReferenceEquals(
        SourceProperty.GetMetadata(SourceObject.GetType()).DefaultValue,
        SourceObject.GetValue(SourceProperty)))
      {
        TargetObject.ClearValue(TargetProperty);
      }
      else
      {
        TargetObject.SetValue(TargetProperty, sourceValue);
      }
    }

    static void OnSourceSinkChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      ((PropertyPropagator)d).ProcessSourceValueChanged();
    }
  }
}
