// Design-time helpers the runtime files name; no part holds them.
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.Design
{
    /// <summary>
    /// Tells whether the code runs inside a designer host.
    /// </summary>
    internal static class DesignUtil
    {
        public static bool IsInDesignMode()
        {
            return LicenseManager.UsageMode == LicenseUsageMode.Designtime;
        }
    }
}

namespace C1.Win.Command.Design
{
    /// <summary>
    /// Converts a Keys value and offers only the modifier keys as standard values.
    /// </summary>
    internal class ModifierKeysConverter : KeysConverter
    {
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(new[] { Keys.None, Keys.Shift, Keys.Control, Keys.Alt });
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }
    }
}
