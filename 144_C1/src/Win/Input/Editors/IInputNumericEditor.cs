/*
 * A text editor with spin steps. SpinUp and SpinDown each have a form without arguments and a form
 * taking the step as an object, matching the object-typed Increment.
 */
namespace C1.Win.Input.Editors
{
    using C1.Win.Input.Base.Editors;
    using C1.Win.Input.Formating;

    internal interface IInputNumericEditor : IInputTextEditor
    {
        object Increment { get; set; }
        NumericInputHelper NumericInputHelper { get; }

        void SpinUp();

        void SpinUp(object increment);

        void SpinDown();

        void SpinDown(object decrement);
    }
}
