using System;
using System.Collections.Generic;
using System.ComponentModel;
using C1.Win.C1Themes.Serialization;

namespace C1.Win.C1Themes
{
    #region GradientModeBase

    /// <summary>Gradient orientation base class.</summary>
    public abstract class GradientModeBase : ISerializable, IThemeItemRefOwner
    {
        #region ISerializable Members

        /// <summary>For internal use. Restores object state (by setting all properties to default values).</summary>
        protected abstract void SerializeReset();

        /// <summary>For internal use. Restores object state by reading specified property.</summary>
        protected abstract void SerializeReadProp(Serializer serializer, string propName, Type type, string objectName);

        /// <summary>For internal use. Saves object state using WriteProp calls.</summary>
        protected abstract void SerializeWrite(Serializer serializer);

        #region Internal ISerializable Members

        /// <summary>
        /// Explicit interface members forward to the protected abstracts. Derived modes implement
        /// serialization without exposing it publicly.
        /// </summary>
        void ISerializable.Reset()
        {
            this.SerializeReset();
        }

        void ISerializable.ReadProp(Serializer serializer, string propName, Type type, string objectName)
        {
            this.SerializeReadProp(serializer, propName, type, objectName);
        }

        void ISerializable.Write(Serializer serializer)
        {
            this.SerializeWrite(serializer);
        }

        /// <summary>
        /// No post-deserialization step for gradient modes. Derived classes cannot hook in here
        /// because this member is not virtual.
        /// </summary>
        void ISerializable.AfterDeserialization(Serializer serializer)
        {
        }
        #endregion
        #endregion

        /// <summary>Converts gradient to other gradient type or type to non-gradient type or non-gradient to type.</summary>
        /// <param name="newType">Target type.</param>
        /// <returns>
        /// Converted gradient (on successfull conversion new gradient, old one otherwise).
        /// Return value may be of different type than original, only one condition guaranteed:
        /// Convert({0}).BackgroundType is (newType &amp; ThemeBackgroundType.Radial ^ ThemeBackgroundType.Leniar).
        /// Use this function to convert gradient orientation to different representation e.g. call is equivalent to:
        ///   if(g.GradientType == ThemeBackgroundType.LeniarGradientColor)
        ///     g = b.Convert(ThemeBackgroundType.RadialGradientColor);
        /// This function may be usefull for description with gradient color type different that GradientColor
        /// to be converted to Solid but it should not be used explicitly because it has no effect on such object.
        /// If object has no solid representation (e.g. empty color blend) then it will remain intact.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        
        public abstract GradientModeBase Convert(ThemeBackgroundType newType);

        /// <returns>True if description is valid false otherwise. Invalid objects, even when serialized using XmlSerializer will be serialized back as invalid.</returns>
        public abstract bool Valid { get; }

        /// <summary>Gradient type.</summary>
        public abstract ThemeBackgroundType GradientType { get; }

        /// <summary>Compares the state of this object with another object.</summary>
        /// <returns>True if both objects have the same state.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract bool IsStateEqual(object obj);

        /// <summary>Public for internal usage only.</summary>
        /// <returns>True if there is a reference to the specified item.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract bool ContainsReference(ThemeItem r);

        /// <summary>Public for internal usage only.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract void GetReferences(List<ThemeItem> references);

        /// <summary>Public for internal usage only.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract object ReplaceReference(ThemeItem oldRef, ThemeItem newRef);
    }
    #endregion
}
