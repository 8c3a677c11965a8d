/*
 * Ties a class to a converter type, rejecting in the constructor any type that does not implement
 * IHintConverter, so a wrong link throws when the attribute is instantiated.
 */
using System;

namespace C1.LiveLinq
{
    // Links a type with a hint converter
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    internal sealed class HintAttribute : Attribute
    {
        public Type ConverterType { get; private set; }
        public HintAttribute(Type converterType)
        {
            Argument.NotNull(converterType, "converterType");
            if (!typeof(IHintConverter).IsAssignableFrom(converterType))
                throw new ArgumentException(C1.LiveLinq.Optimization.EMOptimization.Linq_InvalidConvertedType);
            ConverterType = converterType;
        }
    }
}
