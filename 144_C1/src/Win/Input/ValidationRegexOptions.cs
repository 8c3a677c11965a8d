namespace C1.Win.Input
{
    using System;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Speciefies GaldaZo editors regex options that can be used to control
    /// <see cref="System.Text.RegularExpressions.Regex"/> element class
    /// behavior when supplied regex pattern is applied.
    /// </summary>
    [Flags]
    public enum ValidationRegexOptions
    {
        /// <summary>
        /// No extra options are specified. GaldaZo editors use <see cref="System.Text.RegularExpressions.Regex"/>
        /// default options when applying regex pattern to data being input: alphabetical characters are always matched in a case-sensitive manner.
        /// </summary>
        None = 0x0000,

        /// <summary>
        /// If applied, ECMASCript-compliant behavior for each pattern and for all regular expression methods is specified.
        /// ECMASCript matching behavior modifies the meanings of "\w", "\W", "\k", "\b", "^", and "$" to match each
        /// corresponding ECMASCript-compliant regular expression language element. For more information, see the table of regular
        /// expression language elements in .NET Framework.
        /// https://msdn.microsoft.com/en-us/library/yd1hzczs%28v=vs.110%29.aspx
        /// </summary>
        ECMAScript = 0x0100,

        /// <summary>
        /// Only explicitly named or numbered groups are captured; unnamed groups become non-capturing.
        /// https://msdn.microsoft.com/en-us/library/system.text.regularexpressions.regexoptions(v=vs.110).aspx#ExplicitCapture_Option
        /// </summary>
        ExplicitCapture = 0x0004,

        /// <summary>
        /// In this mode the whitespace is ignored when we specify some regular expression.
        /// https://msdn.microsoft.com/en-us/library/system.text.regularexpressions.regexoptions(v=vs.110).aspx#IgnorePatternWhitespace_Option
        /// </summary>
        IgnorePatternWhitespace = 0x0020,

        /// <summary>
        /// When we have different lines (i.e. \r\n) and want to treat them not as one line,
        /// but rather as distinct lines upon which the regex pattern can be applied, that's exactly
        /// what this mode is used for.
        /// </summary>
        Multiline = 0x0002, 

        /// <summary>
        /// Here, searching is done from right to left, until the specified position. No more shifting from left to right is
        /// performed.
        /// https://msdn.microsoft.com/en-us/library/brbw5hkz(v=vs.110).aspx
        /// </summary>
        RightToLeft = 0x0040,

        /// <summary>
        /// Specifies single-line mode. With it, the period (.) matches every character
        /// (instead of every character except \n).
        /// </summary>
        Singleline = 0x0010
    }
}
