// The members of the engine's DataUtils that 128's copy of the class lacks and the chart editions call: reading
// a named member of a dynamic item, and the date-type test the series use for DataType.Date.
using System;
using System.Dynamic;
using System.Linq.Expressions;
using Microsoft.CSharp.RuntimeBinder;

namespace C1.Chart
{
    internal partial class DataUtils
    {
        public static object GetObject(object obj, string name, IDynamicMetaObjectProvider dyn)
        {
            if (dyn == null)
                return GetValue(obj, name);
            var p = Expression.Parameter(typeof(object));
            var binder = Binder.GetMember(CSharpBinderFlags.None, name, obj.GetType(),
                new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) });
            var expr = dyn.GetMetaObject(p).BindGetMember((GetMemberBinder)binder).Expression;
            return Expression.Lambda<Func<object, object>>(Expression.Convert(expr, typeof(object)), p).Compile()(obj);
        }

        public static string GetString(object obj, string name, IDynamicMetaObjectProvider dyn)
        {
            var o = GetObject(obj, name, dyn);
            return o == null ? null : o.ToString();
        }

        public static double GetValue(object obj, string name, IDynamicMetaObjectProvider dyn)
        {
            var o = GetObject(obj, name, dyn);
            if (o == null)
                return double.NaN;
            if (o is DateTime)
                return ((DateTime)o).ToOADate();
            return Convert.ToDouble(o, System.Globalization.CultureInfo.InvariantCulture);
        }

        public static bool IsDateType(Type type)
        {
            if (type == null)
                return false;
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type == typeof(DateTime) || type == typeof(DateTimeOffset);
        }
    }

    internal static class MathConstants
    {
        public const double DegToRad = Math.PI / 180;
    }

    // Places pie labels with the force layout; labels start on their anchors and are kept off the pie.
    internal class PieForceHelper : ForceHelper
    {
        readonly double _radius;

        public PieForceHelper(double radius)
        {
            _radius = radius;
            _options.CollideRadius = Math.Max(1, 0.05 * radius);
        }
    }
}
