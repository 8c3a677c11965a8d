/*
 * Turns a text formula into a tree of expression objects and evaluates it, resolving names against
 * registered functions, custom functions, constants, an item context or the fields of a data
 * source. Setting Expression or DataSource starts a parse, and Evaluate and TryEvaluate fetch the
 * tree through the expression cache and run it. Parsing is recursive descent: GetToken moves _ptr
 * over _expr and leaves one lookahead token in _token, and ParseLogic, ParseCompare, ParseAddSub,
 * ParseMulDiv, ParseUnary and ParseAtom build nodes from lowest to highest precedence. Parse
 * problems are recorded in _errors instead of thrown, and most steps stop once that list is
 * non-empty. Field names come from DataTable columns or public properties of the source's item
 * type, and aliases merge user-added names with display-name attributes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Globalization;
using System.Data;
using System.Collections;
using C1.ExpressionEditor.Localization;
using System.Reflection;

namespace C1.ExpressionEditor.Engine.Lexer
{
    /// <summary>
    /// Holds the lexer state (_expr, _len, _ptr, _token) as fields, so only one parse can run at a
    /// time on an instance.
    /// </summary>
    internal class ScriptEngine : IEngine
    {
        #region ** fields

        /// <summary>
        /// Text exactly as the caller set it; it is also the key for cache lookups and removals.
        /// </summary>
        private string _expression;

        /// <summary>
        /// Trimmed working copy that the lexer scans; _len is its length and _ptr the index of the
        /// next unread character.
        /// </summary>
        private string _expr;
        private int _len;
        private int _ptr;
        /// <summary>
        /// Extra characters allowed in identifiers besides ASCII letters, digits and underscore;
        /// null allows none.
        /// </summary>
        private string _idChars;
        /// <summary>
        /// Lookahead token: every parse method expects it to hold the first token of its construct
        /// and leaves it on the token after it.
        /// </summary>
        private Token _token;
        /// <summary>
        /// Keys are chars for one-character symbols and strings for two-character comparisons and
        /// upper-cased word operators, so '&gt;' and "&gt;=" are separate entries.
        /// </summary>
        private Dictionary<object, Token> _tokenTable;
        private Dictionary<string, FunctionDefinition> _functionsTable;
        private Dictionary<string, CustomFunctionDefinition> _customFunctionsTable;
        private List<string> _fields;
        /// <summary>
        /// Rebuilt by RegisterAlias from _customAliases plus attribute metadata; _customAliases
        /// changes only through AddAlias.
        /// </summary>
        private Dictionary<string, List<string>> _aliases;
        private Dictionary<string, List<string>> _customAliases;
        private IDictionary<string, object> _constants;
        private bool _optimize;
        private ExpressionCache _cache;
        private CultureInfo _ci;
        /// <summary>
        /// First character of the culture's decimal and list separators, kept in step by the
        /// CultureInfo setter.
        /// </summary>
        private char _decimal;
        private char _listSep;
        private List<ErrorInfo> _errors;
        private object _dataSource;
        private object _itemContext;
        #endregion

        #region ** ctors
        public ScriptEngine()
        {
            _errors = new List<ErrorInfo>();
            // Set through the property, not the field, so _decimal becomes '.' and _listSep ','
            // before any parse runs.
            CultureInfo = CultureInfo.InvariantCulture;
            _tokenTable = new Dictionary<object, Token>();
            _functionsTable = new Dictionary<string, FunctionDefinition>(StringComparer.InvariantCultureIgnoreCase);
            _customFunctionsTable = new Dictionary<string, CustomFunctionDefinition>(StringComparer.InvariantCultureIgnoreCase);
            _constants = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            _cache = new ExpressionCache(this);
            // With _optimize on, Parse(string) folds constant parts and reports a fold that throws
            // as an error.
            _optimize = true;
            _fields = new List<string>();
            _aliases = new Dictionary<string, List<string>>();
            _customAliases = new Dictionary<string, List<string>>();
            _expression = string.Empty;
        }
        #endregion

        #region ** object model

        public object DataSource
        {
            get { return _dataSource; }
            set
            {
                // Compared by reference: assigning the same instance again does not rebuild the
                // field list.
                if (_dataSource != value)
                {
                    _dataSource = value;

                    // Fields are rebuilt before the parse so ParseAtom sees the new names when it
                    // resolves identifiers.
                    RegisterFields();

                    if (!string.IsNullOrEmpty(Expression))
                    {
                        Parse();
                    }
                }
            }
        }

        public object ItemContext
        {
            get { return _itemContext; }
            set
            {
                if (value != _itemContext)
                {
                    // ParseAtom picks a context binding only while ItemContext is non-null, so a
                    // cached tree goes stale only when the context appears or disappears; swapping
                    // one non-null context for another keeps it.
                    var wasContext = (_itemContext != null);
                    var isContext = (value != null);
                    _itemContext = value;
                    // Remove the previous expression from cache if new context is null or the previous context is null.
                    if ((!wasContext || !isContext) && _cache != null && !string.IsNullOrEmpty(this.Expression))
                    {
                        _cache.RemoveExpression(Expression);
                    }
                }
            }
        }

        public string Expression
        {
            get { return _expression; }
            set
            {
                // Parsing at once fills _errors, so IsValid and GetErrors describe the new text
                // right after it is set.
                if (_expression != value)
                {
                    _expression = value;
                    Parse();
                }
            }
        }

        /// <summary>
        /// Throws rather than returning a failure; TryEvaluate is the non-throwing form of the same
        /// steps.
        /// </summary>
        public object Evaluate()
        {
            // Null here means the parse recorded errors; the text is then reported through the
            // error branch below.
            Expression expr = Parse();

            if (expr != null)
            {
                var result = expr.Evaluate();

                // Nodes may record errors while evaluating, so the list is checked again after the
                // call.
                if (_errors.Count == 0)
                {
                    return result;
                }

                // Drops the cached tree for this text so a later call does not reuse a tree that
                // failed.
                _cache.RemoveExpression(Expression);
            }

            if (_errors.Count > 0)
            {
                // Only the first recorded error's message is thrown; an exception raised inside
                // expr.Evaluate is not caught here and passes to the caller as is.
                throw new Exception(_errors.FirstOrDefault().Message);
            }
            else
            {
                throw new Exception(RuntimeStrings.Errors.GetErrorByName("UnexpectedError"));
            }
        }

        public bool TryEvaluate(out object result)
        {
            result = null;
            try
            {
                Expression expr = Parse();

                if (expr != null)
                {
                    result = expr.Evaluate();

                    if (_errors.Count == 0)
                    {
                        return true;
                    }

                    _cache.RemoveExpression(Expression);
                }

                // Reached for a parse failure or for errors recorded during evaluation; details
                // stay in GetErrors.
                result = null;
                return false;
            }
            catch
            {
                // A value the evaluation cannot use (such as a text field times 2) is reported as
                // an error, and the parse is not kept, as above.
                AddError(0, 0, ErrorType.UnexpectedError);
                _cache.RemoveExpression(Expression);
                result = null;
                return false;
            }
        }

        public List<ErrorInfo> GetErrors()
        {
            // Returns a copy, so callers cannot change the engine's own list.
            return _errors.ToList();
        }

        public bool IsValid
        {
            // Reflects the last parse or evaluation; an empty expression parses with no errors and
            // so counts as valid.
            get { return _errors.Count == 0; }
        }

        public CultureInfo CultureInfo
        {
            get { return _ci; }
            set
            {
                _ci = value;
                var nf = _ci.NumberFormat;
                // Only the first character of each separator is kept; a null culture throws
                // NullReferenceException at the NumberFormat access.
                _decimal = nf.NumberDecimalSeparator[0];
                _listSep = _ci.TextInfo.ListSeparator[0];
            }
        }

        /// <summary>
        /// HasAlias throws IncorrectAliasError if the alias is itself a field key and returns true
        /// if any field already uses it; for example after AddAlias("Price","Cost"),
        /// AddAlias("Amount","Cost") throws DuplicateAliasError and AddAlias("Cost","Price") throws
        /// IncorrectAliasError. Comparisons are case-sensitive.
        /// </summary>
        public void AddAlias(string field, string alias)
        {
            if (HasAlias(alias))
            {
                throw new Exception(RuntimeStrings.Errors.GetErrorByName("DuplicateAliasError"));
            }

            if (_customAliases.ContainsKey(field))
            {
                _customAliases[field].Add(alias);
            }
            else
            {
                _customAliases.Add(field, new List<string> { alias });
            }
            // Rebuilds the merged map so the new alias appears in GetAliases at once.
            RegisterAlias();
        }

        internal void ClearErrors()
        {
            _errors.Clear();
        }

        internal List<string> GetFields()
        {
            // Returns the live list, not a copy; RegisterFields clears and refills this same
            // instance.
            return _fields;
        }

        internal Dictionary<string, List<string>> GetAliases()
        {
            return _aliases;
        }

        internal Dictionary<string, List<string>> GetCustomAliases()
        {
            return _customAliases;
        }

        public string IdentifierChars
        {
            get { return _idChars; }
            set { _idChars = value; }
        }

        internal void AddError(int position, int length, ErrorType code)
        {
            // Position and length are character offsets into the trimmed text _expr, which can
            // differ from Expression when it had leading spaces.
            _errors.Add(new ScriptErrorInfo(position, length, code));
        }

        private bool HasAlias(string alias)
        {
            // Each key is checked for equality before its alias list, so a collision with a key
            // raises IncorrectAliasError even when a duplicate alias appears in an earlier key.
            foreach (var key in _customAliases.Keys)
            {
                if (key == alias)
                {
                    throw new Exception(RuntimeStrings.Errors.GetErrorByName("IncorrectAliasError"));
                }

                if (_customAliases[key].Contains(alias))
                {
                    return true;
                }
            }
            return false;
        }

        internal void RegisterCustomFunction(string functionName, int minArgsCount, int maxArgsCount, Func<List<object>, object> fn, ItemType functionType)
        {
            // Dictionary.Add throws ArgumentException for a name already present, ignoring case; a
            // name also in the standard table is never reached because ParseAtom checks that table
            // first.
            _customFunctionsTable.Add(functionName, new CustomFunctionDefinition(minArgsCount, maxArgsCount, fn, functionType));
        }

        internal void RegisterFunction(string functionName, int minArgsCount, int maxArgsCount, ScriptEngineFunction fn, ItemType functionType)
        {
            _functionsTable.Add(functionName, new FunctionDefinition(minArgsCount, maxArgsCount, fn, functionType));
        }

        internal void RegisterFunction(string functionName, int argsCount, ScriptEngineFunction fn, ItemType functionType)
        {
            // Same minimum and maximum, so the function takes exactly argsCount arguments.
            RegisterFunction(functionName, argsCount, argsCount, fn, functionType);
        }

        internal void RegisterToken(object symbol, TKID id, TKTYPE type)
        {
            Token token = new Token(symbol, id, type);
            // Duplicate symbols throw; GetToken looks up chars for symbols and upper-case strings
            // for words, so entries must use those key forms to be found.
            _tokenTable.Add(symbol, token);
        }

        internal void RegisterConstant(string name, object value)
        {
            // Names are compared ignoring case, so "PI" and "pi" count as the same constant and
            // the second Add throws.
            _constants.Add(name, value);
        }

        private void RegisterFields()
        {
            // The list is refilled from scratch on every data source change; a null source leaves
            // it empty.
            _fields.Clear();

            var dataSrc = DataSource;
            // A DataView is unwrapped to its table so its column names become the fields.
            if (dataSrc is DataView)
            {
                dataSrc = (dataSrc as DataView).Table;
            }

            if (dataSrc is DataTable)
            {
                foreach (DataColumn column in (dataSrc as DataTable).Columns)
                {
                    _fields.Add(column.ColumnName);
                }

                // RegisterAlias reads DataSource itself, not the unwrapped table, so for a table
                // source its attribute scan looks at the DataView or DataTable class's own
                // properties.
                RegisterAlias();
                return;
            }

            // A single object lends its own type's properties; a list lends the properties of its
            // item type.
            var ty = dataSrc?.GetType();
            if (dataSrc is IList)
            {
                ty = DetermineItemType(dataSrc as IList);
            }

            if (ty != null)
            {
                // A property with no BrowsableAttribute is kept; one that has it is kept only when
                // Browsable is true. Public static properties are included as well.
                _fields.AddRange(ty.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase | BindingFlags.Static).Where(x => x.GetCustomAttributes(typeof(BrowsableAttribute), true).Count() == 0 || (x.GetCustomAttributes(typeof(BrowsableAttribute), true).First() as BrowsableAttribute).Browsable).Select(x => x.Name));
            }

            RegisterAlias();
        }

        private void RegisterAlias()
        {
            // Cleared first so removed aliases or a changed source leave no stale entries.
            _aliases.Clear();

            //Add custom alias to _aliases
            foreach (var key in _customAliases.Keys)
            {
                if (_aliases.ContainsKey(key))
                {
                    _aliases[key].AddRange(_customAliases[key].ToList());
                }
                else
                {
                    // ToList copies the list, so attribute aliases added below go into the copy
                    // and never into _customAliases.
                    _aliases.Add(key, _customAliases[key].ToList());
                }
            }

            var dataSrc = DataSource;
            var ty = dataSrc?.GetType();
            if (dataSrc is IList)
            {
                ty = DetermineItemType(dataSrc as IList);
            }

            //Add metadata alias to _aliases
            if (ty != null)
            {
                foreach (var prop in ty.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase | BindingFlags.Static))
                {
                    foreach (var attribute in prop.GetCustomAttributes(true))
                    {
                        var aliasName = "";
                        // Matched by type name, so any attribute class named DisplayAttribute or
                        // DisplayNameAttribute qualifies without a reference to its assembly.
                        switch (attribute.GetType().Name)
                        {
                            case "DisplayAttribute":
                                // ShortName wins over Name; Name is read only when ShortName is
                                // null or empty.
                                aliasName = GetValue(attribute, "ShortName") as string;
                                if (!string.IsNullOrEmpty(aliasName))
                                {
                                    break;                                
                                }
                                aliasName = GetValue(attribute, "Name") as string;
                                break;
                            case nameof(DisplayNameAttribute):
                                aliasName = GetValue(attribute, "DisplayName") as string;
                                break;
                            default:
                                break;
                        }
                        
                        // An alias equal to the property name adds nothing; otherwise it is
                        // appended after any custom aliases, so a property Price with DisplayName
                        // "Cost" and a custom alias "Amount" ends up as Price → [Amount, Cost].
                        if (!string.IsNullOrEmpty(aliasName) && !aliasName.Equals(prop.Name))
                        {
                            if (_aliases.ContainsKey(prop.Name))
                            {
                                _aliases[prop.Name].Add(aliasName);
                            }
                            else
                            {
                                _aliases.Add(prop.Name, new List<string> { aliasName });
                            }
                        }
                    }
                }
            }
        }

        private static object GetValue(object att, string propName)
        {
            var attType = att.GetType();

            // A parameterless GetXxx method is tried first, which for DisplayAttribute gives the
            // resolved GetShortName or GetName result rather than the raw property.
            var method = attType.GetMethod("Get" + propName);
            if (method != null)
            {
                // An exception from this call is not caught here, unlike the property read below.
                return method.Invoke(att, null);
            }

            var property = attType.GetProperty(propName);
            if (property != null)
            {
                try
                {
                    // A getter that throws yields null, so that attribute adds no alias.
                    return property?.GetValue(att, null);
                }
                catch { } // in case we have an exception on getting property - just ignore it (not so important)
            }

            return null;
        }

        internal Expression Parse(string expression)
        {
            // clear errors
            _errors.Clear();

            // tokenize & remove white space
            _expr = expression.Trim();
            // Length is taken after trimming, so all positions in later errors are offsets into
            // the trimmed text.
            _len = _expr.Length;
            _ptr = 0;

            // if no expression, return this
            if (string.IsNullOrEmpty(_expr))
            {
                // Returned without touching the lexer state, so _token keeps whatever the previous
                // parse left.
                return new Expression(this, string.Empty);
            }

            // optional '=' at the beginning...
            if (_len > 0 && _expr[0] == '=')
            {
                // A leading '=' is skipped as in a spreadsheet formula: "=1+2" parses like "1+2".
                _ptr++;
            }

            // parse into tree of expression objects, check for closure
            Expression expr = ParseExpression();
            if (_errors.Count > 0)
            {
                return null;
            }
            // Leftover input after a complete expression: for "1 2" the parse stops at the token 2
            // with _ptr at 3, so the error covers position 2, length 1.
            if (_token.ID != TKID.END)
            {
                var length = _token.Value == null ? -1 : _token.Value.ToString().Length;
                // A token with no value gives length -1; one whose text is empty is widened to 1
                // so the error still marks a character.
                length = length == 0 ? 1 : length;
                AddError(_ptr - 1, length, ErrorType.SyntaxError);
                return null;
            }

            // optimize; a constant part that cannot be evaluated (such as "a" * 2) is an error of
            // the expression, as its evaluation would be
            if (_optimize)
            {
                try
                {
                    expr = expr.Optimize();
                }
                catch
                {
                    AddError(0, 0, ErrorType.UnexpectedError);
                    return null;
                }
            }

            // return optimized expression
            return expr;
        }

        protected virtual void ParseField(ref char c)
        {
            int i;
            var len = ExpressionLength;
            // Scans from the character after '[' up to the first ']'; brackets do not nest and the
            // name may hold spaces or operators.
            for (i = 1; i + CurrentPointer < len; i++)
            {
                c = OptimizedExpression[CurrentPointer + i];
                if (c == ']')
                {
                    break;
                }
            }
            // When '[' is the last character the loop never runs and c is still '[', so this also
            // reports a bracket at the end of the text.
            if (c != ']')
            {
                AddError(CurrentPointer, 1, ErrorType.CanNotFindFinalSquareBracket);
                return;
            }
            // For "[Unit Price]*2" at pointer 0 the loop stops at i = 11, giving the name "Unit
            // Price" and moving the pointer to 12, just past ']'.
            var s = OptimizedExpression.Substring(CurrentPointer + 1, i - 1);
            CurrentPointer += i + 1;
            // An identifier token, so a bracketed name is resolved by ParseAtom exactly like a
            // bare one.
            CurrentToken = new Token(s, TKID.ATOM, TKTYPE.IDENTIFIER);
        }

        protected virtual bool IsField(char c)
        {
            return c == '[';
        }

        protected virtual void ParseString(ref char c)
        {
            int i;
            var len = ExpressionLength;

            for (i = 1; i + CurrentPointer < len; i++)
            {
                c = OptimizedExpression[CurrentPointer + i];
                if (c == '"')
                {
                    // A quote followed by another quote (34 is the code of '"') is an escaped
                    // quote and skipped; only a quote that is last or followed by another
                    // character closes the string.
                    if (i + CurrentPointer >= len - 1 || OptimizedExpression[CurrentPointer + i + 1] != 34)
                    {
                        break;
                    }
                    i++;
                }
            }
            // The second test catches a loop that ran out of text without a closing quote.
            if (c != '"' || i + CurrentPointer >= len)
            {
                AddError(CurrentPointer, 1, ErrorType.CanNotFindFinalQuote);
                return;
            }

            var s = OptimizedExpression.Substring(CurrentPointer + 1, i - 1);
            CurrentPointer += i + 1;
            // For the text "a""b" (six characters) the loop closes at i = 5 and the literal
            // becomes a"b after the doubled quotes are collapsed.
            CurrentToken = new Token(s.Replace("\"\"", "\""), TKID.ATOM, TKTYPE.LITERAL);
        }

        protected virtual bool IsString(char c)
        {
            return c == '"';
        }

        protected virtual void ParseDate(ref char c)
        {
            int i;
            var len = ExpressionLength;
            for (i = 1; i + CurrentPointer < len; i++)
            {
                c = OptimizedExpression[CurrentPointer + i];
                if (c == '#')
                {
                    break;
                }
            }

            // A lone '#' as the whole expression leaves c on the opening '#', which the length
            // test catches.
            if (c != '#' || len == 1)
            {
                AddError(CurrentPointer, CurrentPointer + i, ErrorType.CanNotFindFinalDateDelimiter);
                return;
            }

            DateTime dt;
            // The text between the '#' delimiters is parsed with the engine's culture, so the
            // accepted date formats follow CultureInfo.
            if (!DateTime.TryParse(OptimizedExpression.Substring(CurrentPointer + 1, i - 1), _ci, DateTimeStyles.None, out dt))
            {
                AddError(CurrentPointer, CurrentPointer + i, ErrorType.IncorrectDateFormat);
                return;
            }

            CurrentPointer += i + 1;
            CurrentToken = new Token(dt, TKID.ATOM, TKTYPE.LITERAL);
        }

        protected virtual bool IsDate(char c)
        {
            return c == '#';
        }

        protected bool IsLetter(char c)
        {
            // ASCII only; letters outside a–z and A–Z start or continue an identifier only when
            // listed in IdentifierChars.
            return (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z');
        }

        /// <summary>
        /// These accessors let a subclass that overrides ParseField, ParseString or ParseDate read
        /// and move the shared lexer state.
        /// </summary>
        protected int CurrentPointer
        {
            get { return _ptr; }
            set { _ptr = value; }
        }

        protected int ExpressionLength
        {
            get { return _len; }
        }

        protected string OptimizedExpression
        {
            get { return _expr; }
        }

        protected Token CurrentToken
        {
            get { return _token; }
            set { _token = value; }
        }
        #endregion

        #region ** implementation

        private static Type DetermineItemType(IList list)
        {
            // A generic list gives its declared item type, so an empty List<T> still yields T's
            // properties.
            var enumerableOfT = list.GetType()
                .GetInterfaces()
                .Where(i => i.IsGenericType)
                .FirstOrDefault(i => i.GetGenericTypeDefinition() == typeof(IEnumerable<>));
            if (enumerableOfT != null)
            {
                return enumerableOfT.GetGenericArguments()[0];
            }

            // A non-generic list has no declared item type; an empty one gives no fields,
            // otherwise the first element's runtime type is used.
            if (list.Count == 0)
            {
                return null;
            }

            return list[0].GetType();
        }

        private Expression Parse()
        {
            // A null expression is treated as empty text, which parses with no errors.
            if (Expression == null)
            {
                return Parse(string.Empty);
            }

            if (_cache == null)
            {
                return Parse(Expression);
            }

            // The cache is keyed by the expression text, so the same text maps to the same lookup.
            return _cache[Expression];
        }

        private void GetToken()
        {
            // eat white space
            while (_ptr < _len && _expr[_ptr] <= ' ')
                _ptr++;
            if (_ptr >= _len)
            {
                // END is a GROUP token with no value; ParseAtom reports it as ExpressionExpected,
                // as in "1+".
                _token = new Token(null, TKID.END, TKTYPE.GROUP);
                return;
            }

            // get current char
            int i;
            char c = _expr[_ptr];

            // symbol?
            var isLetter = IsLetter(c);
            var isDigit = (c >= '0' && c <= '9');
            if (!isLetter && !isDigit)
            {
                var nnext = _ptr + 1 >= _len ? 0 : _expr[_ptr + 1];
                // A decimal separator followed by a digit starts a number like ".5" and skips the
                // symbol checks.
                if (!(c == _decimal && (nnext >= 48 && nnext <= 57)))
                {
                    // Checked before the token table, so the culture's list separator always
                    // separates arguments, even if the table also holds that character.
                    if (c == _listSep)
                    {
                        _token = new Token(c, TKID.COMMA, TKTYPE.GROUP);
                        _ptr++;
                        return;
                    }

                    // could be an operator
                    Token token;
                    if (_tokenTable.TryGetValue(c, out token))
                    {
                        _token = token;
                        _ptr++;

                        if (_ptr < _len)
                        {
                            // After '<' or '>' the two-character text is tried too, so a
                            // registered "<=" or "<>" wins over the single symbol.
                            if (c == '>' || c == '<')
                            {
                                if (_tokenTable.TryGetValue(_expr.Substring(_ptr - 1, 2), out token))
                                {
                                    _token = token;
                                    _ptr++;
                                }
                            }
                        }

                        return;
                    }
                }
            }

            // numeric constant
            if (isDigit || c == _decimal)
            {
                // Digits build the value and div counts decimal places: for "12.5", value reaches
                // 125 and div 10, giving 12.5. A second separator ends the number, so "1.5.2"
                // yields 1.5 and leaves ".2".
                bool exp = false, pct = false;
                double div = -1, value = 0;
                for (i = 0; i + _ptr < _len; i++)
                {
                    c = _expr[_ptr + i];
                    if (c >= '0' && c <= '9')
                    {
                        value = value * 10 + (c - '0');
                        if (div > -1)
                            div *= 10;
                        continue;
                    }
                    if (c == _decimal && div < 0)
                    {
                        div = 1;
                        continue;
                    }
                    // With an exponent the loop only finds where the number ends; ParseDouble
                    // converts that text, so "1e3" gives 1000.
                    if ((c == 'E' || c == 'e') && !exp)
                    {
                        exp = true;
                        // The character after the 'e' is read only when one exists.
                        c = _ptr + i + 1 < _len ? _expr[_ptr + i + 1] : '\0';
                        if (c == '+' || c == '-')
                            i++;
                        continue;
                    }
                    break;
                }

                // parse
                if (!exp)
                {
                    if (div > 1)
                        value /= div;
                    if (pct)
                        value /= 100;
                }
                else
                {
                    try
                    {
                        value = ParseDouble(_expr.Substring(_ptr, i), _ci);
                    }
                    catch (FormatException)
                    {
                        AddError(_ptr, i, ErrorType.SyntaxError);
                        return;
                    }
                }

                // done
                _token = new Token(value, TKID.ATOM, TKTYPE.LITERAL);
                // The pointer moves only after a number is read; on a format error it stays on the
                // number.
                _ptr += i;
                return;
            }

            // field?
            if (IsField(c))
            {
                ParseField(ref c);
                return;
            }

            // string?
            if (IsString(c))
            {
                ParseString(ref c);
                return;
            }

            // date?
            if (IsDate(c))
            {
                ParseDate(ref c);
                return;
            }

            // identifier?
            if (!isLetter && c != '_')
            {
                // not letter or underscore: try _idChars
                if (_idChars == null || _idChars.IndexOf(c) < 0)
                {
                    AddError(_ptr, 1, ErrorType.IdentifierExpected);
                    return;
                }
            }

            // parse
            for (i = 1; i + _ptr < _len; i++)
            {
                c = _expr[_ptr + i];
                isLetter = IsLetter(c);
                isDigit = (c >= '0' && c <= '9');
                if (!isLetter && !isDigit && c != '_' && (_idChars == null || _idChars.IndexOf(c) < 0))
                {
                    break;
                }
            }

            // identifier
            var s = _expr.Substring(_ptr, i);
            _ptr += i;

            // is alpha operator?
            Token tk;
            // Word operators are looked up upper-cased, so their table keys must be upper-case for
            // any spelling to match; the pointer has already moved past the word.
            if (_tokenTable.TryGetValue(s.ToUpper(), out tk))
            {
                _token = tk;
                return;
            }

            // must be identifier
            _token = new Token(s, TKID.ATOM, TKTYPE.IDENTIFIER);
        }

        private static double ParseDouble(string str, CultureInfo ci)
        {
            // handle percentages which .NET doesn't handle (doh!)
            if (str.Length > 0 && str[str.Length - 1] == ci.NumberFormat.PercentSymbol[0])
            {
                str = str.Substring(0, str.Length - 1);
                return double.Parse(str, NumberStyles.Any, ci) / 100;
            }

            // use .NET conversion
            return double.Parse(str, NumberStyles.Any, ci);
        }

        private List<Expression> GetArguments()
        {
            // save state
            var pos = _ptr;
            // The saved pointer and token let the call undo its lookahead when no '(' follows.
            var token = _token;

            // look for open paren
            GetToken();
            if (_token.ID != TKID.OPEN)
            {
                _ptr = pos;
                _token = token;
                return null;
            }

            // look for close paren (no arguments)
            pos = _ptr;
            GetToken();
            // Empty "()" returns null like a missing list, so both count as zero arguments; _token
            // is left on the CLOSE, which ParseAtom consumes.
            if (_token.ID == TKID.CLOSE || _errors.Count > 0)
            {
                return null;
            }
            // Rewinds so ParseExpression re-reads the first argument's token itself.
            _ptr = pos;

            // gather arguments
            var args = new List<Expression>();
            var arg = ParseExpression();
            args.Add(arg);
            // Each ParseExpression leaves _token on the token after its argument, which must be a
            // comma or the closing parenthesis.
            while (_token.ID == TKID.COMMA && _errors.Count == 0)
            {
                arg = ParseExpression();
                args.Add(arg);
            }

            // check close paren
            if (_token.ID != TKID.CLOSE)
            {
                AddError(_ptr - 1, 1, ErrorType.CanNotFindFinalBracket);
                return null;
            }

            // done
            return args;
        }

        private Token GetMember()
        {
            // save state
            var pos = _ptr;
            var token = _token;

            // look for period
            GetToken();
            // Without a '.' the lookahead is undone and null ends the member chain in ParseAtom.
            if (_token.ID != TKID.PERIOD)
            {
                _ptr = pos;
                _token = token;
                return null;
            }
            GetToken();
            if (_token.Type != TKTYPE.IDENTIFIER)
            {
                // No position is known here, so the error carries -1 for both position and length.
                AddError(-1, -1, ErrorType.IdentifierExpected);
                return null;
            }

            // done
            return _token;
        }

        private Expression ParseExpression()
        {
            // get first token parse expression
            GetToken();

            if (_token == null)
            {
                return null;
            }

            if (_errors.Count > 0)
            {
                return null;
            }

            // The first token is already read, so the chain starts at the lowest precedence level
            // with it as lookahead.
            return ParseLogic();
        }

        private Expression ParseLogic()
        {
            var expr = ParseCompare();
            // Operators at each level are left-associative: "a - b - c" becomes (a - b) - c.
            while (_token.Type == TKTYPE.LOGIC && _errors.Count == 0)
            {
                // get right side of expression
                var token = _token;
                // IN takes a parenthesised list; any logic operator after the list continues the
                // chain.
                if (token.ID == TKID.IN)
                {
                    var arguments = GetArguments();
                    expr = new InExpression(this, arguments, expr);
                    // GetArguments leaves _token on the closing parenthesis, so one more token is
                    // read before the loop tests for another logic operator.
                    GetToken();
                    continue;
                }
                GetToken();
                var expr2 = ParseCompare();

                // build binary expression
                expr = new BinaryExpression(this, token, expr, expr2);
            }
            return expr;
        }

        private Expression ParseCompare()
        {
            var expr = ParseAddSub();
            // Operands come from ParseAddSub, so "1 + 2 * 3 > 6" compares (1 + (2 * 3)) with 6.
            while (_token.Type == TKTYPE.COMPARE && _errors.Count == 0)
            {
                // get right side of expression
                var token = _token;
                GetToken();
                Expression expr2 = ParseAddSub();

                // build binary expression
                expr = new BinaryExpression(this, token, expr, expr2);
            }
            return expr;
        }

        private Expression ParseAddSub()
        {
            var expr = ParseMulDiv();
            while (_token.Type == TKTYPE.ADDSUB && _errors.Count == 0)
            {
                // get right side of expression
                var token = _token;
                GetToken();
                var expr2 = ParseMulDiv();

                // build binary expression
                expr = new BinaryExpression(this, token, expr, expr2);
            }

            return expr;
        }

        private Expression ParseMulDiv()
        {
            var expr = ParseUnary();
            while (_token.Type == TKTYPE.MULDIV && _errors.Count == 0)
            {
                // get right side of expression
                var token = _token;
                GetToken();
                var expr2 = ParseUnary();

                // build binary expression
                expr = new BinaryExpression(this, token, expr, expr2);
            }
            return expr;
        }

        private Expression ParseUnary()
        {
            // The operand is a single atom, so "-a * b" parses as (-a) * b and "-(1+2)" works
            // through the parenthesis case.
            if (_token.ID == TKID.ADD || _token.ID == TKID.SUB || _token.ID == TKID.NOT)
            {
                // get operator and expression
                var token = _token;
                GetToken();
                var expr = ParseAtom();
                return new UnaryExpression(this, token, expr);
            }
            else
            {
                return ParseAtom();
            }
        }

        private Expression ParseAtom()
        {
            Expression expr = null;
            FunctionDefinition fnDef = null;
            CustomFunctionDefinition customFnDef = null;
            string atom;

            // evaluate token
            switch (_token.Type)
            {
                // literals
                case TKTYPE.LITERAL:
                    expr = new Expression(this, _token);
                    break;

                // identifiers (variables, functions, fields)
                case TKTYPE.IDENTIFIER:

                    // The lookup order below decides meaning: standard function, custom function,
                    // constant, item context member path, data source field, and only then an
                    // error.
                    atom = (string)_token.Value;

                    // standard functions
                    if (_functionsTable.TryGetValue(atom, out fnDef))
                    {
                        var args = GetArguments();
                        var nArgs = args == null ? 0 : args.Count;
                        // A failed count leaves expr null, so the check after the switch adds an
                        // UnexpectedError after the count error.
                        if (CheckArgsCount(fnDef.MinArgsCount, fnDef.MaxArgsCount, nArgs))
                        {
                            expr = new FunctionExpression(this, fnDef, args);
                        }
                    }

                    // custom functions
                    else if (_customFunctionsTable.TryGetValue(atom, out customFnDef))
                    {
                        var args = GetArguments();
                        var nArgs = args == null ? 0 : args.Count;
                        if (CheckArgsCount(customFnDef.MinArgsCount, customFnDef.MaxArgsCount, nArgs))
                        {
                            expr = new CustomFunctionExpression(this, customFnDef, args);
                        }
                    }

                    // constants
                    else if (_constants.ContainsKey(atom))
                    {
                        expr = new VariableExpression(this, _constants, atom);
                    }

                    else if (ItemContext != null)
                    {
                        //ParseDotSeparatedMembers
                        var bindingInfos = new List<BindingInfo>();
                        // With an item context set, any name left unresolved becomes a dotted path
                        // such as A.B.C, each part with an optional argument list; the field list
                        // is not consulted in that case.
                        for (var info = CurrentToken; info != null; info = GetMember())
                        {
                            bindingInfos.Add(new BindingInfo((string) info.Value, GetArguments()));
                        }

                        //Create new Binding based on item context
                        expr = new BindingExpression(this, bindingInfos, CultureInfo, false);
                    }

                    // fields
                    else if (DataSource != null && _fields.Contains(atom))
                    {
                        var bindingInfos = new List<BindingInfo>();
                        bindingInfos.Add(new BindingInfo(atom, null));
                        //Create new Binding based on data source
                        expr = new BindingExpression(this, bindingInfos, CultureInfo, true);
                    }

                    else
                    {
                        // this may be a use of a missing function or a missing assembly reference
                        var pos = _ptr - atom.Length;
                        // For a bracketed name the pointer also counts the closing ']': in "[Foo]"
                        // the pointer is 5 and pos 2, and the '[' at 0 moves pos to 1, the F.
                        if (pos - 2 >= 0)
                        {
                            if (_expr[pos - 2] == '[')
                            {
                                pos--;
                            }
                        }

                        AddError(pos, atom.Length, ErrorType.UnexpectedIdentifier);
                        return null;
                    }
                    break;

                case TKTYPE.GROUP:
                    // The lexer has already passed the '(', so one back is its position, used if
                    // the matching ')' is missing.
                    var pp = _ptr - 1;
                    // Only an opening parenthesis can start an atom here; END, CLOSE or COMMA
                    // means an operand is missing.
                    if (_token.ID != TKID.OPEN)
                    {
                        AddError(_ptr, 1, ErrorType.ExpressionExpected);
                        return null;
                    }
                    GetToken();
                    if (_errors.Count == 0)
                    {
                        // ParseLogic, not ParseExpression, because the first token inside the
                        // parentheses is already read.
                        expr = ParseLogic(); // inside parens: expression
                    }
                    if (_token.ID != TKID.CLOSE)
                    {
                        AddError(pp, 1, ErrorType.UnbalancedParenthesis);
                        return null;
                    }
                    break;
            }

            // did this work?
            if (expr == null)
            {
                // Also reached for token types the switch does not handle, such as a binary
                // operator where an operand is expected.
                AddError(_ptr, 1, ErrorType.UnexpectedError);
                return null;
            }

            // move on
            GetToken();

            // done
            return expr;
        }

        private bool CheckArgsCount(int minArgsCount, int maxArgsCount, int argsCount)
        {
            // -1 means no bound on that side. The error spans from the function's '(' to the
            // current pointer.
            if (minArgsCount != -1 && argsCount < minArgsCount)
            {
                // Only the text up to the pointer is searched, so the matching '(' found is that
                // of the call just parsed.
                var text = _ptr >= _expr.Length ? _expr : _expr.Substring(0, _ptr);
                var index = GetStartBracketIndex(text);
                index = index == -1 ? _ptr : index;
                AddError(index, _ptr - index, ErrorType.TooFewParameters);
                return false;
            }

            if (maxArgsCount != -1 && argsCount > maxArgsCount)
            {
                var text = _ptr >= _expr.Length ? _expr : _expr.Substring(0, _ptr);
                var index = GetStartBracketIndex(text);
                index = index == -1 ? _ptr : index;
                AddError(index, _ptr - index, ErrorType.TooManyParameters);
                return false;
            }

            return true;
        }

        private int GetStartBracketIndex(string text)
        {
            // Starts one before the end to skip the ')' that ends the text; for "ABS(1,2)" the
            // walk stops at index 3, so the error covers "(1,2)", position 3, length 5.
            var i = text.Length - 2;
            // Each ')' met raises the depth and each '(' lowers it, so nested calls inside the
            // arguments are stepped over; index 0 is never examined.
            for (int brackets = 1; brackets > 0 && i > 0; i--)
            {
                if (text[i] == ')')
                {
                    brackets++;
                }
                if (text[i] == '(')
                {
                    brackets--;
                }
            }
            i++;
            // If no '(' is found, as for a call written without parentheses, -1 tells the caller
            // to use the pointer with zero length.
            return text[i] == '(' ? i : -1;
        }
        #endregion
    }
}
