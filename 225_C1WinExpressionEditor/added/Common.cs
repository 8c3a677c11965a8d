// The engine's string lookup for the WinForms editor. The WPF copy (097 Localization/Common.cs) also
// reads overrides from the WPF Application, which a WinForms program does not have; here the
// strings come from the engine's own resource only.
namespace C1.ExpressionEditor.Localization
{
    using System.Globalization;
    using System.Resources;

    public class Common<R> where R : Common<R>, new()
    {
        private static ResourceManager _resMgrC1;

        public static S ResourceManager
        {
            get
            {
                if (_resMgrC1 == null)
                {
                    _resMgrC1 = new ResourceManager("BELVIVAN.ExpressionEditor.Shared.Localization.RuntimeLocalizationStrings", typeof(R).Assembly);
                }
                return new S();
            }
        }

        public struct S
        {
            public string GetString(string name, CultureInfo culture)
            {
                return _resMgrC1.GetString(name, culture);
            }
        }
    }
}
