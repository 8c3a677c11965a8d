/*
 * Base for theme sections that carry small and large images and a caption and are read from a
 * serialized stream. Derived classes supply Caption and GetThemeItem, which picks the section's
 * item out of a given C1Theme; ThemeTempateItem applies it to DesignerData.ThemeTemplate. The
 * ISerializable members forward to protected virtual methods, so a subclass can handle more
 * property names and pass the rest to the base. Designer info found in the stream is copied into
 * the shared DesignerData.ThemeItemDesignerInfoList.
 */
using C1.Win.C1Themes;
using C1.Win.C1Themes.Serialization;
using C1.Win.C1Themes.Utils;
using GardeRel.Utils;
using System;
using SmartAssembly.Attributes;

namespace GardeRel.Classes
{
    [DoNotObfuscateType]
    [DoNotSealType]
    [DoNotPrune]
    public abstract class ThemeSectionBase : ISerializable
    {
        #region fields

        /// <summary>
        /// The serializer fills only the two resource name strings; these ImageInfo fields change
        /// only through their properties.
        /// </summary>
        private ImageInfo _smallImage;
        private ImageInfo _largeImage;
        private string _largeImageResourceName;
        private string _smallImageResourceName;
        #endregion
        public abstract ThemeSectionPropBag GetThemeItem(C1Theme theme);
        public abstract string Caption { get; }

        public ThemeSectionBase()
        {
        }

        #region ISerializable Members
        const string c_propLargeImageResourceName = "LargeImage";
        const string c_propSmallImageResourceName = "SmallImage";
        const string c_propThemeItemDesignerInfoList = "ThemeItemDesignerInfoList";
        protected const string c_propThemeNode = "ThemeNode"; 

        /// <summary>
        /// Clears only the resource names; SmallImage and LargeImage keep their values across a
        /// reset.
        /// </summary>
        protected virtual void SerializeReset()
        {
            _largeImageResourceName = _smallImageResourceName = null;
        }

        /// <summary>
        /// Any name not handled here throws SerializerException. An override must therefore handle
        /// its own names before it calls this method.
        /// </summary>
        protected virtual void SerializeReadProp(Serializer serializer, string propName, Type type, string objectName)
        {
            switch (propName)
            {
                case c_propLargeImageResourceName:
                    _largeImageResourceName = serializer.ReadString();
                    break;

                case c_propSmallImageResourceName:
                    _smallImageResourceName = serializer.ReadString();
                    break;

                case c_propThemeItemDesignerInfoList:
                    // The list is read into a temporary collection, and each entry is then added
                    // to the shared DesignerData list, so reading several sections gathers all
                    // their entries there.
                    ThemeItemDesignerInfoList tidilist = new ThemeItemDesignerInfoList();
                        serializer.ReadObject(tidilist);
                        foreach (var tidi in tidilist)
                        {
                            DesignerData.ThemeItemDesignerInfoList.Add(tidi);
                        }

                    break;

                default:
                    throw new SerializerException(serializer.Reader);
            }
        }

        protected virtual void SerializeWrite(Serializer serializer)
        {
            throw new NotSupportedException();
        }

        void ISerializable.Reset()
        {
            SerializeReset();
        }

        void ISerializable.ReadProp(Serializer serializer, string propName, Type type, string objectName)
        {
            SerializeReadProp(serializer, propName, type, objectName);
        }

        void ISerializable.Write(Serializer serializer)
        {
            SerializeWrite(serializer);
        }

        void ISerializable.AfterDeserialization(Serializer serializer)
        {
        }
        #endregion ISerializable Members

        #region public members 
        public ImageInfo SmallImage
        {
            get => _smallImage;
            set => _smallImage = value;
        }
        public ImageInfo LargeImage
        {
            get => _largeImage;
            set => _largeImage = value;
        }
        public string LargeImageResourceName
        {
            get => _largeImageResourceName;
            set => _largeImageResourceName = value;
        }
        public string SmallImageResourceName
        {
            get => _smallImageResourceName;
            set => _smallImageResourceName = value;
        }

        /// <summary>
        /// Recomputed on every access by calling GetThemeItem on the shared template theme.
        /// </summary>
        public ThemeItem ThemeTempateItem => GetThemeItem(DesignerData.ThemeTemplate); 
        #endregion
    }
}
