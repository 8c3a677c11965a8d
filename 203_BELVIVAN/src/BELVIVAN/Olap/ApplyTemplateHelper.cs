/*
 * Adds a message to the caller's running error string when a template child fails its check: a
 * null child counts only when it is required, but a non-null child of the wrong type is always
 * reported.
 */
using System;
using System.Globalization;

namespace BELVIVAN.Olap
{
    internal static class ApplyTemplateHelper
    {
        /*
         * Append an error when a required template child is missing or has the wrong type
         */
        internal static void VerifyTemplateChild(Type type, string childType, string childName, object child, bool required, ref string errors)
        {
            if (child == null)
            {
                if (required)
                {
                    errors += string.Format(CultureInfo.InvariantCulture, "\nThe {0} {1} is null!", childType, childName);
                }
            }
            else if (!type.IsInstanceOfType(child))
            {
                errors += string.Format(CultureInfo.InvariantCulture, "The {0} {1} isn't an instance of {2}!", childType, childName, type.Name);
            }
        }
    }
}
