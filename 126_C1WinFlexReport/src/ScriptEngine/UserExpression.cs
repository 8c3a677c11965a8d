/*
 * Reads and writes script values reached from the object held in a token's literal, walking a
 * chain of member names and argument lists with reflection. ResolveObject walks _parms: each name
 * resolves to a property, method or indexer, and every step except a final property replaces the
 * current object, so callers get the last object and, when the chain ends on a property, its
 * PropertyInfo. GetObjectValue handles plain values and wrapper objects first, then resolves the
 * chain and reads the property or a Value member. SetObjectValue writes through wrappers or
 * resolves the target and passes it to SetPropertyCoerce, which converts the script value to the
 * property type. PrepareForSecondPass replaces the token literal with a first-pass value, so
 * UserObject returns that value afterwards.
 */
using System;
using System.Collections;
using System.Reflection;
using C1.Win.C1Document;
using C1.Win.Barcode;
using System.Drawing;
using System.ComponentModel;
using C1.Win.FlexChart;
using C1.Win.Interop;

namespace C1.Win.FlexReport.ScriptEngine
{
    //------------------------------------------------------------------------------
    /// <summary>
    /// Internal.
    /// </summary>
    internal class UserExpression : ParmExpression
    {
        private const BindingFlags c_BindFlags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.IgnoreCase;

        //------------------------------------------------------------------------------
        internal UserExpression(ScriptEngine script, Token tk, ArrayList parms)
            : base(script, tk, parms)
        {
        }

        //------------------------------------------------------------------------------
        private void ResolveObject(out PropertyInfo pi, out object obj)
        {
            Type t;
            object[] a;
            Type[] b;

            // The walk starts at the literal object, and t is read again on each pass because obj
            // changes as steps resolve.
            obj = UserObject;
            pi = null;
            for (int i = 0; i < ParmCnt; i++)
            {
                a = null;
                // By default a stays null and b is an empty type list, so a bare name matches only
                // members without parameters.
                b = new Type[0];
                t = obj.GetType();
                if (_parms[i] is String)
                {
                    string objectName = (string)_parms[i];
                    // A name followed by an ArrayList takes that list as its arguments, and i is
                    // advanced so the list is not handled again as a step of its own.
                    if (i < ParmCnt - 1 && _parms[i + 1] is ArrayList)
                    {
                        i++;
                        ArrayList arrayName = (ArrayList)_parms[i];
                        a = new object[arrayName.Count];
                        b = new Type[arrayName.Count];
                        for (int j = 0; j < arrayName.Count; j++)
                        {
                            a[j] = ((Expression)arrayName[j]).Evaluate();
                            // Argument types come from the evaluated values, so overload matching
                            // depends on runtime types; a numeric script value that evaluates to a
                            // double matches only double parameters here.
                            b[j] = a[j].GetType();
                        }
                    }
                    // Members declared on the type itself are tried before inherited ones, so a
                    // declared member wins over a base member of the same name.
                    pi = C1.Win.C1Document.Utils.GetProperty(t, objectName, BindingFlags.IgnoreCase | BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public, null, b);

                    if (pi == null)
                    {
                        pi = C1.Win.C1Document.Utils.GetProperty(t, objectName, BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public, null, b);
                    }

                    if (pi != null)
                    {
                        // A property in the middle of the chain is read and becomes the next
                        // object; a property on the last step stays in pi so the caller can read
                        // it or write to it.
                        if (pi != null && i < ParmCnt - 1)
                        {
                            obj = pi.GetValue(obj, null);
                            pi = null;
                        }
                    }
                    else
                    {
                        // Methods are tried only after no property matched, again declared members
                        // first.
                        MethodInfo mi = C1.Win.C1Document.Utils.GetMethod(t, objectName, BindingFlags.IgnoreCase | BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public, b);
                        if (mi == null)
                        {
                            mi = C1.Win.C1Document.Utils.GetMethod(t, objectName, BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public, b);
                        }

                        if (mi == null)
                        {
                            // Fallback by name and argument count when no overload matches the
                            // exact argument types. The arguments are then coerced to the declared
                            // parameter types, and any that cannot be coerced become null. Here a is
                            // dereferenced without a null check, so a method reached through a
                            // bare name with no argument list throws.
                            foreach (MethodInfo cand in t.GetMethods(BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public))
                            {
                                // The first method with the same name and parameter count is
                                // taken, in the order GetMethods returns them, whatever its
                                // parameter types are.
                                if (string.Equals(cand.Name, objectName, StringComparison.OrdinalIgnoreCase) && cand.GetParameters().Length == a.Length)
                                {
                                    mi = cand;
                                    break;
                                }
                            }
                            if (mi != null)
                            {
                                ParameterInfo[] param = mi.GetParameters();
                                if (param.Length == a.Length)
                                {
                                    for (int j = 0; j < a.Length; j++)
                                    {
                                        // Each argument is converted to its parameter type where
                                        // the script context can do so.
                                        if (!m_Script.Context.TryAsType(a[j], param[j].ParameterType, out a[j]))
                                        {
                                            a[j] = null;
                                        }
                                    }
                                }
                                else
                                {
                                    mi = null;
                                }
                            }
                        }

                        if (mi != null)
                        {
                            // The method's return value becomes the current object even on the
                            // last step, so a null pi tells the caller that obj already holds the
                            // result.
                            obj = mi.Invoke(obj, a);
                            pi = null;
                        }
                        else
                        {
                            // With arguments but no matching member, the step is treated as an
                            // index: the name is first read as a property unless it is Item, and
                            // the result is then indexed through its Item property.
                            if (a != null)
                            {
                                if (string.Compare(objectName, "Item", StringComparison.OrdinalIgnoreCase) != 0)
                                {
                                    pi = t.GetProperty(objectName, BindingFlags.IgnoreCase | BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public);
                                    if (pi == null)
                                    {
                                        pi = t.GetProperty(objectName, BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public);
                                    }
                                    if (pi != null)
                                    {
                                        obj = pi.GetValue(obj, null);
                                        t = obj.GetType();
                                    }
                                }
                                // Double arguments are truncated to int so numeric script values
                                // can match int indexers; for example 2.7 becomes index 2.
                                for (int j = 0; j < a.Length; j++)
                                {
                                    if (a[j] is Double)
                                    {
                                        a[j] = (int)(Double)a[j];
                                        b[j] = typeof(int);
                                    }
                                }
                                pi = C1.Win.C1Document.Utils.GetProperty(t, "Item", BindingFlags.IgnoreCase | BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public, null, b);
                                if (pi == null)
                                {
                                    pi = C1.Win.C1Document.Utils.GetProperty(t, "Item", BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public, null, b);
                                }
                                if (pi != null)
                                {
                                    obj = pi.GetValue(obj, a);
                                    pi = null;
                                    // The indexed value becomes the current object and the walk
                                    // moves on to the next step.
                                    continue;
                                }
                                // Objects without a matching Item property can still be indexed
                                // when they implement IList and exactly one int argument is given.
                                if (obj is IList && b.Length == 1 && b[0] == typeof(int))
                                {
                                    obj = ((IList)obj)[(int)a[0]];
                                    pi = null;
                                    continue;
                                }
                            }
                            // A name with no matching property, method or index access, including
                            // a bare name with no argument list, ends the walk with this
                            // exception.
                            throw new Exception(string.Format(Strings.ScriptEngineExceptionPropertyMethodNotFound, objectName));
                        }
                    }
                }
                else if (_parms[i] is ArrayList)
                {
                    // An argument list that does not follow a name is applied to the current
                    // object through a method named Value, and either way the walk ends here.
                    ArrayList parms = (ArrayList)_parms[i];
                    a = new object[parms.Count];
                    b = new Type[parms.Count];
                    for (int j = 0; j < parms.Count; j++)
                    {
                        // The first attempt passes the list elements unevaluated, matched by the
                        // element types themselves.
                        a[j] = parms[j];
                        b[j] = a[j].GetType();
                    }
                    MethodInfo method = C1.Win.C1Document.Utils.GetMethod(t, "Value", BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public, b);
                    if (method != null)
                    {
                        obj = method.Invoke(obj, a);
                        pi = null;
                        return;
                    }
                    // The second attempt evaluates any Expression elements and matches the method
                    // by the types of the resulting values.
                    for (int j = 0; j < parms.Count; j++)
                    {
                        if (parms[j] is Expression)
                        {
                            a[j] = ((Expression)parms[j]).Evaluate();
                            b[j] = a[j].GetType();
                        }
                    }
                    method = C1.Win.C1Document.Utils.GetMethod(t, "Value", BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public, b);
                    if (method != null)
                    {
                        obj = method.Invoke(obj, a);
                        pi = null;
                        return;
                    }
                    // If no Value method matches, the walk stops and the current object is left as
                    // it is.
                    pi = null;
                    return;
                }
                else
                {
                    // Any other kind of element ends the walk with the current object as the
                    // result.
                    pi = null;
                    return;
                }
            }
        }

        //------------------------------------------------------------------------------
        private void SetPropertyCoerce(PropertyInfo pi, object obj, object value)
        {
            // Integer, floating and decimal targets go through ToDbl followed by an explicit cast,
            // so fractions truncate toward zero; for example 3.9 assigned to an int property
            // stores 3.
            if (pi.PropertyType == typeof(byte))
            {
                pi.SetValue(obj, (byte)m_Script.ToDbl(value), null);
            }
            else if (pi.PropertyType == typeof(sbyte))
            {
                pi.SetValue(obj, (sbyte)m_Script.ToDbl(value), null);
            }
            else if (pi.PropertyType == typeof(short))
            {
                pi.SetValue(obj, (short)m_Script.ToDbl(value), null);
            }
            else if (pi.PropertyType == typeof(ushort))
            {
                pi.SetValue(obj, (ushort)m_Script.ToDbl(value), null);
            }
            else if (pi.PropertyType == typeof(int))
            {
                pi.SetValue(obj, (int)m_Script.ToDbl(value), null);
            }
            else if (pi.PropertyType == typeof(uint))
            {
                pi.SetValue(obj, (uint)m_Script.ToDbl(value), null);
            }
            else if (pi.PropertyType == typeof(long))
            {
                pi.SetValue(obj, (long)m_Script.ToDbl(value), null);
            }
            else if (pi.PropertyType == typeof(ulong))
            {
                pi.SetValue(obj, (ulong)m_Script.ToDbl(value), null);
            }
            else if (pi.PropertyType == typeof(float))
            {
                pi.SetValue(obj, (float)m_Script.ToDbl(value), null);
            }
            else if (pi.PropertyType == typeof(double))
            {
                pi.SetValue(obj, m_Script.ToDbl(value), null);
            }
            else if (pi.PropertyType == typeof(decimal))
            {
                pi.SetValue(obj, (decimal)m_Script.ToDbl(value), null);
            }
            else if (pi.PropertyType == typeof(bool))
            {
                // A boolean target is true for any nonzero number, so 0.5 gives true and 0 gives
                // false.
                pi.SetValue(obj, m_Script.ToDbl(value) != 0, null);
            }
            else if (pi.PropertyType == typeof(DateTime))
            {
                // Date and string targets are converted by the script engine, which uses its own
                // rules rather than the property's type converter.
                pi.SetValue(obj, m_Script.ToDateTime(value), null);
            }
            else if (pi.PropertyType == typeof(string))
            {
                pi.SetValue(obj, m_Script.ValueToString(value), null);
            }
            else if (pi.PropertyType == typeof(Color))
            {
                // A Color is stored as it is, a string is parsed using the script culture, and
                // anything else must convert to a number.
                if (value is Color)
                {
                    pi.SetValue(obj, value, null);
                }
                else
                {
                    string s = value as string;
                    if (s != null)
                    {
                        Color c;
                        if (Utils.TryColorFromString(s, m_Script.Culture, out c))
                        {
                            pi.SetValue(obj, c, null);
                        }
                        else
                        {
                            throw new ScriptException(Strings.ScriptEngineInvalidValueNotColor, s);
                        }
                    }
                    else
                    {
                        double d;
                        if (m_Script.TryToDbl(value, true, out d))
                        {
                            // Going through long and then an unchecked int keeps the low 32 bits,
                            // so numbers up to 4294967295 fit; when the top byte is zero the value
                            // is read as a plain OLE color, otherwise as a color that carries
                            // alpha.
                            int value2 = unchecked((int)(long)m_Script.ToDbl(value));
                            Color c = (value2 & 0xff000000) == 0
                                    ? C1Colors.FromOle(value2)
                                    : C1Colors.FromOleAlpha(value2);
                            pi.SetValue(obj, c, null);
                        }
                        else
                        {
                            throw new ScriptException(Strings.ScriptEngineInvalidValueNotColor, s);
                        }
                    }
                }
            }
            else
            {
                // Null-like values and values that already have the exact property type are
                // assigned without conversion.
                if (C1.Win.C1Document.Utils.IsNull(value))
                {
                    pi.SetValue(obj, value, null);
                    return;
                }
                if (pi.PropertyType == value.GetType())
                {
                    pi.SetValue(obj, value, null);
                    return;
                }
                // For enum targets a number is truncated to int and parsed as a numeric string, so
                // 2.0 becomes "2"; other values are parsed by name, ignoring case. If parsing
                // fails, the later branches are tried.
                if (C1.Win.C1Document.Utils.IsEnum(pi.PropertyType))
                {
                    double dblValue;
                    string strValue;
                    if (C1.Win.C1Document.Utils.TryAsNumber(value, out dblValue))
                    {
                        strValue = ((int)dblValue).ToString();
                    }
                    else
                    {
                        strValue = m_Script.ValueToString(value);
                    }
                    object enumVal;
                    try
                    {
                        enumVal = Enum.Parse(pi.PropertyType, strValue, true);
                    }
                    catch
                    {
                        enumVal = null;
                    }
                    if (enumVal != null)
                    {
                        pi.SetValue(obj, enumVal, null);
                        return;
                    }
                }
                // When the property type implements IScriptValue, the object already held by the
                // property receives the value instead of the property being replaced, so that
                // object must exist.
                if (C1.Win.C1Document.Utils.GetInterface(pi.PropertyType, "IScriptValue", false) == typeof(IScriptValue))
                {
                    IScriptValue v = pi.GetValue(obj, null) as IScriptValue;
                    if (v == null)
                    {
                        throw new Exception(string.Format(Strings.ScriptEngineCannotAssignValueViaIScriptValue, obj.GetType().FullName, pi.Name));
                    }
                    v.SetValue(value, m_Script);
                }
                else
                {
                    // Otherwise a TypeConverter that accepts the value's type is used, and if none
                    // does, the raw value is assigned.
                    TypeConverter converter = TypeDescriptor.GetConverter(pi.PropertyType);
                    if (converter != null && converter.CanConvertFrom(value.GetType()))
                    {
                        pi.SetValue(obj, converter.ConvertFrom(value), null);
                    }
                    else
                    {
                        pi.SetValue(obj, value, null);
                    }
                }
            }
        }

        public override void PrepareForSecondPass(object firstPassData, ScriptEngine secondPassEngine)
        {
            // Objects that are not ITwoPassIdentifier are simply evaluated now; an identifier
            // instead supplies its own first-pass value, given the arguments of this expression.
            ITwoPassIdentifier tpi = this.UserObject as ITwoPassIdentifier;
            object value;
            if (tpi == null)
            {
                value = this.Evaluate();
            }
            else
            {
                if (this.ParmCnt <= 0)
                {
                    value = tpi.GetFirstPassValue(m_Script, firstPassData, null);
                }
                else
                {
                    object[] parms;
                    // Only the first element is checked: if it is an argument list its expressions
                    // are evaluated, otherwise every parameter is read through Parm.
                    ArrayList list = this._parms[0] as ArrayList;
                    if (list != null)
                    {
                        parms = new object[list.Count];
                        for (int i = 0; i < parms.Length; i++)
                        {
                            parms[i] = ((Expression)list[i]).Evaluate();
                        }
                    }
                    else
                    {
                        parms = new object[this.ParmCnt];
                        for (int i = 0; i < parms.Length; i++)
                        {
                            parms[i] = this.Parm(i);
                        }
                    }

                    value = tpi.GetFirstPassValue(m_Script, firstPassData, parms);
                }
            }
            // Replacing the literal fixes the value for the second pass, since UserObject and
            // every read built on it now return this value.
            this.m_Token._literal = value;

            base.PrepareForSecondPass(firstPassData, secondPassEngine);
        }


        //------------------------------------------------------------------------------
        public override object Evaluate()
        {
            // Evaluation goes through the script engine, which receives this expression rather
            // than a computed value.
            return m_Script.GetObjectValue(this);
        }

        //------------------------------------------------------------------------------
        private object GetObjectValue(object obj)
        {
            // Read-only script values are unwrapped, and any other object is returned unchanged.
            IReadonlyScriptValue rsv = obj as IReadonlyScriptValue;
            return rsv != null ? rsv.GetValue() : obj;
        }

        //------------------------------------------------------------------------------
        public object GetObjectValue()
        {
            Type t;
            PropertyInfo pi;
            object obj, obj2;

            // The checks run in order and the first match returns, so plain values, tags and
            // wrappers are returned without resolving _parms.
            obj = UserObject;
            if (C1.Win.C1Document.Utils.IsNull(obj))
            {
                return null;
            }
            t = obj.GetType();
            if (obj is string || C1.Win.C1Document.Utils.IsValueType(t))
            {
                return obj;
            }
            // When the engine evaluates tags, a two-pass identifier yields its tag instead of its
            // value.
            if (m_Script.EvaluateTags && obj is ITwoPassIdentifier)
            {
                return ((ITwoPassIdentifier)obj).GetTag();
            }
            if (obj is ScriptValueWrapper)
            {
                return ((ScriptValueWrapper)obj).Value;
            }
            if (obj is IReadonlyScriptValue)
            {
                return ((IReadonlyScriptValue)obj).GetValue();
            }
            if (obj is ProcedureWrapper)
            {
                // A procedure wrapper is called with the full parameter list, whose last element
                // ProcedureStatement.Call reads as the argument list.
                return ((ProcedureWrapper)obj).Call(m_Script, _parms);
            }
            ResolveObject(out pi, out obj2);
            // When the chain resolves to a null object, only a static property can still be read;
            // otherwise the result is null.
            if (obj2 == null)
            {
                if (pi != null)
                    return pi.GetValue(null, null);
                else
                    return null;
            }
            t = obj2.GetType();
            // A method result or index result that is a string or value type is returned directly.
            if (pi == null && (obj2 is string || C1.Win.C1Document.Utils.IsValueType(t)))
            {
                return obj2;
            }
            if (pi != null)
            {
                // A property value found at the end of the chain is unwrapped if it is read-only
                // script value.
                return GetObjectValue(pi.GetValue(obj2, null));
            }
            else if (ParmCnt == 0)
            {
                // For a bare object with no parameters, the result is its Value property or a
                // parameterless Value method, which may be non-public, unwrapped the same way; an
                // object with neither is returned as it is.
                pi = t.GetProperty("Value", BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public);
                if (pi != null)
                {
                    return GetObjectValue(pi.GetValue(obj2, null));
                }
                MethodInfo mi = C1.Win.C1Document.Utils.GetMethod(t, "Value", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, new Type[] { });
                if (mi != null)
                {
                    return GetObjectValue(mi.Invoke(obj2, null));
                }
            }
            return obj2;
        }

        //------------------------------------------------------------------------------
        public void SetObjectValue(object value)
        {
            Type t;
            PropertyInfo pi;
            // Wrapper types take the value directly and are checked before the reflection path, so
            // their own members are never resolved by name.
            if (UserObject is ProcedureWrapper)
            {
                (UserObject as ProcedureWrapper).ReturnValue = value;
            }
            else if (UserObject is ScriptValueWrapper)
            {
                ((ScriptValueWrapper)UserObject).Value = value;
            }
            else if (UserObject is IScriptValue)
            {
                ((IScriptValue)UserObject).SetValue(value, m_Script);
            }
            else
            {
                object obj;
                ResolveObject(out pi, out obj);
                // When the walk ends on an object rather than a property, the write goes to that
                // object's Value property.
                if (pi == null)
                {
                    t = obj.GetType();
                    pi = t.GetProperty("Value", BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public);
                }
                SetPropertyCoerce(pi, obj, value);
            }
        }

        //------------------------------------------------------------------------------
        public object UserObject
        {
            get
            {
                // This is the token's literal, which PrepareForSecondPass may replace with a
                // first-pass value.
                return m_Token._literal;
            }
        }
    }
}
