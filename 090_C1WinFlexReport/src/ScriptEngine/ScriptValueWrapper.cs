/*
 * Holds named values and procedures for the script engine. ScriptValueWrapper keeps the name and
 * the stored object. ScriptVariableWrapper refuses reads before its first assignment and, once
 * marked Constant, any assignment after a value exists. ScriptConstantWrapper is fixed at
 * construction and refuses every assignment. ProcedureWrapper runs a procedure statement and hands
 * back ReturnValue only for procedures that can return one.
 */
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.FlexReport.ScriptEngine
{
    internal abstract class ScriptValueWrapper
    {
        private string _name;

        /// <summary>
        /// The stored value; the derived classes set it.
        /// </summary>
        protected object m_Value;
        
        public ScriptValueWrapper(string name)
        {
            _name = name;
        }

        /// <summary>
        /// Shows the name, not the value.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

        [Obfuscation(Exclude = true)]
        public abstract object Value
        {
            [DoNotObfuscate]
            [Obfuscation(Exclude = true)]
            get;
            [DoNotObfuscate]
            [Obfuscation(Exclude = true)]
            set;
        }

        public virtual string Name
        {
            get { return _name; }
        }
    }

    internal class ScriptVariableWrapper : ScriptValueWrapper
    {
        /// <summary>
        /// Set by the first assignment, including an assignment of null, and never cleared.
        /// </summary>
        private bool _hasValue;
        private bool _constant;

        public ScriptVariableWrapper(string name)
            : base(name)
        { }

        [Obfuscation(Exclude = true)]
        public override object Value
        {
            [DoNotObfuscate]
            [Obfuscation(Exclude = true)]
            get
            {
                // A read before any assignment throws ScriptException naming the variable.
                if (!_hasValue)
                {
                    throw new ScriptException(Strings.ScriptEngineVariableNotInitialized, Name);
                }

                return m_Value;
            }
            [DoNotObfuscate]
            [Obfuscation(Exclude = true)]
            set
            {
                // Constant only blocks assignments made once a value exists, so setting it before
                // the first assignment still lets that one through.
                if (_constant && _hasValue)
                {
                    throw new ScriptException(Strings.ScriptEngineCannotAssignNewValueToConstant, Name);
                }

                m_Value = value;
                _hasValue = true;
            }
        }

        public bool Constant
        {
            get { return _constant; }
            set { _constant = value; }
        }
    }

    internal class ScriptConstantWrapper : ScriptValueWrapper
    {
        public ScriptConstantWrapper(string name, object value)
            : base(name)
        {
            m_Value = value;
        }

        [Obfuscation(Exclude = true)]
        public override object Value
        {
            [DoNotObfuscate]
            [Obfuscation(Exclude = true)]
            get
            {
                return m_Value;
            }
            [DoNotObfuscate]
            [Obfuscation(Exclude = true)]
            set
            {
                throw new ScriptException(Strings.ScriptEngineCannotAssignNewValueToConstant, Name);
            }
        }
    }

    internal class ProcedureWrapper
    {
        public ProcedureStatement Statement;
        public bool CanReturnValue;
        public object ReturnValue;

        public ProcedureWrapper(ProcedureStatement functionStatement, bool canReturnValue)
        {
            this.Statement = functionStatement;
            CanReturnValue = canReturnValue;
        }

        public object Call(ScriptEngine scriptEngine, System.Collections.ArrayList parameters)
        {
            // Cleared first so that a result from an earlier call is not returned again; whatever
            // ReturnValue holds after Statement.Call is the result.
            ReturnValue = null;
            Statement.Call(scriptEngine, parameters);
            // A procedure that cannot return a value yields null even if ReturnValue was set.
            if (!CanReturnValue)
                return null;

            return ReturnValue;
        }

        public override string ToString()
        {
            return this.Statement.Name;
        }
    }
}
