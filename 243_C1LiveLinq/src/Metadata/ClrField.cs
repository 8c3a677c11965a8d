namespace C1.LiveLinq.Metadata {
#if LIVELINQ_STANDARD_NS
  using System;
  using System.Reflection;
#else
  using global::System;
  using global::System.Reflection;

  using Type = global::System.Type;
#endif

  class ClrField : ClrMember {
    public readonly FieldInfo _field;
    public override Type PropertyType {
      get { return _field.FieldType; }
    }
    public override MemberInfo Member {
      get { return _field; }
    }
    public ClrField(FieldInfo field)
      : base(field) {
      _field = field;
    }
    protected override object GetValueCore(object component) {
      return _field.GetValue(component);
    }
    protected override void SetValueCore(object component, object value) {
      _field.SetValue(component, TryConvertValue(value));
    }
  }
}
