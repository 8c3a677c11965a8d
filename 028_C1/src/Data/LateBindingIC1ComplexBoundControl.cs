/*
 * Adapts an arbitrary object to IC1ComplexBoundControl by looking up its GetFirstVisibleRow,
 * GetVisibleRowCount and ScrollToRow methods through reflection once, at construction, and
 * invoking them on each interface call. The factory returns a wrapper only when all three methods
 * are found, so the object's type never has to be known at compile time.
 */
using System;
using System.Reflection;

namespace C1.Data
{
    // late-binding wrapper around a complex bound control
    internal class LateBindingIC1ComplexBoundControl : IC1ComplexBoundControl
    {
        private object _obj;

        private MethodInfo _GetFirstVisibleRow;
        private MethodInfo _GetVisibleRowCount;
        private MethodInfo _ScrollToRow;

        public static LateBindingIC1ComplexBoundControl NewLateBindingIC1ComplexBoundControl(object obj)
        {
       
            var ls = new LateBindingIC1ComplexBoundControl(obj);
            // Null here means the object has no public instance method with that exact name and
            // parameter list, so the caller gets null instead of a wrapper that only half works.
            if (ls._GetFirstVisibleRow == null || ls._GetVisibleRowCount == null || ls._ScrollToRow == null)
            {
                return null; // method not available
            }

            // return the control
            return ls; 
        }

        private LateBindingIC1ComplexBoundControl(object obj)
        {
            _obj = obj;
            _GetFirstVisibleRow = _obj.GetType().GetMethod("GetFirstVisibleRow", new Type[] { });
            _GetVisibleRowCount = _obj.GetType().GetMethod("GetVisibleRowCount", new Type[] { });
            // Only an overload taking exactly (int, int) matches; the same order is used when the
            // arguments are packed in ScrollToRow.
            _ScrollToRow = _obj.GetType().GetMethod("ScrollToRow", new Type[] { typeof(int), typeof(int) });
        }

        // implement the IC1ComplexBoundControl
        int IC1ComplexBoundControl.GetFirstVisibleRow()
        {
            if (_GetFirstVisibleRow == null)
            {
                return -1;
            }
            // Unboxing throws if the method that was found returns anything other than int.
            return (int)_GetFirstVisibleRow.Invoke(_obj, null);
        }
        int IC1ComplexBoundControl.GetVisibleRowCount()
        {
            if (_GetVisibleRowCount == null)
            {
                return 0;
            }
            return (int)_GetVisibleRowCount.Invoke(_obj, null);
        }
        void IC1ComplexBoundControl.ScrollToRow(int firstVisibleRow, int rowCount)
        {
            if (_ScrollToRow == null)
            {
                return ;
            }
            var args = new object[2];
            args[0] = firstVisibleRow;
            args[1] = rowCount;
            _ScrollToRow.Invoke(_obj, args);
        }
    }
}
