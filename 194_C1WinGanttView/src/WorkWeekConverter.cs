/*
 * Lists a work week's properties in a property grid, with its date range and name first and then
 * one entry per day from Sunday to Saturday.
 */
using System;
using System.ComponentModel;

namespace C1.Win.GanttView
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType()]
    internal class WorkWeekConverter : TypeConverter
    {
        /// <summary>
        /// Returning true lets the grid expand the object and ask GetProperties for its members.
        /// </summary>
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            PropertyDescriptorCollection properties = null;

            // A null value yields a null collection.
            if (value != null)
            {
                properties = TypeDescriptor.GetProperties(value, attributes);
            }

            if (properties != null)
            {
                // Listed names missing from the object are ignored, and properties not in the list
                // follow these, sorted by name.
                properties = properties.Sort(new string[]
                    {
                        "StartDate",
                        "FinishDate",
                        "Name",
                        "SundayTimes",
                        "MondayTimes",
                        "TuesdayTimes",
                        "WednesdayTimes",
                        "ThursdayTimes",
                        "FridayTimes",
                        "SaturdayTimes",
                    });
            }

            return properties;
        }
    }
}
