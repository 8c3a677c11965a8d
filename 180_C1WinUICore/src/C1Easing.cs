/*
 * Wraps either a plain function or a WinUI EasingFunctionBase behind one Ease method, and
 * C1Animation uses it to reshape progress. A wrapped EasingFunctionBase takes precedence. The
 * parameterless form is the identity. The static presets build a new instance on every read, and
 * the implicit conversion lets an EasingFunctionBase be assigned wherever a C1Easing is expected.
 */
using Microsoft.UI.Xaml.Media.Animation;

namespace C1.WinUI.Core
{
    public class C1Easing
    {
        public C1Easing() : this(i => i)
        {

        }

        System.Func<double, double> _function;
        EasingFunctionBase _easeFunction;

        public C1Easing(System.Func<double, double> function)
        {
            _function = function;
        }

        public C1Easing(EasingFunctionBase easeFunction)
        {
            _easeFunction = easeFunction;
        }

        public static C1Easing CircleOut 
        { 
            get 
            {
                var temp = new CircleEase() { EasingMode = EasingMode.EaseOut };
                return new C1Easing(temp);
            }
        }


        public static C1Easing CircleIn
        {
            get
            {
                var temp = new CircleEase() { EasingMode = EasingMode.EaseIn };
                return new C1Easing(temp);
            }
        }

        public static C1Easing Linear
        {
            get
            {
                var temp = new C1Easing();
                return temp;
            }
        }

        /// <summary>
        /// Example: Linear maps 0.25 to 0.25. CircleIn and CircleOut delegate to a CircleEase in
        /// the matching mode.
        /// </summary>
        public double Ease(double input)
        {
            if(_easeFunction != null)
            { 
                return _easeFunction.Ease(input);
            }
         
            return _function(input);
        }

        /// <summary>
        /// Returns null for function-based instances, including Linear.
        /// </summary>
        public EasingFunctionBase GetEasingFunction()
        {
            if (_easeFunction != null)
            {
                return _easeFunction;
            }

            return null;
        }

        public static implicit operator C1Easing(EasingFunctionBase easing)
        {
            return new C1Easing(easing);
        }
    }
}
