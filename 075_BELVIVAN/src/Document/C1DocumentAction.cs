using System;
using System.Linq;
using BELVIVAN.Document.Serialization;
using System.Reflection;
using SmartAssembly.Attributes;

namespace BELVIVAN.Document
{
    /// <summary>
    /// Represents actions that can be executed programmatically over the <see cref="C1DocumentSource"/>.
    /// </summary>
    public abstract class C1DocumentAction : IC1Serializable
    {
        /// <summary>
        /// Retrieves an object that manages properties of this action.
        /// </summary>
        /// <returns>PropsTable containing properties of current target.</returns>
        [Obfuscation(Exclude = true), DoNotObfuscate]
        internal abstract IC1PropsTable GetPropsTable();

        /// <summary>
        /// Writes this action as XML data using <see cref="C1XmlWriter"/> object.
        /// </summary>
        /// <param name="writer">The <see cref="C1XmlWriter"/> object to use when writing action.</param>
        /// <seealso cref="Deserialize(C1ReaderBase)"/>
        [Obfuscation(Exclude = true), DoNotObfuscate]
        internal virtual void Serialize(C1WriterBase writer)
        {
            // The props table of the concrete action writes every registered property of this
            // instance, so a subclass only has to supply its table.
            GetPropsTable().Serialize(writer, this);
        }
        /// <summary>
        /// Reads this action from the specified xml stream.
        /// </summary>
        /// <param name="reader">The <see cref="C1XmlReader"/> object to use when reading action.</param>
        /// <seealso cref="Serialize(C1WriterBase)"/>
        [Obfuscation(Exclude = true), DoNotObfuscate]
        internal virtual void Deserialize(C1ReaderBase reader)
        {
            // Reads properties back into this existing instance, so the type must already be
            // created before this is called.
            GetPropsTable().Deserialize(reader, this);
        }
        /// <summary>
        /// Registers type of the inheritor class.
        /// </summary>
        /// <param name="type">A Type which implements current target.</param>
        /// <param name="alias">A string value which represents the alias of the type.</param>
        /// <param name="id">An integer value which represents the ID of the type.</param>
        [Obfuscation(Exclude = true), DoNotObfuscate]
        internal static void RegisterType(Type type, string alias, int id)
        {
            // Action types share the serializer owned by C1LinkTargetBase, so an alias or id used
            // here must not collide with one used for a link target type.
            C1LinkTargetBase.Serializer.RegisterType(type, alias, id);
        }

        /// <summary>
        /// Explicit interface members forward to the internal virtuals, so overrides in subclasses
        /// are still reached through IC1Serializable.
        /// </summary>
        void IC1Serializable.Serialize(C1WriterBase writer)
        {
            Serialize(writer);
        }

        void IC1Serializable.Deserialize(C1ReaderBase reader)
        {
            Deserialize(reader);
        }

        /// <summary>
        /// Left empty; whole-object reading goes through Deserialize and the props table instead of
        /// per-property callbacks.
        /// </summary>
        void IC1Serializable.ReadProp(C1ReaderBase reader)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1DocumentAction"/> class.
        /// </summary>
        protected C1DocumentAction()
        {
        }

        /// <summary>
        /// Base for the per-type property tables returned by GetPropsTable; T is constrained so a
        /// table can only describe an action type.
        /// </summary>
        [Obfuscation(Exclude = true), DoNotObfuscate]
        internal abstract class PropsTable<T> : C1PropsTable<T>
        where T : C1DocumentAction
        {
        }
    }
}
