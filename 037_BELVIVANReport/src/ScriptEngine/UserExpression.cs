/*
 * Reads and writes a script identifier whose token literal holds a host object, walking its chain
 * of member names and argument lists in _parms by reflection. Reading unwraps wrappers and
 * script-value interfaces, calls procedures, or resolves the chain with ResolveObject and reads
 * the final property. Writing resolves the same chain and stores the value through
 * SetPropertyCoerce, which converts script values to the property's type. PrepareForSecondPass
 * replaces the token literal with a computed value, so later reads and writes act on that value.
 */
using System;
using System.Collections;
using System.Reflection;
using BELVIVAN.Document;
using BELVIVAN.Core;
using System.Windows.Media;
using System.ComponentModel;

namespace BELVIVAN.Report.ScriptEngine
{
	internal class UserExpression : ParmExpression
	{
		/// <summary>
		/// Case-insensitive lookup of public instance and static members. Callers first add
		/// DeclaredOnly so that members declared on the runtime type are found before inherited
		/// ones.
		/// </summary>
		private const BindingFlags c_BindFlags = BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;

		internal UserExpression(ScriptEngine script, Token tk, ArrayList parms)
			: base(script, tk, parms)
		{
		}

		/// <summary>
		/// Starts from UserObject. A string entry is a member name, and an ArrayList right after it
		/// is that member's argument list. Every step but the last replaces obj with the member's
		/// result. On return, pi is the final property, left unread so the caller can get or set
		/// it, or null when obj is already the final value.
		/// </summary>
		void ResolveObject(out PropertyInfo pi, out object obj)
		{
			obj = UserObject;
			pi = null;

			for (int i = 0; i < ParmCnt; i++)
			{
				object[] parms = null;
				Type[] types = new Type[0];
				Type type = obj.GetType();

				if (_parms[i] is string)
				{
					string propName = (string)_parms[i];

					// The argument list is consumed here. The runtime types of the evaluated
					// arguments choose the overload.
					if (i < ParmCnt - 1 && _parms[i + 1] is ArrayList)
					{
						i++;

						ArrayList ar = (ArrayList)_parms[i];
						parms = new object[ar.Count];
						types = new Type[ar.Count];
						for (int j = 0; j < ar.Count; j++)
						{
							parms[j] = ((Expression)ar[j]).Evaluate();
							types[j] = parms[j].GetType();
						}
					}

					pi = Document.Utils.GetProperty(type, propName, BindingFlags.DeclaredOnly | c_BindFlags, null, types);

					if (pi == null)
					{
						pi = Document.Utils.GetProperty(type, propName, c_BindFlags, null, types);
					}

                    if (pi != null)
                    {
                        // An intermediate property is read and the walk continues, while the last
                        // one is left in pi.
                        if (pi != null && i < ParmCnt - 1)
                        {
                            obj = pi.GetValue(obj, null);
                            pi = null;
                        }
                    }
                    else
                    {
                        var m = Document.Utils.GetMethod(type, propName, BindingFlags.DeclaredOnly | c_BindFlags, types);
                        if (m == null)
                        {
                            m = Document.Utils.GetMethod(type, propName, c_BindFlags, types);
                        }
                        if (m == null)
                        {
                            // Last resort: look up the method by name and argument count, then
                            // coerce each argument to the declared parameter type. An argument that
                            // cannot be coerced is passed as null. Reaching this point with no
                            // argument list throws on parms.Length.
                            foreach (var cand in type.GetMethods(c_BindFlags))
                            {
                                if (string.Equals(cand.Name, propName, StringComparison.OrdinalIgnoreCase) && cand.GetParameters().Length == parms.Length)
                                {
                                    m = cand;
                                    break;
                                }
                            }

                            if (m != null)
                            {
                                var pis = m.GetParameters();
                                if (pis.Length == parms.Length)
                                {
                                    for (int j = 0; j < parms.Length; j++)
                                    {
                                        if (!m_Script.Context.TryAsType(parms[j], pis[j].ParameterType, out parms[j]))
                                        {
                                            parms[j] = null;
                                        }
                                    }
                                }
                                else
                                {
                                    m = null;
                                }
                            }
                        }

                        if (m != null)
                        {
                            // The method's result becomes the object for the next step of the
                            // chain.
                            obj = m.Invoke(obj, parms);
                            pi = null;
                        }
                        else
                        {
                            // An unknown name with arguments is treated as an indexer. A name
                            // other than Item is first read as a property, and its value is then
                            // indexed, so Rows(2) reads Rows and then Item[2].
                            if (parms != null)
                            {
                                if (string.Compare(propName, "Item", StringComparison.OrdinalIgnoreCase) != 0)
                                {
                                    pi = type.GetProperty(propName, BindingFlags.DeclaredOnly | c_BindFlags);
                                    if (pi == null)
                                    {
                                        pi = type.GetProperty(propName, c_BindFlags);
                                    }

                                    if (pi != null)
                                    {
                                        obj = pi.GetValue(obj, null);
                                        type = obj.GetType();
                                    }
                                }

                                // Script numbers are doubles, so they are truncated to int to
                                // match integer indexers; 2.7 becomes 2.
                                for (int j = 0; j < parms.Length; j++)
                                {
                                    if (parms[j] is double)
                                    {
                                        parms[j] = (int)((double)parms[j]);
                                        types[j] = typeof(int);
                                    }
                                }

                                pi = Document.Utils.GetProperty(type, "Item", BindingFlags.DeclaredOnly | c_BindFlags, null, types);
                                if (pi == null)
                                {
                                    pi = Document.Utils.GetProperty(type, "Item", c_BindFlags, null, types);
                                }

                                if (pi != null)
                                {
                                    obj = pi.GetValue(obj, parms);
                                    pi = null;
                                    continue;
                                }
                                // Lists with no matching Item indexer are indexed directly with a
                                // single int.
                                if (obj is IList && types.Length == 1 && types[0] == typeof(int))
                                {
                                    obj = ((IList)obj)[(int)parms[0]];
                                    pi = null;
                                    continue;
                                }
                            }

                            throw new Exception(string.Format(Strings.ScriptEngineExceptionPropertyMethodNotFound, propName));
                        }
                    }
				}
                else
                {
                    // An argument list with no name before it is applied to the current object
                    // through a method named Value. The raw expression objects are tried first,
                    // then their evaluated values. Resolution stops here, so any remaining entries
                    // are ignored.
                    if (_parms[i] is ArrayList)
                    {
                        ArrayList ar = (ArrayList)_parms[i];
                        parms = new object[ar.Count];
                        types = new Type[ar.Count];
                        for (int j = 0; j < ar.Count; j++)
                        {
                            parms[j] = ar[j];
                            types[j] = parms[j].GetType();
                        }

                        var m = Document.Utils.GetMethod(type, "Value", c_BindFlags, types);
                        if (m != null)
                        {
                            obj = m.Invoke(obj, parms);
                            pi = null;
                            return;
                        }

                        for (int j = 0; j < ar.Count; j++)
                        {
                            if (ar[j] is Expression)
                            {
                                parms[j] = ((Expression)ar[j]).Evaluate();
                                types[j] = parms[j].GetType();
                            }
                        }

                        m = Document.Utils.GetMethod(type, "Value", c_BindFlags, types);
                        if (m != null)
                        {
                            obj = m.Invoke(obj, parms);
                            pi = null;
                            return;
                        }
                    }

                    // No property is left pending, even when no Value method matched.
                    pi = null;
					return;
				}
			}
		}

		/// <summary>
		/// Numeric targets go through ToDbl and a C# cast, which truncates toward zero, so 3.9
		/// stored into an int gives 3. Bool targets take true for any nonzero number.
		/// </summary>
		void SetPropertyCoerce(PropertyInfo pi, object obj, object value)
		{
			if (pi.PropertyType == typeof(byte))
				pi.SetValue(obj, (byte)m_Script.ToDbl(value), null);
			else if (pi.PropertyType == typeof(sbyte))
				pi.SetValue(obj, (sbyte)m_Script.ToDbl(value), null);
			else if (pi.PropertyType == typeof(short))
				pi.SetValue(obj, (short)m_Script.ToDbl(value), null);
			else if (pi.PropertyType == typeof(ushort))
				pi.SetValue(obj, (ushort)m_Script.ToDbl(value), null);
			else if (pi.PropertyType == typeof(int))
				pi.SetValue(obj, (int)m_Script.ToDbl(value), null);
			else if (pi.PropertyType == typeof(uint))
				pi.SetValue(obj, (uint)m_Script.ToDbl(value), null);
			else if (pi.PropertyType == typeof(long))
				pi.SetValue(obj, (long)m_Script.ToDbl(value), null);
			else if (pi.PropertyType == typeof(ulong))
				pi.SetValue(obj, (ulong)m_Script.ToDbl(value), null);
			else if (pi.PropertyType == typeof(float))
				pi.SetValue(obj, (float)m_Script.ToDbl(value), null);
			else if (pi.PropertyType == typeof(double))
				pi.SetValue(obj, m_Script.ToDbl(value), null);
			else if (pi.PropertyType == typeof(decimal))
				pi.SetValue(obj, (decimal)m_Script.ToDbl(value), null);
			else if (pi.PropertyType == typeof(bool))
				pi.SetValue(obj, m_Script.ToDbl(value) != 0, null);
			else if (pi.PropertyType == typeof(DateTime))
				pi.SetValue(obj, m_Script.ToDateTime(value), null);
			else if (pi.PropertyType == typeof(string))
				pi.SetValue(obj, m_Script.ValueToString(value), null);
			else if (pi.PropertyType == typeof(Color))
			{
				if (value is Color)
					pi.SetValue(obj, value, null);
				else
				{
					string strValue = value as string;
					if (strValue != null)
					{
						Color color;
						if (Utils.TryColorFromString(strValue, m_Script.Culture, out color))
						{
							pi.SetValue(obj, color, null);
						}
						else
						{
							throw new ScriptException(Strings.ScriptEngineInvalidValueNotColor, strValue);
						}
					}
					else
					{
						double dbl;
						if (m_Script.TryToDbl(value, true, out dbl))
						{
							// A numeric colour is truncated to an integer. A zero top byte selects
							// FromOle, and anything else selects FromOleAlpha.
							int z = unchecked((int)(long)m_Script.ToDbl(value));
							Color c;
							if ((z & 0xff000000) == 0)
								c = ColorEx.FromOle(z);
							else
								c = ColorEx.FromOleAlpha(z);
							pi.SetValue(obj, c, null);
						}
						else
						{
							throw new ScriptException(Strings.ScriptEngineInvalidValueNotColor, strValue);
						}
					}
				}
			}
			else
			{
				// Null values, and values already of the property's exact type, are stored
				// unchanged.
				if (Document.Utils.IsNull(value))
				{
					pi.SetValue(obj, value, null);
				}
				else if (pi.PropertyType == value.GetType())
				{
					pi.SetValue(obj, value, null);
				}
				else
				{
					// A number is truncated and parsed as its numeric text; anything else is
					// parsed by its string form, ignoring case. A failed parse falls through to
					// the steps below.
					if (Document.Utils.IsEnum(pi.PropertyType))
					{
						double dbl;
						string s;
						if (Document.Utils.TryAsNumber(value, out dbl))
						{
							s = ((int)dbl).ToString();
						}
                        else
                        {
                            s = m_Script.ValueToString(value);
                        }
						object enumValue;
						try
						{
							enumValue = Enum.Parse(pi.PropertyType, s, true);
						}
						catch 
						{
							enumValue = null;
						}
						if (enumValue != null)
						{
							pi.SetValue(obj, enumValue, null);
							return;
						}
					}

					// A property whose type implements IScriptValue receives the value inside its
					// existing object instead of having the object replaced.
					if (Document.Utils.GetInterface(pi.PropertyType, "IScriptValue", false) == typeof(IScriptValue))
					{
						var v = pi.GetValue(obj, null) as IScriptValue;
						if (v == null)
						{
							throw new Exception(string.Format(Strings.ScriptEngineCannotAssignValueViaIScriptValue, obj.GetType().FullName, pi.Name));
						}
                        v.SetValue(value, m_Script);
                        return;
					}

                    // A TypeConverter is the last conversion tried; otherwise the raw value is
                    // passed to SetValue as it is.
                    TypeConverter conv = TypeDescriptor.GetConverter(pi.PropertyType);
					if (conv != null && conv.CanConvertFrom(value.GetType()))
						pi.SetValue(obj, conv.ConvertFrom(value), null);
					else
						pi.SetValue(obj, value, null);
				}
			}
		}

		#region Two pass processing

		/// <summary>
		/// Computes a value now and stores it in m_Token._literal, so UserObject returns that value
		/// afterwards. An ITwoPassIdentifier gets its arguments from the first argument list when
		/// _parms[0] is one, and otherwise from Parm for each position.
		/// </summary>
		public override void PrepareForSecondPass(object firstPassData, ScriptEngine secondPassEngine)
		{
			object value;

			ITwoPassIdentifier ident = UserObject as ITwoPassIdentifier;
			if (ident == null)
			{
				value = Evaluate();
			}
			else if (ParmCnt <= 0)
			{
				value = ident.GetFirstPassValue(m_Script, firstPassData, null);
			}
			else
			{
				object[] parms;
				ArrayList ar = _parms[0] as ArrayList;

				if (ar != null)
				{
					parms = new object[ar.Count];

					for (int i = 0; i < parms.Length; i++)
					{
						parms[i] = ((Expression)ar[i]).Evaluate();
					}
				}
				else
				{
					parms = new object[ParmCnt];

					for (int i = 0; i < parms.Length; i++)
					{
						parms[i] = Parm(i);
					}
				}
				value = ident.GetFirstPassValue(m_Script, firstPassData, parms);
			}

			m_Token._literal = value;

			base.PrepareForSecondPass(firstPassData, secondPassEngine);
		}

		#endregion


		/// <summary>
		/// Reads go through the engine's GetObjectValue with this expression instead of resolving
		/// here.
		/// </summary>
		public override object Evaluate()
		{
			return m_Script.GetObjectValue(this);
		}

		/// <summary>
		/// Unwraps an IReadonlyScriptValue result; any other value is returned unchanged.
		/// </summary>
		object GetObjectValue(object obj)
		{
			IReadonlyScriptValue rsv = obj as IReadonlyScriptValue;
			if (rsv != null)
			{
				return rsv.GetValue();
			}
			return obj;
		}

		/// <summary>
		/// The checks run in this order: null, strings and value types, tags when EvaluateTags is
		/// set, the wrapper types, procedure calls with _parms, and finally chain resolution. The
		/// first match decides the result.
		/// </summary>
		public object GetObjectValue()
		{
			PropertyInfo pi;
			object obj = UserObject;

			if (Document.Utils.IsNull(obj))
			{
				return null;
			}

			Type type = obj.GetType();

			if (obj is string || Document.Utils.IsValueType(type))
			{
				return obj;
			}
			if (m_Script.EvaluateTags && obj is ITwoPassIdentifier)
			{
				return ((ITwoPassIdentifier)obj).GetTag();
			}

			{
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
					return ((ProcedureWrapper)obj).Call(m_Script, _parms);
				}
				ResolveObject(out pi, out obj);
				if (obj == null)
					return pi == null ? null : pi.GetValue(null, null);
				type = obj.GetType();
				if (pi == null && (obj is string || Document.Utils.IsValueType(type)))
				{
					return obj;
				}
			}
			if (pi != null)
				return GetObjectValue(pi.GetValue(obj, null));
			// An object with no chain yields its Value property or parameterless Value method when
			// it has one, and the result is unwrapped.
			if (ParmCnt == 0)
			{
				pi = type.GetProperty("Value", BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);

				if (pi != null)
				{
					return GetObjectValue(pi.GetValue(obj, null));
				}

				// generic value
				MethodInfo mi = Document.Utils.GetMethod(type, "Value", BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic, new Type[] { });
				if (mi != null)
				{
					return GetObjectValue(mi.Invoke(obj, null));
				}
			}

			return obj;
		}

		public void SetObjectValue(object value)
		{
			object obj = UserObject;

			// Wrappers and IScriptValue objects take the value themselves, with no reflection. A
			// ProcedureWrapper stores it as its ReturnValue.
			if (obj is ProcedureWrapper)
			{
				(obj as ProcedureWrapper).ReturnValue = value;
				return;
			}

			if (obj is ScriptValueWrapper)
			{
				((ScriptValueWrapper)obj).Value = value;
				return;
			}

			if (obj is IScriptValue)
			{
				((IScriptValue)obj).SetValue(value, m_Script);
				return;
			}

			ResolveObject(out PropertyInfo pi, out obj);

            // When the chain ends on an object instead of a property, that object's Value property
            // becomes the target.
            pi = pi ?? obj.GetType().GetProperty("Value", BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);

            SetPropertyCoerce(pi, obj, value);

        }

		/// <summary>
		/// The token's literal, which PrepareForSecondPass can replace.
		/// </summary>
		public object UserObject
		{
			get
			{
                return m_Token._literal;
			}
		}

	}
}
