namespace C1.ExpressionEditor.Localization
{
    using System;
    using System.CodeDom.Compiler;
    using System.Diagnostics;
    using System.Globalization;
    using System.Reflection;

    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0"), DebuggerNonUserCode]
    public class RuntimeStrings : Common<RuntimeStrings>
    {
        private static CultureInfo resourceCulture;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        public static CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        public static class Description
        {
            public static string GetConstant(string name)
            {
                return ResourceManager.GetString("Constants." + name, resourceCulture);
            }

            public static string GetOperator(string name)
            {
                return ResourceManager.GetString("Operators." + name, resourceCulture);
            }

            public static string GetArgument(string name)
            {
                return ResourceManager.GetString("Arguments." + name, resourceCulture);
            }

            public static string GetFunction(string name)
            {
                return ResourceManager.GetString("Functions." + name, resourceCulture);
            }
        }

        public static class Categories
        {
            private static string GetString(MethodBase mi)
            {
                var res = new System.Text.StringBuilder(mi.Name.Substring(4));
                for (var type = mi.DeclaringType; type.DeclaringType != null; type = type.DeclaringType)
                {
                    res.Insert(0, ".");
                    res.Insert(0, type.Name);
                }
                return ResourceManager.GetString(res.ToString(), resourceCulture);
            }

            public static string Functions
            {
                get
                {
                    return GetString(MethodBase.GetCurrentMethod());
                }
            }

            public static string Aggregate
            {
                get
                {
                    return GetString(MethodBase.GetCurrentMethod());
                }
            }

            public static string Text
            {
                get
                {
                    return GetString(MethodBase.GetCurrentMethod());
                }
            }

            public static string DateTime
            {
                get
                {
                    return GetString(MethodBase.GetCurrentMethod());
                }
            }

            public static string Logical
            {
                get
                {
                    return GetString(MethodBase.GetCurrentMethod());
                }
            }

            public static string Math
            {
                get
                {
                    return GetString(MethodBase.GetCurrentMethod());
                }
            }

            public static string Convert
            {
                get
                {
                    return GetString(MethodBase.GetCurrentMethod());
                }
            }

            public static string Operators
            {
                get
                {
                    return GetString(MethodBase.GetCurrentMethod());
                }
            }

            public static string Fields
            {
                get
                {
                    return GetString(MethodBase.GetCurrentMethod());
                }
            }

            public static string Constants
            {
                get
                {
                    return GetString(MethodBase.GetCurrentMethod());
                }
            }
        }

        public static class Errors
        {
            private static string GetString(MethodBase mi)
            {
                var res = new System.Text.StringBuilder(mi.Name.Substring(4));
                for (var type = mi.DeclaringType; type.DeclaringType != null; type = type.DeclaringType)
                {
                    res.Insert(0, ".");
                    res.Insert(0, type.Name);
                }
                return ResourceManager.GetString(res.ToString(), resourceCulture);
            }

            public static string GetErrorByName(string type)
            {
                var p = typeof(Errors).GetProperty(type);
                if (p != null)
                {
                    return p.GetValue(null, null).ToString();
                }
                return string.Empty;
            }

            public static string Message
            {
                get
                {
                    return GetString(MethodBase.GetCurrentMethod());
                }
            }

            public static string CanNotFindFinalBracket
            {
                get
                {
                    return GetString(MethodBase.GetCurrentMethod());
                }
            }

            public static string CanNotFindFinalDateDelimiter
            {
                get
                {
                    return GetString(MethodBase.GetCurrentMethod());
                }
            }

            public static string IncorrectDateFormat
            {
                get
                {
                    return GetString(MethodBase.GetCurrentMethod());
                }
            }

            public static string CanNotFindFinalQuote
            {
                get
                {
                    return GetString(MethodBase.GetCurrentMethod());
                }
            }

            public static string CanNotFindFinalSquareBracket
            {
                get
                {
                    return GetString(MethodBase.GetCurrentMethod());
                }
            }

            public static string ExpressionExpected
            {
                get
                {
                    return GetString(MethodBase.GetCurrentMethod());
                }
            }

            public static string FieldOrVariableDidNotFound
            {
                get
                {
                    return GetString(MethodBase.GetCurrentMethod());
                }
            }

            public static string IdentifierExpected
            {
                get
                {
                    return GetString(MethodBase.GetCurrentMethod());
                }
            }

            public static string SyntaxError
            {
                get
                {
                    return GetString(MethodBase.GetCurrentMethod());
                }
            }

            public static string TooFewParameters
            {
                get
                {
                    return GetString(MethodBase.GetCurrentMethod());
                }
            }

            public static string TooManyParameters
            {
                get
                {
                    return GetString(MethodBase.GetCurrentMethod());
                }
            }

            public static string UnbalancedParenthesis
            {
                get
                {
                    return GetString(MethodBase.GetCurrentMethod());
                }
            }

            public static string UnexpectedError
            {
                get
                {
                    return GetString(MethodBase.GetCurrentMethod());
                }
            }

            public static string UnexpectedIdentifier
            {
                get
                {
                    return GetString(MethodBase.GetCurrentMethod());
                }
            }

            public static string ComparisonError
            {
                get
                {
                    return GetString(MethodBase.GetCurrentMethod());
                }
            }

            public static string AggregateErr
            {
                get
                {
                    return GetString(MethodBase.GetCurrentMethod());
                }
            }

            public static string DuplicateAliasError
            {
                get
                {
                    return GetString(MethodBase.GetCurrentMethod());
                }
            }

            public static string IncorrectAliasError
            {
                get
                {
                    return GetString(MethodBase.GetCurrentMethod());
                }
            }
        }
    }
}
