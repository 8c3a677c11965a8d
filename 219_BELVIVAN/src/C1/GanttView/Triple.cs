namespace C1.GanttView
{
    using System;

    /// <summary>
    /// Key pairing a filter field with its type; custom fields are told apart by Name instead.
    /// </summary>
    public class Triple
    {
        public FilterField Field { get; set; }
        public string Name { get; set; }
        public Type Type { get; set; }

        public override bool Equals(object obj)
        {
            // Equality compares hash codes only, so two different keys whose hashes collide count
            // as equal; a null obj throws.
            return GetHashCode() == obj.GetHashCode();
        }

        public override int GetHashCode()
        {
            if (Field != FilterField.Custom)
                return new Tuple<FilterField, Type>(Field, Type).GetHashCode();
            else
                return new Tuple<string, Type>(Name, Type).GetHashCode();
        }

        public override string ToString()
        {
            return Field.ToString();
        }
    }
}
