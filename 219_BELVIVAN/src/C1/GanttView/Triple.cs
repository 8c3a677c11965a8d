/*
 * Key made of a filter field, its type and, for custom fields, its name, with equality and hashing
 * that agree.
 */
namespace C1.GanttView
{
    using System;

    public class Triple
    {
        public FilterField Field { get; set; }
        public string Name { get; set; }
        public Type Type { get; set; }

        public override bool Equals(object obj)
        {
            // Keys are equal when Field and Type match, and for custom fields also Name.
            var other = obj as Triple;
            if (other == null || Field != other.Field || Type != other.Type)
                return false;
            return Field != FilterField.Custom || Name == other.Name;
        }

        public override int GetHashCode()
        {
            // Hashing follows equality: non-custom keys hash Field and Type and ignore Name, while
            // custom keys hash Name and Type, so two equal keys always hash alike.
            if (Field != FilterField.Custom)
                return new Tuple<FilterField, Type>(Field, Type).GetHashCode();
            else
                return new Tuple<string, Type>(Name, Type).GetHashCode();
        }

        /// <summary>
        /// Only Field is shown, so custom keys with different names print the same.
        /// </summary>
        public override string ToString()
        {
            return Field.ToString();
        }
    }
}
