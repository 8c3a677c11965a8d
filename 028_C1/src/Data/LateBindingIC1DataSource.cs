/*
 * Gets a data source from an arbitrary object by calling that object's parameterless GetDataSource
 * method through reflection. It then adapts the source to IC1DataSource by caching MethodInfo
 * handles for SetBoundControl, GetVirtualSegmentSize, SetVisibleRowCount and BoundControlScrolled.
 * GetDataSource returns a wrapper only when all four methods are present. Each interface member
 * forwards its arguments to the matching cached method through Invoke.
 */
using System;
using System.Linq;
using System.Reflection;

namespace C1.Data
{
    // late-binding wrapper around a data source
    internal class LateBindingIC1DataSource : IC1DataSource
    {
        // underlying object we wrap
        private object _obj;

        // methods we use
        private MethodInfo _SetBoundControl;
        private MethodInfo _GetVirtualSegmentSize;
        private MethodInfo _SetVisibleRowCount;
        private MethodInfo _BoundControlScrolled;

        public static LateBindingIC1DataSource GetDataSource(object obj)
        {
            // get data source from object
            var GetDataSource = obj.GetType().GetMethod("GetDataSource", new Type[] { });
            if (GetDataSource == null)
            {
                return null;
            }
            // Any exception thrown inside the object's GetDataSource reaches the caller wrapped in
            // a TargetInvocationException.
            var ds = GetDataSource.Invoke(obj, null);
            if (ds == null)
            {
                return null; // nothing available
            }

            // wrap the data source
            var ls = new LateBindingIC1DataSource(ds);
            if (ls._BoundControlScrolled == null || ls._GetVirtualSegmentSize == null || ls._SetBoundControl == null || ls._SetVisibleRowCount == null)
            {
                return null; // method not available
            }

            // return the source
            return ls;
        }

        private LateBindingIC1DataSource(object obj)
        {
            _obj = obj;
            // This lookup uses the name alone, so any parameter list is accepted, unlike the other
            // three lookups. GetMethod throws AmbiguousMatchException if the source has more than
            // one public SetBoundControl overload.
            _SetBoundControl = _obj.GetType().GetMethod("SetBoundControl");
            _GetVirtualSegmentSize = _obj.GetType().GetMethod("GetVirtualSegmentSize", new Type[] { });
            // Only an overload taking exactly (int, string) matches, which is the order in which
            // SetVisibleRowCount packs its arguments.
            _SetVisibleRowCount = _obj.GetType().GetMethod("SetVisibleRowCount", new Type[] { typeof(int), typeof(string) });
            _BoundControlScrolled = _obj.GetType().GetMethod("BoundControlScrolled", new Type[] { });
        }

        // implement the IC1DataSource interface
        void IC1DataSource.SetBoundControl(object boundControl, string name)
        {
            if (_SetBoundControl == null)
            {
                return;
            }
            var args = new object[2];
            args[0] = boundControl;
            args[1] = name;
            _SetBoundControl.Invoke(_obj, args);
        }
        int IC1DataSource.GetVirtualSegmentSize()
        {
            if (_GetVirtualSegmentSize == null)
            {
                return 0;
            }
            // Unboxing throws if the method returns a type other than int.
            return (int)_GetVirtualSegmentSize.Invoke(_obj, null);
        }
        void IC1DataSource.SetVisibleRowCount(int value, string name)
        {
            if (_SetVisibleRowCount == null)
            {
                return;
            }
            var args = new object[2];
            args[0] = value;
            args[1] = name;
            _SetVisibleRowCount.Invoke(_obj, args);
        }
        void IC1DataSource.BoundControlScrolled()
        {
            if (_BoundControlScrolled == null)
            {
                return;
            }
            _BoundControlScrolled.Invoke(_obj, null);
        }
    }
}
