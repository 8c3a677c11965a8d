/*
 * Keeps two registries in step: a list of ExpressionItem entries that describe constants,
 * operators and functions for the editor, and the script engine's own tables of constants, tokens
 * and functions it evaluates. The constructor stores the engine and calls Rebuild, which clears
 * the list and then, for each built-in, adds a display item followed by the matching engine
 * registration under an upper-case name. GetExpressionItems builds a new list on each call, with
 * the engine's fields first and the stored items after them. AddFunction appends caller-supplied
 * items and registers one custom function under the first item's upper-cased name. The engine must
 * already exist when the constructor runs, because Rebuild uses it straight away.
 */
using C1.ExpressionEditor.Engine.Lexer;
using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.ExpressionEditor.Engine.Lexer
{
    /// <summary>
    /// Contains lexer methods, that use specific script engine
    /// for implementation of expression elements.
    /// </summary>
    internal class ScriptLexer : IExpressionLexer
    {
        /// <summary>
        /// Holds the items added by Rebuild and any appended by AddFunction. Field items are not
        /// stored here; GetExpressionItems asks the engine for them on every call and puts them in
        /// front of these.
        /// </summary>
        List<ExpressionItem> _items;
        /// <summary>
        /// The engine that every registration in this class goes to, and the source of the field
        /// names and aliases read by GetExpressionItems. It is assigned once in the constructor and
        /// never replaced.
        /// </summary>
        ScriptEngine _se;

        /// <summary>
        /// Creates new instance of <see cref="ScriptLexer"/>
        /// </summary>
        /// <param name="se">Script engine instance</param>
        public ScriptLexer(ScriptEngine se)
        {
            // Must be assigned before Rebuild runs, because Rebuild calls _se on almost every
            // step. A null engine would throw NullReferenceException at the first RegisterConstant
            // call.
            _se = se;
            // The list must exist before Rebuild, which calls Clear and Add on it.
            _items = new List<ExpressionItem>();

            // Fills both sides during construction, so the editor list and the engine's tables are
            // ready as soon as the constructor returns.
            Rebuild();
        }

        /// <summary>
        /// Gets collection of available expression elements
        /// from script engine instance.
        /// </summary>
        public List<ExpressionItem> GetExpressionItems()
        {
            // Fields are read from the engine on every call rather than cached in _items, so each
            // call reflects whatever the engine returns at that moment.
            List<string> fields = _se.GetFields();
            // Used only as a lookup keyed by field name. Only the first entry stored for a field
            // is ever used.
            var aliases = _se.GetAliases();

            // A new list is built each time, so a caller that adds to or removes from the returned
            // list leaves _items unchanged.
            List<ExpressionItem> items = new List<ExpressionItem>();
            // Each field becomes a Field item whose first two values are the field name itself.
            // The third value is the first alias when the field has an entry, otherwise the field
            // name. For example, field "Price" with an alias entry holding "Cost" then "Amount"
            // gives third value "Cost", and a field with no entry gives "Price". An entry whose
            // sequence is empty gives FirstOrDefault's default value instead of the field name.
            items.AddRange(fields.Select(field =>
                new ExpressionItem(
                    field,
                    field,
                    aliases.ContainsKey(field) ? aliases[field].FirstOrDefault() : field,
                    ItemType.Field
                )));

            // Built-in and custom items come after all field items, so fields always lead the
            // returned order.
            items.AddRange(_items);

            return items;
        }


        /// <summary>
        /// Adds custom logic
        /// </summary>
        public void AddFunction(List<ExpressionItem> items, Func<List<object>, object> function, int minArgsCount, int maxArgsCount)
        {
            // items.First() is read below for the engine name and item type, so an empty list is
            // rejected here with a plain Exception that has no message. A null list throws
            // NullReferenceException at Count instead.
            if (items.Count == 0)
            {
                throw new Exception();
            }


            // Every supplied item is kept, so one function can show several call forms in the
            // editor, such as a one-argument and a two-argument form. Only one engine function is
            // registered for all of them. No duplicate check is made, so calling this twice with
            // the same items lists them twice.
            foreach (var item in items)
            {
                // Items are appended before the engine registration below, so if
                // RegisterCustomFunction throws, these items stay in _items.
                _items.Add(item);
            }

            // The first item decides both the engine name and its ItemType. Upper-casing matches
            // the convention Rebuild follows for every built-in; for example, an item named "Tax"
            // is registered as "TAX". minArgsCount and maxArgsCount are passed through unchecked.
            _se.RegisterCustomFunction(items.First().Name.ToUpper(), minArgsCount, maxArgsCount, function, items.First().ItemType);
        }

        /// <summary>
        /// Rebuilds lexer collection, so current items are cleared
        /// and new ones added.
        /// </summary>
        void Rebuild()
        {
            // Clearing first keeps repeated calls from duplicating the built-in items. It also
            // drops anything AddFunction appended earlier. Only the local list is cleared; nothing
            // here removes registrations already made on the engine.
            _items.Clear();

            // constants
            _items.Add(new ExpressionItem(
                "True",
                "True",
                ItemType.Constant));
            // Each built-in follows the same two-step pattern: a mixed-case item for display
            // ("True"), then an engine registration under the upper-case key ("TRUE") with its
            // actual value.
            _se.RegisterConstant("TRUE", true);

            _items.Add(new ExpressionItem(
                "False",
                "False",
                ItemType.Constant));
            // FALSE maps to the boolean false, mirroring TRUE above.
            _se.RegisterConstant("FALSE", false);

            _items.Add(new ExpressionItem(
                "Nothing",
                "Nothing",
                ItemType.Constant));
            // NOTHING is registered with a null value, so the constant evaluates to null.
            _se.RegisterConstant("NOTHING", null);

            // operations
            _items.Add(new ExpressionItem(
                "Plus",
                "+",
                ItemType.Operator));
            // Single-character operators use the char overload of RegisterToken, and
            // multi-character or word operators use the string overload. The TKTYPE value puts the
            // token in a group: +, & and - share ADDSUB, * / and Mod share MULDIV, the six
            // comparisons share COMPARE, and And, Or and Not share LOGIC.
            _se.RegisterToken(
                '+',
                TKID.ADD,
                TKTYPE.ADDSUB);

            _items.Add(new ExpressionItem(
                "Concat",
                "&",
                ItemType.Operator));
            // & is in the same ADDSUB group as + and -. Its display item is named "Concat", the
            // same name as the Concat text function added later, but the two items differ in
            // ItemType (Operator here, TextFuncs there).
            _se.RegisterToken(
                '&',
                TKID.CONCAT,
                TKTYPE.ADDSUB);

            _items.Add(new ExpressionItem(
                "Minus",
                "-",
                ItemType.Operator));
            // Minus is registered only as the binary SUB token here. Nothing in this method
            // registers a separate unary form.
            _se.RegisterToken(
                '-',
                TKID.SUB,
                TKTYPE.ADDSUB);

            _items.Add(new ExpressionItem(
                "Multiply",
                "*",
                ItemType.Operator));
            // * starts the MULDIV group, which / and MOD join next.
            _se.RegisterToken(
                '*',
                TKID.MUL,
                TKTYPE.MULDIV);

            _items.Add(new ExpressionItem(
                "Divide",
                "/",
                ItemType.Operator));
            // / is the last single-character arithmetic operator. The character operators in this
            // method are + & - * / = > < ( and ).
            _se.RegisterToken(
                '/',
                TKID.DIV,
                TKTYPE.MULDIV);

            _items.Add(new ExpressionItem(
                "Modulus",
                "Mod",
                ItemType.Operator));
            // A word operator: the editor shows "Mod", while the engine token is the string "MOD"
            // in upper case, the same as the other word tokens AND, OR and NOT.
            _se.RegisterToken(
                "MOD",
                TKID.MOD,
                TKTYPE.MULDIV);

            _items.Add(new ExpressionItem(
                "Equal",
                "=",
                ItemType.Operator));
            // = is registered as the EQ token in the COMPARE group and is the only equality
            // operator in this method.
            _se.RegisterToken(
                '=',
                TKID.EQ,
                TKTYPE.COMPARE);

            _items.Add(new ExpressionItem(
                "GreaterThan",
                ">",
                ItemType.Operator));
            // The single-character > also begins the two-character tokens ">=" registered below,
            // which are passed as strings.
            _se.RegisterToken(
                '>',
                TKID.GT,
                TKTYPE.COMPARE);

            _items.Add(new ExpressionItem(
                "LessThan",
                "<",
                ItemType.Operator));
            // The single-character < also begins the two-character tokens "<>" and "<=" registered
            // below.
            _se.RegisterToken(
                '<',
                TKID.LT,
                TKTYPE.COMPARE);

            _items.Add(new ExpressionItem(
                "NotEqual",
                "<>",
                ItemType.Operator));
            // "<>" is passed as a string because it is two characters long; the editor text is
            // "<>" as well.
            _se.RegisterToken(
                "<>",
                TKID.NE,
                TKTYPE.COMPARE);

            _items.Add(new ExpressionItem(
                "GreaterOrEqual",
                ">=",
                ItemType.Operator));
            // ">=" is the GE token. It is registered separately from '>' rather than built from
            // '>' and '='.
            _se.RegisterToken(
                ">=",
                TKID.GE,
                TKTYPE.COMPARE);

            _items.Add(new ExpressionItem(
                "LessOrEqual",
                "<=",
                ItemType.Operator));
            // "<=" is the LE token, registered the same way as ">=".
            _se.RegisterToken(
                "<=",
                TKID.LE,
                TKTYPE.COMPARE);

            _items.Add(new ExpressionItem(
                "And",
                "And",
                ItemType.Operator));
            // Word operators display in mixed case ("And") but are registered in upper case
            // ("AND"), the same as MOD.
            _se.RegisterToken(
                "AND",
                TKID.AND,
                TKTYPE.LOGIC);

            _items.Add(new ExpressionItem(
                "Or",
                "Or",
                ItemType.Operator));
            // OR shares the LOGIC group with AND and NOT.
            _se.RegisterToken(
                "OR",
                TKID.OR,
                TKTYPE.LOGIC);

            _items.Add(new ExpressionItem(
                "Not",
                "Not",
                ItemType.Operator));
            // NOT goes in the LOGIC group like AND and OR, even though it takes one operand.
            _se.RegisterToken(
                "NOT",
                TKID.NOT,
                TKTYPE.LOGIC);

            // Parentheses are registered with the engine but get no ExpressionItem, so they never
            // appear in the list returned by GetExpressionItems.
            _se.RegisterToken(
                '(',
                TKID.OPEN,
                TKTYPE.GROUP);

            // CLOSE pairs with OPEN above; both are in the GROUP group and are the only tokens in
            // it.
            _se.RegisterToken(
                ')',
                TKID.CLOSE,
                TKTYPE.GROUP);

            // MathFuncs
            Type[] numericValues = new Type[] { typeof(decimal), typeof(double), typeof(float), typeof(int), typeof(short), typeof(sbyte), typeof(long) };

            // The item text gives the insertion template, with one comma for each argument after
            // the first: "Abs()" takes one argument and "Round(,)" takes two. Abs accepts any of
            // the seven types in numericValues, an array also reused by Sign, Average, Max, Min
            // and Sum. IsShowDescription = false is set on this argument.
            _items.Add(new ExpressionItem(
                "Abs",
                "Abs()",
                ItemType.MathFuncs) { Arguments = new List<Argument>(1) { new Argument("Specified.number", numericValues) { IsShowDescription = false } } });

            // This RegisterFunction overload takes a single count, so ABS is registered with one
            // fixed argument count instead of a min/max range.
            _se.RegisterFunction(
                "ABS",
                1,
                MathFunctions.Abs,
                ItemType.MathFuncs);

            // The two arguments have different types, a double value and an int digit count, and
            // the template "Round(,)" has one comma for the second argument.
            _items.Add(new ExpressionItem(
                "Round",
                "Round(,)",
                ItemType.MathFuncs) { Arguments = new List<Argument>(2) { new Argument("Round.value", typeof(double)), new Argument("Round.digits", typeof(int)) } });

            // The engine count of 2 matches the two Arguments declared on the Round item.
            _se.RegisterFunction(
                    "ROUND",
                    2,
                    MathFunctions.Round,
                    ItemType.MathFuncs);

            // Acos declares one double argument, the string passed to Argument being
            // "Acos.number".
            _items.Add(new ExpressionItem(
                "Acos",
                "Acos()",
                ItemType.MathFuncs) { Arguments = new List<Argument>(1) { new Argument("Acos.number", typeof(double)) } });

            // ACOS is bound to MathFunctions.Acos with exactly one argument.
            _se.RegisterFunction(
                    "ACOS",
                    1,
                    MathFunctions.Acos,
                    ItemType.MathFuncs);

            // Asin has the same shape as Acos: one double argument.
            _items.Add(new ExpressionItem(
                "Asin",
                "Asin()",
                ItemType.MathFuncs) { Arguments = new List<Argument>(1) { new Argument("Asin.number", typeof(double)) } });

            _se.RegisterFunction(
                    "ASIN",
                    1,
                    MathFunctions.Asin,
                    ItemType.MathFuncs);

            // Atan has one double argument with IsShowDescription = false; its RegisterFunction
            // call follows directly after this item.
            _items.Add(new ExpressionItem(
                "Atan",
                "Atan()",
                ItemType.MathFuncs) { Arguments = new List<Argument>(1) { new Argument("Atan.number", typeof(double)) { IsShowDescription = false } } });
            _se.RegisterFunction(
                    "ATAN",
                    1,
                    MathFunctions.Atan,
                    ItemType.MathFuncs);

            // The item lists the arguments in the order "Atan2.x" then "Atan2.y", both double. The
            // arguments are listed in this order for the editor; the engine registration below
            // gives no argument order.
            _items.Add(new ExpressionItem(
                "Atan2",
                "Atan2(,)",
                ItemType.MathFuncs) { Arguments = new List<Argument>(2) { new Argument("Atan2.x", typeof(double)), new Argument("Atan2.y", typeof(double)) } });

            // ATAN2 is a separate function from ATAN, with a fixed count of 2.
            _se.RegisterFunction(
                    "ATAN2",
                    2,
                    MathFunctions.Atan2,
                    ItemType.MathFuncs);

            // Ceiling's single argument lists two accepted types, double and decimal, instead of
            // the full numericValues set.
            _items.Add(new ExpressionItem(
                "Ceiling",
                "Ceiling()",
                ItemType.MathFuncs) { Arguments = new List<Argument>(1) { new Argument("Ceiling.number", typeof(double), typeof(decimal)) { IsShowDescription = false } } });

            // CEILING is registered with one fixed argument.
            _se.RegisterFunction(
                    "CEILING",
                    1,
                    MathFunctions.Ceiling,
                    ItemType.MathFuncs);

            // Cos reuses the shared argument string "Specified.number", while Cosh and the other
            // trigonometric entries below use "Specified.angle".
            _items.Add(new ExpressionItem(
                "Cos",
                "Cos()",
                ItemType.MathFuncs) { Arguments = new List<Argument>(1) { new Argument("Specified.number", typeof(double)) { IsShowDescription = false } } });

            _se.RegisterFunction(
                    "COS",
                    1,
                    MathFunctions.Cos,
                    ItemType.MathFuncs);

            // Cosh has one double argument with description display turned off.
            _items.Add(new ExpressionItem(
                "Cosh",
                "Cosh()",
                ItemType.MathFuncs) { Arguments = new List<Argument>(1) { new Argument("Specified.angle", typeof(double)) { IsShowDescription = false } } });

            _se.RegisterFunction(
                    "COSH",
                    1,
                    MathFunctions.Cosh,
                    ItemType.MathFuncs);

            // Exp declares a single double argument named by "Exp.power".
            _items.Add(new ExpressionItem(
                "Exp",
                "Exp()",
                ItemType.MathFuncs) { Arguments = new List<Argument>(1) { new Argument("Exp.power", typeof(double)) { IsShowDescription = false } } });

            _se.RegisterFunction(
                    "EXP",
                    1,
                    MathFunctions.Exp,
                    ItemType.MathFuncs);

            // Floor, like Ceiling, accepts double or decimal for its single argument.
            _items.Add(new ExpressionItem(
                "Floor",
                "Floor()",
                ItemType.MathFuncs) { Arguments = new List<Argument>(1) { new Argument("Floor.number", typeof(double), typeof(decimal)) { IsShowDescription = false } } });

            _se.RegisterFunction(
                    "FLOOR",
                    1,
                    MathFunctions.Floor,
                    ItemType.MathFuncs);

            // Log10 is a separate one-argument function. Its argument string "Log.number" is the
            // same one the Log items below use.
            _items.Add(new ExpressionItem(
                "Log10",
                "Log10()",
                ItemType.MathFuncs) { Arguments = new List<Argument>(1) { new Argument("Log.number", typeof(double)) { IsShowDescription = false } } });

            _se.RegisterFunction(
                    "LOG10",
                    1,
                    MathFunctions.Log10,
                    ItemType.MathFuncs);

            // Log is listed twice, once per call form; this first item is the one-argument form
            // "Log()".
            _items.Add(new ExpressionItem(
                "Log",
                "Log()",
                ItemType.MathFuncs) { Arguments = new List<Argument>(1) { new Argument("Log.number", typeof(double)) { IsShowDescription = false } } });

            // The second Log item adds a "Log.base" argument. Both items share the name "Log" and
            // are covered by one engine registration.
            _items.Add(new ExpressionItem(
                "Log",
                "Log(,)",
                ItemType.MathFuncs) { Arguments = new List<Argument>(2) { new Argument("Log.number", typeof(double)), new Argument("Log.base", typeof(double)) } });

            // This overload takes a range: at least 1 and at most 2 arguments. So "Log(x)" and
            // "Log(x, b)" both fall within 1..2 and go to MathFunctions.Log, while three arguments
            // fall outside the range.
            _se.RegisterFunction(
                    "LOG",
                    1,
                    2,
                    MathFunctions.Log,
                    ItemType.MathFuncs);

            // Pow takes two doubles, listed in the order number then power.
            _items.Add(new ExpressionItem(
                "Pow",
                "Pow(,)",
                ItemType.MathFuncs) { Arguments = new List<Argument>(2) { new Argument("Pow.number", typeof(double)), new Argument("Pow.power", typeof(double)) } });

            // POW is registered with exactly two arguments.
            _se.RegisterFunction(
                    "POW",
                    2,
                    MathFunctions.Pow,
                    ItemType.MathFuncs);

            // No Arguments list is set, which matches the zero count used for RAND below.
            _items.Add(new ExpressionItem(
                "Rand",
                "Rand()",
                ItemType.MathFuncs));

            // A count of 0 registers RAND as a function that takes no arguments.
            _se.RegisterFunction(
                    "RAND",
                    0,
                    MathFunctions.Rand,
                    ItemType.MathFuncs);

            // RandBetween declares two int arguments, min then max. Its insertion text is
            // "RandBetween()", with no comma.
            _items.Add(new ExpressionItem(
                "RandBetween",
                "RandBetween()",
                ItemType.MathFuncs) { Arguments = new List<Argument>(2) { new Argument("RandBetween.min", typeof(int)), new Argument("RandBetween.max", typeof(int)) } });

            // RANDBETWEEN is registered with a fixed count of 2.
            _se.RegisterFunction(
                    "RANDBETWEEN",
                    2,
                    MathFunctions.RandBetween,
                    ItemType.MathFuncs);

            // Sign accepts the full numericValues set, the same as Abs.
            _items.Add(new ExpressionItem(
              "Sign",
              "Sign()",
              ItemType.MathFuncs) { Arguments = new List<Argument>(1) { new Argument("Sign.number", numericValues) { IsShowDescription = false } } });

            _se.RegisterFunction(
                    "SIGN",
                    1,
                    MathFunctions.Sign,
                    ItemType.MathFuncs);

            // Sin, Sinh, Tan and Tanh all declare one double argument with the shared string
            // "Specified.angle".
            _items.Add(new ExpressionItem(
                "Sin",
                "Sin()",
                ItemType.MathFuncs) { Arguments = new List<Argument>(1) { new Argument("Specified.angle", typeof(double)) { IsShowDescription = false } } });

            _se.RegisterFunction(
                    "SIN",
                    1,
                    MathFunctions.Sin,
                    ItemType.MathFuncs);

            _items.Add(new ExpressionItem(
                "Sinh",
                "Sinh()",
                ItemType.MathFuncs) { Arguments = new List<Argument>(1) { new Argument("Specified.angle", typeof(double)) { IsShowDescription = false } } });

            _se.RegisterFunction(
                    "SINH",
                    1,
                    MathFunctions.Sinh,
                    ItemType.MathFuncs);

            // Sqrt uses "Specified.number" for its single double argument.
            _items.Add(new ExpressionItem(
                "Sqrt",
                "Sqrt()",
                ItemType.MathFuncs) { Arguments = new List<Argument>(1) { new Argument("Specified.number", typeof(double)) { IsShowDescription = false } } });

            _se.RegisterFunction(
                    "SQRT",
                    1,
                    MathFunctions.Sqrt,
                    ItemType.MathFuncs);

            _items.Add(new ExpressionItem(
                "Tan",
                "Tan()",
                ItemType.MathFuncs) { Arguments = new List<Argument>(1) { new Argument("Specified.angle", typeof(double)) { IsShowDescription = false } } });

            _se.RegisterFunction(
                    "TAN",
                    1,
                    MathFunctions.Tan,
                    ItemType.MathFuncs);

            // Tanh is the last of the MathFuncs; everything from Abs to here uses
            // ItemType.MathFuncs for both the item and the registration.
            _items.Add(new ExpressionItem(
                "Tanh",
                "Tanh()",
                ItemType.MathFuncs) { Arguments = new List<Argument>(1) { new Argument("Specified.angle", typeof(double)) { IsShowDescription = false } } });

            _se.RegisterFunction(
                    "TANH",
                    1,
                    MathFunctions.Tanh,
                    ItemType.MathFuncs);

            // LogicalFuncs
            _items.Add(new ExpressionItem(
                "IsNull",
                "IsNull()",
                ItemType.LogicalFuncs) { Arguments = new List<Argument>(1) { new Argument("Specified.value", typeof(object)) { IsShowDescription = false } } });

            // IsNull is in the LogicalFuncs group; its one argument is typed object, so the item
            // puts no type restriction on the value.
            _se.RegisterFunction(
                    "ISNULL",
                    1,
                    LogicalFunctions.IsNull,
                    ItemType.LogicalFuncs);

            // Iif declares three arguments: a bool condition and two object results, matching the
            // three commas-worth template "Iif(,,)".
            _items.Add(new ExpressionItem(
               "Iif",
               "Iif(,,)",
               ItemType.LogicalFuncs) { Arguments = new List<Argument>(3) { new Argument("Iif.condition", typeof(bool)), new Argument("Iif.resultTrue", typeof(object)), new Argument("Iif.resultFalse", typeof(object)) } });

            // IIF is registered with a fixed count of 3, the only three-argument fixed-count
            // function among the LogicalFuncs.
            _se.RegisterFunction(
                    "IIF",
                    3,
                    LogicalFunctions.Iif,
                    ItemType.LogicalFuncs);

            // Text Functions
            _items.Add(new ExpressionItem(
              "Replace",
              "Replace(,,)",
              ItemType.TextFuncs) { Arguments = new List<Argument>(3) { new Argument("Specified.string", typeof(string)), new Argument("Replace.oldValue", typeof(string)), new Argument("Replace.newValue", typeof(string)) } });
            // REPLACE takes exactly three strings: source, old value and new value, in the order
            // listed on the item.
            _se.RegisterFunction(
                    "REPLACE",
                    3,
                    TextFunctions.Replace,
                    ItemType.TextFuncs);

            // RSet has two items: a two-argument form (string, length) and a three-argument form
            // below that adds a padding string.
            _items.Add(new ExpressionItem(
               "RSet",
               "RSet(,)",
               ItemType.TextFuncs) { Arguments = new List<Argument>(2) { new Argument("Specified.string", typeof(string)), new Argument("RSet.length", typeof(int)) } });

            // The three-argument form uses a different length argument string ("RSet.3.length")
            // from the two-argument form.
            _items.Add(new ExpressionItem(
               "RSet",
               "RSet(,,)",
               ItemType.TextFuncs) { Arguments = new List<Argument>(3) { new Argument("Specified.string", typeof(string)), new Argument("RSet.3.length", typeof(int)), new Argument("RSet.char", typeof(string)) } });

            // One registration with the range 2..3 serves both RSet items.
            _se.RegisterFunction(
                   "RSET",
                   2,
                   3,
                   TextFunctions.RSet,
                   ItemType.TextFuncs);

            // Remove, like RSet, has a two-argument form (string, start) and a three-argument form
            // that adds a count.
            _items.Add(new ExpressionItem(
              "Remove",
              "Remove(,)",
              ItemType.TextFuncs) { Arguments = new List<Argument>(2) { new Argument("Specified.string", typeof(string)), new Argument("Remove.start", typeof(int)) } });

            _items.Add(new ExpressionItem(
               "Remove",
               "Remove(,,)",
               ItemType.TextFuncs) { Arguments = new List<Argument>(3) { new Argument("Specified.string", typeof(string)), new Argument("Remove.start", typeof(int)), new Argument("Remove.count", typeof(int)) } });

            // REMOVE accepts 2 or 3 arguments, covering both Remove items.
            _se.RegisterFunction(
                   "REMOVE",
                   2,
                   3,
                   TextFunctions.Remove,
                   ItemType.TextFuncs);

            // LSet mirrors RSet: string and length, with an optional padding string in the
            // three-argument form.
            _items.Add(new ExpressionItem(
               "LSet",
               "LSet(,)",
               ItemType.TextFuncs) { Arguments = new List<Argument>(2) { new Argument("Specified.string", typeof(string)), new Argument("LSet.length", typeof(int)) } });

            _items.Add(new ExpressionItem(
               "LSet",
               "LSet(,,)",
               ItemType.TextFuncs) { Arguments = new List<Argument>(3) { new Argument("Specified.string", typeof(string)), new Argument("LSet.3.length", typeof(int)), new Argument("LSet.char", typeof(string)) } });

            // The 2..3 range covers both LSet items, the same as for RSET.
            _se.RegisterFunction(
                    "LSET",
                    2,
                    3,
                    TextFunctions.LSet,
                    ItemType.TextFuncs);

            // UCase uses the argument string "UCase.string", while LCase and most other text
            // functions use the shared "Specified.string".
            _items.Add(new ExpressionItem(
              "UCase",
              "UCase()",
              ItemType.TextFuncs) { Arguments = new List<Argument>(1) { new Argument("UCase.string", typeof(string)) { IsShowDescription = false } } });

            _se.RegisterFunction(
                    "UCASE",
                    1,
                    TextFunctions.UCase,
                    ItemType.TextFuncs);

            // LCase takes one string.
            _items.Add(new ExpressionItem(
             "LCase",
             "LCase()",
             ItemType.TextFuncs) { Arguments = new List<Argument>(1) { new Argument("Specified.string", typeof(string)) { IsShowDescription = false } } });

            _se.RegisterFunction(
                    "LCASE",
                    1,
                    TextFunctions.LCase,
                    ItemType.TextFuncs);

            // Insert declares its arguments in the order string, int index, inserted string.
            _items.Add(new ExpressionItem(
               "Insert",
               "Insert(,,)",
               ItemType.TextFuncs) { Arguments = new List<Argument>(3) { new Argument("Specified.string", typeof(string)), new Argument("Insert.index", typeof(int)), new Argument("Insert.value", typeof(string)) } });

            _se.RegisterFunction(
                    "INSERT",
                    3,
                    TextFunctions.Insert,
                    ItemType.TextFuncs);

            // Len takes one string and is registered with a fixed count of 1.
            _items.Add(new ExpressionItem(
               "Len",
               "Len()",
               ItemType.TextFuncs) { Arguments = new List<Argument>(1) { new Argument("Specified.string", typeof(string)) { IsShowDescription = false } } });

            _se.RegisterFunction(
                    "LEN",
                    1,
                    TextFunctions.Len,
                    ItemType.TextFuncs);

            _items.Add(new ExpressionItem(
               "Trim",
               "Trim()",
               ItemType.TextFuncs) { Arguments = new List<Argument>(1) { new Argument("Specified.string", typeof(string)) { IsShowDescription = false } } });

            _se.RegisterFunction(
                    "TRIM",
                    1,
                    TextFunctions.Trim,
                    ItemType.TextFuncs);

            // StartsWith, EndsWith and Contains each take two strings: the source first and the
            // value to test second.
            _items.Add(new ExpressionItem(
               "StartsWith",
               "StartsWith(,)",
               ItemType.TextFuncs) { Arguments = new List<Argument>(2) { new Argument("Specified.string", typeof(string)), new Argument("StartsWith.value", typeof(string)) } });

            _se.RegisterFunction(
                    "STARTSWITH",
                    2,
                    TextFunctions.StartsWith,
                    ItemType.TextFuncs);

            // StrReverse takes one string.
            _items.Add(new ExpressionItem(
              "StrReverse",
              "StrReverse()",
              ItemType.TextFuncs) { Arguments = new List<Argument>(1) { new Argument("Specified.string", typeof(string)) { IsShowDescription = false } } });

            _se.RegisterFunction(
                    "STRREVERSE",
                    1,
                    TextFunctions.StrReverse,
                    ItemType.TextFuncs);

            _items.Add(new ExpressionItem(
              "EndsWith",
              "EndsWith(,)",
              ItemType.TextFuncs) { Arguments = new List<Argument>(2) { new Argument("Specified.string", typeof(string)), new Argument("EndsWith.value", typeof(string)) } });

            _se.RegisterFunction(
                    "ENDSWITH",
                    2,
                    TextFunctions.EndsWith,
                    ItemType.TextFuncs);

            // Contains and InStr share the argument string "Seek.value" for the value being
            // searched for.
            _items.Add(new ExpressionItem(
               "Contains",
               "Contains(,)",
               ItemType.TextFuncs) { Arguments = new List<Argument>(2) { new Argument("Specified.string", typeof(string)), new Argument("Seek.value", typeof(string))  } });

            _se.RegisterFunction(
                    "CONTAINS",
                    2,
                    TextFunctions.Contains,
                    ItemType.TextFuncs);

            // InStr has two items: the two-argument form here, and a three-argument form that adds
            // an int start position as its last argument.
            _items.Add(new ExpressionItem(
               "InStr",
               "InStr(,)",
               ItemType.TextFuncs) { Arguments = new List<Argument>(2) { new Argument("Specified.string", typeof(string)), new Argument("Seek.value", typeof(string))  } });

            _items.Add(new ExpressionItem(
               "InStr",
               "InStr(,,)",
               ItemType.TextFuncs) { Arguments = new List<Argument>(3) { new Argument("Specified.string", typeof(string)), new Argument("Seek.value", typeof(string)), new Argument("InStr.start", typeof(int)) } });

            // A single INSTR registration with the range 2..3 covers both InStr items.
            _se.RegisterFunction(
                    "INSTR",
                    2,
                    3,
                    TextFunctions.InStr,
                    ItemType.TextFuncs);

            // Mid has a two-argument form (string, start) and a three-argument form that adds a
            // length.
            _items.Add(new ExpressionItem(
                "Mid",
                "Mid(,)",
                ItemType.TextFuncs) { Arguments = new List<Argument>(2) { new Argument("Specified.string", typeof(string)), new Argument("Mid.start", typeof(int)) } });

            _items.Add(new ExpressionItem(
                "Mid",
                "Mid(,,)",
                ItemType.TextFuncs) { Arguments = new List<Argument>(3) { new Argument("Specified.string", typeof(string)), new Argument("Mid.start", typeof(int)), new Argument("Mid.length", typeof(int)) } });

            // MID accepts 2 or 3 arguments, matching the two Mid items.
            _se.RegisterFunction(
                    "MID",
                    2,
                    3,
                    TextFunctions.Mid,
                    ItemType.TextFuncs);

            // Chr and Asc each declare one argument typed string and are registered with a fixed
            // count of 1.
            _items.Add(new ExpressionItem(
                "Chr",
                "Chr()",
                ItemType.TextFuncs) { Arguments = new List<Argument>(1) { new Argument("Specified.string", typeof(string)) { IsShowDescription = false } } });

            _se.RegisterFunction(
                    "CHR",
                    1,
                    TextFunctions.Chr,
                    ItemType.TextFuncs);

            _items.Add(new ExpressionItem(
                "Asc",
                "Asc()",
                ItemType.TextFuncs) { Arguments = new List<Argument>(1) { new Argument("Specified.string", typeof(string)) { IsShowDescription = false } } });

            _se.RegisterFunction(
                    "ASC",
                    1,
                    TextFunctions.Asc,
                    ItemType.TextFuncs);

            // IsMultiArguments marks Concat as taking a variable number of arguments. The item
            // lists only two sample arguments for the editor.
            _items.Add(new ExpressionItem(
                "Concat",
                "Concat(,)",
                ItemType.TextFuncs) { IsMultiArguments = true, Arguments = new List<Argument>(2) { new Argument("Specified.string", typeof(string)), new Argument("Concat.value", typeof(string)) } });
            // The engine range is 1..Int32.MaxValue, so Concat(a) with one argument is accepted
            // even though the item shows two, and there is effectively no upper limit.
            _se.RegisterFunction(
                    "CONCAT",
                    1,
                    Int32.MaxValue,
                    TextFunctions.Concat,
                    ItemType.TextFuncs);

            // DateTimeFuncs
            _items.Add(new ExpressionItem(
                "Now",
                "Now()",
                ItemType.DateTimeFuncs));

            // NOW, TODAY and UTCNOW are registered with a count of 0, and their items set no
            // Arguments.
            _se.RegisterFunction(
                    "NOW",
                    0,
                    DateTimeFunctions.Now,
                    ItemType.DateTimeFuncs);

            _items.Add(new ExpressionItem(
                "Today",
                "Today()",
                ItemType.DateTimeFuncs));

            // TODAY follows the same zero-argument pattern as NOW.
            _se.RegisterFunction(
                    "TODAY",
                    0,
                    DateTimeFunctions.Today,
                    ItemType.DateTimeFuncs);

            // Every Add* function takes a DateTime first and a double amount second, including
            // AddMonths, AddYears, AddTicks and AddTimeSpan, whose items also declare double.
            _items.Add(new ExpressionItem(
                "AddDays",
                "AddDays(,)",
                ItemType.DateTimeFuncs) { Arguments = new List<Argument>(2) { new Argument("Specified.date", typeof(DateTime)), new Argument("AddDays.days", typeof(double)) } });

            // Each Add* function is registered with a fixed count of 2.
            _se.RegisterFunction(
                    "ADDDAYS",
                    2,
                    DateTimeFunctions.AddDays,
                    ItemType.DateTimeFuncs);

            _items.Add(new ExpressionItem(
                "AddHours",
                "AddHours(,)",
                ItemType.DateTimeFuncs) { Arguments = new List<Argument>(2) { new Argument("Specified.date", typeof(DateTime)), new Argument("AddHours.hours", typeof(double)) } });

            _se.RegisterFunction(
                    "ADDHOURS",
                    2,
                    DateTimeFunctions.AddHours,
                    ItemType.DateTimeFuncs);

            _items.Add(new ExpressionItem(
                "AddMilliSeconds",
                "AddMilliSeconds(,)",
                ItemType.DateTimeFuncs) { Arguments = new List<Argument>(2) { new Argument("Specified.date", typeof(DateTime)), new Argument("AddMilliSeconds.milliseconds", typeof(double)) } });

            _se.RegisterFunction(
                    "ADDMILLISECONDS",
                    2,
                    DateTimeFunctions.AddMilliSeconds,
                    ItemType.DateTimeFuncs);

            _items.Add(new ExpressionItem(
                "AddMinutes",
                "AddMinutes(,)",
                ItemType.DateTimeFuncs) { Arguments = new List<Argument>(2) { new Argument("Specified.date", typeof(DateTime)), new Argument("AddMinutes.minutes", typeof(double)) } });

            _se.RegisterFunction(
                    "ADDMINUTES",
                    2,
                    DateTimeFunctions.AddMinutes,
                    ItemType.DateTimeFuncs);

            // AddMonths declares its amount as double, the same as the other Add* items.
            _items.Add(new ExpressionItem(
               "AddMonths",
               "AddMonths(,)",
               ItemType.DateTimeFuncs) { Arguments = new List<Argument>(2) { new Argument("Specified.date", typeof(DateTime)), new Argument("AddMonths.months", typeof(double)) } });

            _se.RegisterFunction(
                    "ADDMONTHS",
                    2,
                    DateTimeFunctions.AddMonths,
                    ItemType.DateTimeFuncs);

            _items.Add(new ExpressionItem(
                "AddSeconds",
                "AddSeconds(,)",
                  ItemType.DateTimeFuncs) { Arguments = new List<Argument>(2) { new Argument("Specified.date", typeof(DateTime)), new Argument("AddSeconds.seconds", typeof(double)) } });

            _se.RegisterFunction(
                "ADDSECONDS",
                2,
                DateTimeFunctions.AddSeconds,
                ItemType.DateTimeFuncs);

            _items.Add(new ExpressionItem(
                "AddTicks",
                "AddTicks(,)",
                ItemType.DateTimeFuncs) { Arguments = new List<Argument>(2) { new Argument("Specified.date", typeof(DateTime)), new Argument("AddTicks.ticks", typeof(double)) } });

            _se.RegisterFunction(
                    "ADDTICKS",
                    2,
                    DateTimeFunctions.AddTicks,
                    ItemType.DateTimeFuncs);

            // AddTimeSpan's second argument is also declared as double on the item, not as a
            // TimeSpan type.
            _items.Add(new ExpressionItem(
                "AddTimeSpan",
                "AddTimeSpan(,)",
                ItemType.DateTimeFuncs) { Arguments = new List<Argument>(2) { new Argument("Specified.date", typeof(DateTime)), new Argument("AddTimeSpan.timespan", typeof(double)) } });

            _se.RegisterFunction(
                    "ADDTIMESPAN",
                    2,
                    DateTimeFunctions.AddTimeSpan,
                    ItemType.DateTimeFuncs);

            _items.Add(new ExpressionItem(
                "AddYears",
                "AddYears(,)",
                ItemType.DateTimeFuncs) { Arguments = new List<Argument>(2) { new Argument("Specified.date", typeof(DateTime)), new Argument("AddYears.years", typeof(double)) } });

            _se.RegisterFunction(
                    "ADDYEARS",
                    2,
                    DateTimeFunctions.AddYears,
                    ItemType.DateTimeFuncs);

            // DateDiffDay uses its own argument strings ("DateDiffDay.date1",
            // "DateDiffDay.date2"), while the other DateDiff* items share "Specified.date1" and
            // "Specified.date2". Every DateDiff* item takes two DateTime values with description
            // display turned off.
            _items.Add(new ExpressionItem(
                  "DateDiffDay",
                  "DateDiffDay(,)",
                  ItemType.DateTimeFuncs) { Arguments = new List<Argument>(2) { new Argument("DateDiffDay.date1", typeof(DateTime)) { IsShowDescription = false }, new Argument("DateDiffDay.date2", typeof(DateTime)) { IsShowDescription = false } } });

            // All six DateDiff* functions (Day, Hour, MilliSecond, Minute, Second, Tick) are
            // registered with exactly two arguments.
            _se.RegisterFunction(
                    "DATEDIFFDAY",
                    2,
                    DateTimeFunctions.DateDiffDay,
                    ItemType.DateTimeFuncs);

            _items.Add(new ExpressionItem(
               "DateDiffHour",
               "DateDiffHour(,)",
               ItemType.DateTimeFuncs) { Arguments = new List<Argument>(2) { new Argument("Specified.date1", typeof(DateTime)) { IsShowDescription = false }, new Argument("Specified.date2", typeof(DateTime)) { IsShowDescription = false } } });

            _se.RegisterFunction(
                    "DATEDIFFHOUR",
                    2,
                    DateTimeFunctions.DateDiffHour,
                    ItemType.DateTimeFuncs);

            _items.Add(new ExpressionItem(
                 "DateDiffMilliSecond",
                 "DateDiffMilliSecond(,)",
                 ItemType.DateTimeFuncs) { Arguments = new List<Argument>(2) { new Argument("Specified.date1", typeof(DateTime)) { IsShowDescription = false }, new Argument("Specified.date2", typeof(DateTime)) { IsShowDescription = false } } });

            _se.RegisterFunction(
                    "DATEDIFFMILLISECOND",
                    2,
                    DateTimeFunctions.DateDiffMilliSecond,
                    ItemType.DateTimeFuncs);

            _items.Add(new ExpressionItem(
                  "DateDiffMinute",
                  "DateDiffMinute(,)",
                  ItemType.DateTimeFuncs) { Arguments = new List<Argument>(2) { new Argument("Specified.date1", typeof(DateTime)) { IsShowDescription = false }, new Argument("Specified.date2", typeof(DateTime)) { IsShowDescription = false } } });

            _se.RegisterFunction(
                    "DATEDIFFMINUTE",
                    2,
                    DateTimeFunctions.DateDiffMinute,
                    ItemType.DateTimeFuncs);

            _items.Add(new ExpressionItem(
                "DateDiffSecond",
                "DateDiffSecond(,)",
                ItemType.DateTimeFuncs) { Arguments = new List<Argument>(2) { new Argument("Specified.date1", typeof(DateTime)) { IsShowDescription = false }, new Argument("Specified.date2", typeof(DateTime)) { IsShowDescription = false } } });

            _se.RegisterFunction(
                    "DATEDIFFSECOND",
                    2,
                    DateTimeFunctions.DateDiffSecond,
                    ItemType.DateTimeFuncs);

            _items.Add(new ExpressionItem(
                "DateDiffTick",
                "DateDiffTick(,)",
                ItemType.DateTimeFuncs) { Arguments = new List<Argument>(2) { new Argument("Specified.date1", typeof(DateTime)) { IsShowDescription = false }, new Argument("Specified.date2", typeof(DateTime)) { IsShowDescription = false } } });

            _se.RegisterFunction(
                    "DATEDIFFTICK",
                    2,
                    DateTimeFunctions.DateDiffTick,
                    ItemType.DateTimeFuncs);

            // GetDate and each Get* item after it take one DateTime and are registered with a
            // count of 1.
            _items.Add(new ExpressionItem(
                "GetDate",
                "GetDate()",
                ItemType.DateTimeFuncs) { Arguments = new List<Argument>(1) { new Argument("Specified.date", typeof(DateTime)) { IsShowDescription = false } } });

            _se.RegisterFunction(
                    "GETDATE",
                    1,
                    DateTimeFunctions.GetDate,
                    ItemType.DateTimeFuncs);

            _items.Add(new ExpressionItem(
                "GetDay",
                "GetDay()",
                ItemType.DateTimeFuncs) { Arguments = new List<Argument>(1) { new Argument("Specified.date", typeof(DateTime)) { IsShowDescription = false } } });

            _se.RegisterFunction(
                    "GETDAY",
                    1,
                    DateTimeFunctions.GetDay,
                    ItemType.DateTimeFuncs);

            _items.Add(new ExpressionItem(
                "GetDayOfWeek",
                "GetDayOfWeek()",
                ItemType.DateTimeFuncs) { Arguments = new List<Argument>(1) { new Argument("Specified.date", typeof(DateTime)) { IsShowDescription = false } } });

            _se.RegisterFunction(
                    "GETDAYOFWEEK",
                    1,
                    DateTimeFunctions.GetDayOfWeek,
                    ItemType.DateTimeFuncs);

            _items.Add(new ExpressionItem(
                "GetDayOfYear",
                "GetDayOfYear()",
                ItemType.DateTimeFuncs) { Arguments = new List<Argument>(1) { new Argument("Specified.date", typeof(DateTime)) { IsShowDescription = false } } });

            _se.RegisterFunction(
                    "GETDAYOFYEAR",
                    1,
                    DateTimeFunctions.GetDayOfYear,
                    ItemType.DateTimeFuncs);

            _items.Add(new ExpressionItem(
                "GetHour",
                "GetHour()",
                ItemType.DateTimeFuncs) { Arguments = new List<Argument>(1) { new Argument("Specified.date", typeof(DateTime)) { IsShowDescription = false } } });

            _se.RegisterFunction(
                    "GETHOUR",
                    1,
                    DateTimeFunctions.GetHour,
                    ItemType.DateTimeFuncs);

            _items.Add(new ExpressionItem(
                "GetMilliSecond",
                "GetMilliSecond()",
                ItemType.DateTimeFuncs) { Arguments = new List<Argument>(1) { new Argument("Specified.date", typeof(DateTime)) { IsShowDescription = false } } });

            _se.RegisterFunction(
                    "GETMILLISECOND",
                    1,
                    DateTimeFunctions.GetMilliSecond,
                    ItemType.DateTimeFuncs);

            _items.Add(new ExpressionItem(
                "GetMinute",
                "GetMinute()",
                ItemType.DateTimeFuncs) { Arguments = new List<Argument>(1) { new Argument("Specified.date", typeof(DateTime)) { IsShowDescription = false } } });

            _se.RegisterFunction(
                    "GETMINUTE",
                    1,
                    DateTimeFunctions.GetMinute,
                    ItemType.DateTimeFuncs);

            _items.Add(new ExpressionItem(
                "GetMonth",
                "GetMonth()",
                ItemType.DateTimeFuncs) { Arguments = new List<Argument>(1) { new Argument("Specified.date", typeof(DateTime)) { IsShowDescription = false } } });

            _se.RegisterFunction(
                    "GETMONTH",
                    1,
                    DateTimeFunctions.GetMonth,
                    ItemType.DateTimeFuncs);

            _items.Add(new ExpressionItem(
                "GetSecond",
                "GetSecond()",
                ItemType.DateTimeFuncs) { Arguments = new List<Argument>(1) { new Argument("Specified.date", typeof(DateTime)) { IsShowDescription = false } } });

            _se.RegisterFunction(
                    "GETSECOND",
                    1,
                    DateTimeFunctions.GetSecond,
                    ItemType.DateTimeFuncs);

            // GetTimeOfDay follows the same one-DateTime pattern as the other Get* functions.
            _items.Add(new ExpressionItem(
               "GetTimeOfDay",
               "GetTimeOfDay()",
               ItemType.DateTimeFuncs) { Arguments = new List<Argument>(1) { new Argument("Specified.date", typeof(DateTime)) { IsShowDescription = false } } });

            _se.RegisterFunction(
                    "GETTIMEOFDAY",
                    1,
                    DateTimeFunctions.GetTimeOfDay,
                    ItemType.DateTimeFuncs);

            _items.Add(new ExpressionItem(
                "GetYear",
                "GetYear()",
                ItemType.DateTimeFuncs) { Arguments = new List<Argument>(1) { new Argument("Specified.date", typeof(DateTime)) { IsShowDescription = false } } });

            _se.RegisterFunction(
                    "GETYEAR",
                    1,
                    DateTimeFunctions.GetYear,
                    ItemType.DateTimeFuncs);

            // UtcNow, like Now and Today, has no Arguments and is registered with 0 arguments
            // below.
            _items.Add(new ExpressionItem(
                "UtcNow",
                "UtcNow()",
                ItemType.DateTimeFuncs));

            _se.RegisterFunction(
                    "UTCNOW",
                    0,
                    DateTimeFunctions.UtcNow,
                    ItemType.DateTimeFuncs);

            // AggregateFuncs
            _items.Add(new ExpressionItem(
                "Average",
                "Average()",
                ItemType.AggregateFuncs) { IsMultiArguments = true, Arguments = new List<Argument>(1) { new Argument("Specified.value", numericValues) { IsShowDescription = false } } });

            // Aggregates are registered with the range 1..Int32.MaxValue, so they need at least
            // one argument and have effectively no upper limit. Each aggregate item sets
            // IsMultiArguments and shows a single sample argument.
            _se.RegisterFunction(
                    "AVERAGE",
                    1,
                    Int32.MaxValue,
                    AggregateFunctions.Average,
                    ItemType.AggregateFuncs);

            // Count, First and Last type their argument as object, while Average, Max, Min and Sum
            // use numericValues.
            _items.Add(new ExpressionItem(
                "Count",
                "Count()",
                ItemType.AggregateFuncs) { IsMultiArguments = true, Arguments = new List<Argument>(1) { new Argument("Specified.value", typeof(object)) { IsShowDescription = false } } });
            // COUNT uses the same 1..Int32.MaxValue range as the other aggregates.
            _se.RegisterFunction(
                    "COUNT",
                    1,
                    Int32.MaxValue,
                    AggregateFunctions.Count,
                    ItemType.AggregateFuncs);

            _items.Add(new ExpressionItem(
                "First",
                "First()",
                ItemType.AggregateFuncs) { IsMultiArguments = true, Arguments = new List<Argument>(1) { new Argument("Specified.value", typeof(object)) { IsShowDescription = false } } });

            _se.RegisterFunction(
                    "FIRST",
                    1,
                    Int32.MaxValue,
                    AggregateFunctions.First,
                    ItemType.AggregateFuncs);

            _items.Add(new ExpressionItem(
                "Last",
                "Last()",
                  ItemType.AggregateFuncs) { IsMultiArguments = true, Arguments = new List<Argument>(1) { new Argument("Specified.value", typeof(object)) { IsShowDescription = false } } });

            _se.RegisterFunction(
                "LAST",
                1,
                Int32.MaxValue,
                AggregateFunctions.Last,
                ItemType.AggregateFuncs);

            // Max and Min accept the numericValues set for their repeated argument.
            _items.Add(new ExpressionItem(
                "Max",
                "Max()",
                ItemType.AggregateFuncs) { IsMultiArguments = true, Arguments = new List<Argument>(1) { new Argument("Specified.value", numericValues) { IsShowDescription = false } } });

            _se.RegisterFunction(
                    "MAX",
                    1,
                    Int32.MaxValue,
                    AggregateFunctions.Max,
                    ItemType.AggregateFuncs);

            _items.Add(new ExpressionItem(
                "Min",
                "Min()",
                ItemType.AggregateFuncs) { IsMultiArguments = true, Arguments = new List<Argument>(1) { new Argument("Specified.value", numericValues) { IsShowDescription = false } }   });

            _se.RegisterFunction(
                    "MIN",
                    1,
                    Int32.MaxValue,
                    AggregateFunctions.Min,
                    ItemType.AggregateFuncs);

            _items.Add(new ExpressionItem(
               "Sum",
               "Sum()",
               ItemType.AggregateFuncs) { IsMultiArguments = true, Arguments = new List<Argument>(1) { new Argument("Specified.value", numericValues) { IsShowDescription = false } } });

            // SUM is the last aggregate, with the same unbounded range as the others.
            _se.RegisterFunction(
                    "SUM",
                    1,
                    Int32.MaxValue,
                    AggregateFunctions.Sum,
                    ItemType.AggregateFuncs);

            // ConvertFuncs
            _items.Add(new ExpressionItem(
                "CBool",
                "CBool()",
                ItemType.ConvertFuncs) { Arguments = new List<Argument>(1) { new Argument("Convert.string", typeof(bool)) { IsShowDescription = false } } });

            // Each Convert function except CType is registered with one argument; the item's
            // declared argument type varies (bool here, string for most, object for CObj, CSByte
            // and CStr).
            _se.RegisterFunction(
                    "CBOOL",
                    1,
                    ConvertFunctions.CBool,
                    ItemType.ConvertFuncs);

            _items.Add(new ExpressionItem(
                "CByte",
                "CByte()",
                ItemType.ConvertFuncs) { Arguments = new List<Argument>(1) { new Argument("Convert.string", typeof(string)) { IsShowDescription = false } }   });

            _se.RegisterFunction(
                    "CBYTE",
                    1,
                    ConvertFunctions.CByte,
                    ItemType.ConvertFuncs);

            _items.Add(new ExpressionItem(
                "CChar",
                "CChar()",
                ItemType.ConvertFuncs) { Arguments = new List<Argument>(1) { new Argument("Convert.string", typeof(string)) { IsShowDescription = false } } });

            _se.RegisterFunction(
                    "CCHAR",
                    1,
                    ConvertFunctions.CChar,
                    ItemType.ConvertFuncs);

            _items.Add(new ExpressionItem(
                "CDate",
                "CDate()",
                ItemType.ConvertFuncs) { Arguments = new List<Argument>(1) { new Argument("Convert.string", typeof(string)) { IsShowDescription = false } } });

            _se.RegisterFunction(
                    "CDATE",
                    1,
                    ConvertFunctions.CDate,
                    ItemType.ConvertFuncs);

            _items.Add(new ExpressionItem(
                "CDbl",
                "CDbl()",
                ItemType.ConvertFuncs) { Arguments = new List<Argument>(1) { new Argument("Convert.string", typeof(string)) { IsShowDescription = false } } });

            _se.RegisterFunction(
                    "CDBL",
                    1,
                    ConvertFunctions.CDbl,
                    ItemType.ConvertFuncs);

            _items.Add(new ExpressionItem(
                "CDec",
                "CDec()",
                ItemType.ConvertFuncs) { Arguments = new List<Argument>(1) { new Argument("Convert.string", typeof(string)) { IsShowDescription = false } } });

            _se.RegisterFunction(
                    "CDEC",
                    1,
                    ConvertFunctions.CDec,
                    ItemType.ConvertFuncs);

            _items.Add(new ExpressionItem(
                "CInt",
                "CInt()",
                ItemType.ConvertFuncs) { Arguments = new List<Argument>(1) { new Argument("Convert.string", typeof(string)) { IsShowDescription = false } } });

            _se.RegisterFunction(
                    "CINT",
                    1,
                    ConvertFunctions.CInt,
                    ItemType.ConvertFuncs);

            _items.Add(new ExpressionItem(
                "CLng",
                "CLng()",
                ItemType.ConvertFuncs) { Arguments = new List<Argument>(1) { new Argument("Convert.string", typeof(string)) { IsShowDescription = false } } });

            _se.RegisterFunction(
                    "CLNG",
                    1,
                    ConvertFunctions.CLng,
                    ItemType.ConvertFuncs);

            // CObj takes an object value and uses "Specified.value" as its argument string instead
            // of "Convert.string".
            _items.Add(new ExpressionItem(
                "CObj",
                "CObj()",
                ItemType.ConvertFuncs) { Arguments = new List<Argument>(1) { new Argument("Specified.value", typeof(object)) { IsShowDescription = false } } });

            _se.RegisterFunction(
                    "COBJ",
                    1,
                    ConvertFunctions.CObj,
                    ItemType.ConvertFuncs);

            _items.Add(new ExpressionItem(
               "CSByte",
               "CSByte()",
               ItemType.ConvertFuncs) { Arguments = new List<Argument>(1) { new Argument("Convert.string", typeof(object)) { IsShowDescription = false } } });

            _se.RegisterFunction(
                    "CSBYTE",
                    1,
                    ConvertFunctions.CSByte,
                    ItemType.ConvertFuncs);

            _items.Add(new ExpressionItem(
               "CShort",
               "CShort()",
               ItemType.ConvertFuncs) { Arguments = new List<Argument>(1) { new Argument("Convert.string", typeof(string)) { IsShowDescription = false } } });

            _se.RegisterFunction(
                    "CSHORT",
                    1,
                    ConvertFunctions.CShort,
                    ItemType.ConvertFuncs);

            _items.Add(new ExpressionItem(
               "CSng",
               "CSng()",
               ItemType.ConvertFuncs) { Arguments = new List<Argument>(1) { new Argument("Convert.string", typeof(string)) { IsShowDescription = false } } });

            _se.RegisterFunction(
                    "CSNG",
                    1,
                    ConvertFunctions.CSng,
                    ItemType.ConvertFuncs);

            _items.Add(new ExpressionItem(
              "CStr",
              "CStr()",
              ItemType.ConvertFuncs) { Arguments = new List<Argument>(1) { new Argument("Specified.value", typeof(object)) { IsShowDescription = false } } });

            _se.RegisterFunction(
                    "CSTR",
                    1,
                    ConvertFunctions.CStr,
                    ItemType.ConvertFuncs);

            // CType is the only conversion that takes two arguments: the value as object and a
            // target type given as a string.
            _items.Add(new ExpressionItem(
                "CType",
                "CType(,)",
                ItemType.ConvertFuncs) { Arguments = new List<Argument>(2) { new Argument("CType.value", typeof(object)), new Argument("CType.type", typeof(string)) } });

            // CTYPE's fixed count of 2 matches the two Arguments on the CType item.
            _se.RegisterFunction(
                    "CTYPE",
                    2,
                    ConvertFunctions.CType,
                    ItemType.ConvertFuncs);

            // CUint, CULong and CUShort each use an argument string of their own ("CUint.value"
            // and so on) instead of the shared "Convert.string".
            _items.Add(new ExpressionItem(
                "CUint",
                "CUint()",
                ItemType.ConvertFuncs) { Arguments = new List<Argument>(1) { new Argument("CUint.value", typeof(string)) { IsShowDescription = false } } });

            _se.RegisterFunction(
                    "CUINT",
                    1,
                    ConvertFunctions.CUint,
                    ItemType.ConvertFuncs);

            _items.Add(new ExpressionItem(
                "CULong",
                "CULong()",
                ItemType.ConvertFuncs) { Arguments = new List<Argument>(1) { new Argument("CULong.value", typeof(string)) { IsShowDescription = false } }    });

            _se.RegisterFunction(
                    "CULONG",
                    1,
                    ConvertFunctions.CULong,
                    ItemType.ConvertFuncs);

            _items.Add(new ExpressionItem(
                "CUShort",
                "CUShort()",
                ItemType.ConvertFuncs) { Arguments = new List<Argument>(1) { new Argument("CUShort.value", typeof(string)) { IsShowDescription = false } } });

            // CUSHORT is the final registration; with it, Rebuild has added every built-in item
            // and its engine counterpart.
            _se.RegisterFunction(
                    "CUSHORT",
                    1,
                    ConvertFunctions.CUShort,
                    ItemType.ConvertFuncs);
        }
    }
}
