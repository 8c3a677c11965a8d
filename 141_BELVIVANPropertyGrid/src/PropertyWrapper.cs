/*
 * Holds a single value so a property grid can edit it as an object with one property shown as
 * "Value". The untyped base Value is hidden from browsing and is what callers read to unwrap the
 * value.
 */
using BELVIVAN.PropertyGrid.Localization;

namespace BELVIVAN.PropertyGrid {
    public class PropertyWrapper {
        [System.ComponentModel.Browsable(false)]
        public object Value { get; set; }
    }

    public class PropertyWrapper<T>: PropertyWrapper {
        private T _typedValue;
        [System.ComponentModel.DataAnnotations.Display(Name = "Value")]
        public T TypedValue {
            get { return this._typedValue; }
            // Keeps the untyped Value in step with grid edits.
            set { 
                this._typedValue = value; 
                this.Value = value; 
            }
        }

        public PropertyWrapper(object value) {
            // Unboxing requires the value to be exactly T, or it throws InvalidCastException.
            TypedValue = (T)value;
            Value = TypedValue;
        }

        public override string ToString() {
            return TypedValue.GetType().ToString();
        }
    }
}
