/*
 * Holds designer metadata that is read from a serialized stream through ISerializable. The data is
 * a keyed list of ThemeItemDesignerInfo entries, and each entry has a path, a list of PreviewInfo
 * entries and linked item names. Reading goes through Reset followed by ReadProp calls for each
 * property or child object, and every Write here throws NotSupportedException. PreviewInfoList.Add
 * links each preview back to its list. While reading, the list drops previews whose control type
 * appears in DesignerData.HiddenPreviewControls. ThemeItemDesignerInfoList is keyed by Path.
 */
using C1.Win.C1Themes;
using C1.Win.C1Themes.Serialization;
using GardeRel.Classes;
using System.Collections.Generic;
using SmartAssembly.Attributes;
using System;
using System.Collections.ObjectModel;

namespace GardeRel.Classes
{
    [DoNotPrune]
    [DoNotSealType]
    [DoNotObfuscateType]
    public class PreviewInfo : ISerializable
    {
        /// <summary>
        /// Set by PreviewInfoList.Add when the preview is added through that method.
        /// </summary>
        PreviewInfoList _owner;
        Type _controlType;
        int _previewGroup;
        string _params;

        public PreviewInfoList Owner
        {
            get => _owner;
            set => _owner = value;
        }

        public Type ControlType
        {
            get => _controlType;
            set => _controlType = value;
        }

        public int PreviewGroup
        {
            get => _previewGroup;
            set => _previewGroup = value;
        }

        public string Params
        {
            get => _params;
            set => _params = value;
        }


        /// <summary>
        /// Uses reflection to look for a public static property named Caption on the control type
        /// and returns its value. If there is none, it returns the type's simple name; for example,
        /// a control type MyGrid without such a property yields "MyGrid". ControlType must be set
        /// before this is read.
        /// </summary>
        public string Caption
        {
            get
            {
                var prop = ControlType.GetProperty("Caption", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);
                if (prop == null)
                {
                    return ControlType.Name;
                }
                return (string)prop.GetValue(null, null);
            }
        } 

        /// <summary>
        /// Works like Caption but looks for a static Tooltip property. Without one it falls back to
        /// Caption, so the chain is Tooltip, then Caption, then the type name.
        /// </summary>
        public string Tooltip
        {
            get
            {
                var prop = ControlType.GetProperty("Tooltip", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);
                if (prop == null)
                {
                    return Caption;
                }
                return (string)prop.GetValue(null, null);
            }
        }

        #region ISerializable Members

        void ISerializable.Reset()
        {
            _previewGroup = 0;
            _params = null;
            ControlType = null;
        }

        const string c_propControlType = "ControlType";
        const string c_propPreviewGroup = "PreviewGroup";
        const string c_propParams = "Params";
        /// <summary>
        /// Names not listed here are skipped with SkipCurrentElement, so extra elements in the
        /// stream do not stop reading.
        /// </summary>
        void ISerializable.ReadProp(Serializer serializer, string propName, Type type, string objectName)
        {
            switch (propName)
            {
                case c_propControlType:
                    ControlType = serializer.ReadType();
                    break;
                case c_propPreviewGroup:
                    _previewGroup = serializer.ReadInt();
                    break;
                case c_propParams:
                    _params = serializer.ReadString();
                    break;
                default:
                    serializer.SkipCurrentElement();
                    break;
            }
        }

        /// <summary>
        /// These types are only read; writing them is not supported.
        /// </summary>
        void ISerializable.Write(Serializer serializer)
        {
            throw new NotSupportedException();
        }

        void ISerializable.AfterDeserialization(Serializer serializer)
        {
        }

        #endregion
    }

    [DoNotObfuscateType]
    [DoNotSealType]
    [DoNotPrune]
    public class PreviewInfoList : List<PreviewInfo>, ISerializable
    {
        ThemeItemDesignerInfo _owner;

        public PreviewInfoList()
            : base()
        { }

        public PreviewInfoList(ThemeItemDesignerInfo owner)
            : this()
        {
            _owner = owner;
        }

        /// <summary>
        /// This hides List&lt;T&gt;.Add rather than overriding it. The Owner back-link is therefore
        /// set only when the call goes through a PreviewInfoList reference; Insert, AddRange or a
        /// call through List&lt;PreviewInfo&gt; or IList bypasses it.
        /// </summary>
        public new void Add(PreviewInfo item)
        {
            item.Owner = this;
            base.Add(item);
        }

        /// <summary>
        /// Linear scan that compares Type objects by reference and returns the first matching
        /// index, or -1 when no preview uses that control type.
        /// </summary>
        public int IndexByControlType(Type controlType)
        {
            for (int i = 0; i < Count; i++)
            {
                if (this[i].ControlType == controlType)
                {
                    return i;
                }
            }
            return -1;
        }

        public ThemeItemDesignerInfo Owner
        {
            get => _owner; 
        }

        #region ISerializable Members

        void ISerializable.Reset()
        {
            Clear();
        }

        /// <summary>
        /// Each call reads one child object, whatever propName is. Previews whose ControlType is in
        /// DesignerData.HiddenPreviewControls are dropped at this point, so they never appear in
        /// Previews.
        /// </summary>
        void ISerializable.ReadProp(Serializer serializer, string propName, Type type, string objectName)
        {
            try
            {
                PreviewInfo pi = serializer.ReadObject() as PreviewInfo;
                    if (DesignerData.HiddenPreviewControls.IndexOf(pi.ControlType) == -1)
                    {
                      Add(pi);
                    }
            }
            catch
            {
                throw;
            }
        }

        void ISerializable.Write(Serializer serializer)
        {
            throw new NotSupportedException();
        }

        void ISerializable.AfterDeserialization(Serializer serializer)
        {
    
        }
        #endregion
    }

    [DoNotObfuscateType]
    [DoNotSealType]
    [DoNotPrune]
    public class ThemeItemDesignerInfo : ISerializable
    {
        string _path;
        PreviewInfoList _previews;
        List<string> _linkedItems;

        public ThemeItemDesignerInfo()
        {
            // The preview list is created with this entry as its owner, so Previews.Owner points
            // back here.
            _previews = new PreviewInfoList(this);
            _linkedItems = new List<string>();
        }

        public string Path
        {
            get => _path;
            set => _path = value;
        }

        public PreviewInfoList Previews
        {
            get => _previews;
        }

        public List<string> LinkedItems
        {
            get => _linkedItems;
        }

        #region ISerializable Members

        /// <summary>
        /// Previews is cleared in place instead of replaced, which keeps the owner link and the
        /// instance returned by Previews valid.
        /// </summary>
        void ISerializable.Reset()
        {
            _path = null;
            _previews.Clear();
            _linkedItems.Clear();
        }

        const string c_propPath = "Path";
        const string c_propPreviews = "Previews";
        const string c_propLinkedItems = "LinkedItems";
        void ISerializable.ReadProp(Serializer serializer, string propName, Type type, string objectName)
        {
            switch (propName)
            {
                case c_propPath:
                    _path = serializer.ReadString();
                    break;
                case c_propPreviews:
                    // Previews are read into the existing list instance, while LinkedItems below
                    // is replaced by the new list from ReadStrings.
                    serializer.ReadObject(_previews);
                    break;
                case c_propLinkedItems:
                    _linkedItems = serializer.ReadStrings();
                    break;
            }
        }

        void ISerializable.Write(Serializer serializer)
        {
            throw new NotSupportedException();
        }

        void ISerializable.AfterDeserialization(Serializer serializer)
        {

        }
        #endregion
    }

    [DoNotObfuscateType]
    [DoNotSealType]
    [DoNotPrune]
    public class ThemeItemDesignerInfoList : KeyedCollection<string, ThemeItemDesignerInfo>, ISerializable
    {
        public ThemeItemDesignerInfoList()
        {

        }

        /// <summary>
        /// Path is the lookup key. It must be set before the entry is added, and adding a second
        /// entry with the same path makes KeyedCollection throw ArgumentException. Changing Path
        /// after adding does not update the key.
        /// </summary>
        protected override string GetKeyForItem(ThemeItemDesignerInfo item)
        {
            return item.Path;
        }

        /// <summary>
        /// KeyedCollection creates its lookup Dictionary only after items are added, so on an empty
        /// collection Dictionary is null. This method then reports false instead of throwing.
        /// </summary>
        public bool TryGetValue(string key, out ThemeItemDesignerInfo tidi)
        {
            if (Dictionary == null)
            {
                tidi = null;
                return false;
            }
            return Dictionary.TryGetValue(key, out tidi );
        }

        #region ISerializable Members

        void ISerializable.Reset()
        {
            Clear();
        }

        /// <summary>
        /// Every child object in the stream becomes one entry, keyed by its Path; propName is not
        /// examined.
        /// </summary>
        void ISerializable.ReadProp(Serializer serializer, string propName, Type type, string objectName)
        {
            var tidi = (ThemeItemDesignerInfo)serializer.ReadObject();
            Add(tidi);
        }

        void ISerializable.Write(Serializer serializer)
        {
            throw new NotSupportedException();
        }

        void ISerializable.AfterDeserialization(Serializer serializer)
        {
        }

        #endregion
    }
}
