/*
 * Named value holders for the script engine, each printing as its name. A variable throws on a
 * read before its first assignment and, once Constant is set, on any later assignment. A constant
 * wrapper takes its value at construction and rejects every assignment.
 */
using SmartAssembly.Attributes;
using System.Reflection;

namespace C1.Win.FlexReport.ScriptEngine
{
	internal abstract class ScriptValueWrapper
	{
		public ScriptValueWrapper(string name)
		{
			_name = name;
		}
		public override string ToString()
		{
			return Name;
		}
		public virtual string Name
		{
			get { return _name; }
		}

		string _name;

		/// <summary>
		/// Set by the constant wrapper's constructor and by the variable's setter.
		/// </summary>
		protected object m_Value;

		[Obfuscation(Exclude = true)]
		public abstract object Value
		{
            [Obfuscation(Exclude = true), DoNotObfuscate]
            get;
			[Obfuscation(Exclude = true), DoNotObfuscate]
            set;
        }
	}

	internal class ScriptVariableWrapper : ScriptValueWrapper
	{
		public ScriptVariableWrapper(string name)
			: base(name)
		{
		}

		[Obfuscation(Exclude = true)]
		public override object Value
		{
			[Obfuscation(Exclude = true), DoNotObfuscate]
			get
			{
				if (!_hasValue)
				{
					throw new ScriptException(Strings.ScriptEngineVariableNotInitialized, Name);
				}
				else
				{
					return m_Value;
				}
			}

			[Obfuscation(Exclude = true), DoNotObfuscate]
			set
			{
				// Assigning null still counts as having a value. Constant blocks only writes after
				// a value exists, so a variable marked Constant before assignment accepts exactly
				// one.
				if (_constant && _hasValue)
				{
					throw new ScriptException(Strings.ScriptEngineCannotAssignNewValueToConstant, Name);
				}
				else
				{
					m_Value = value;
					_hasValue = true;
				}
			}
		}

		public bool Constant
		{
			get
			{
				return _constant;
			}

			set
			{
				_constant = value;
			}
		}

		private bool _hasValue;
		private bool _constant;
	}

	internal class ScriptConstantWrapper : ScriptValueWrapper
	{
		public ScriptConstantWrapper(string name, object value) : base(name)
		{
			m_Value = value;
		}

		[Obfuscation(Exclude = true)]
		public override object Value
		{
			[Obfuscation(Exclude = true), DoNotObfuscate]
			get
			{
				return m_Value;
			}

			[Obfuscation(Exclude = true), DoNotObfuscate]
			set
			{
				throw new ScriptException(Strings.ScriptEngineCannotAssignNewValueToConstant, Name);
			}
		}
	}

}
