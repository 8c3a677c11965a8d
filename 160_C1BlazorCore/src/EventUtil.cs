/*
 * Names the touch, pointer and mouse event attributes that element input handling uses, grouped in
 * that order.
 */
namespace C1.Blazor.Core
{
    class EventUtil
    {
        /// <summary>
        /// Each read builds a new array, so callers may change it freely.
        /// </summary>
        public static string[] HtmlElementInputEvents => new string[]
        {
            "ontouchstart", "ontouchmove", "ontouchend", // Touch
            "onpointerdown", "onpointermove", "onpointerup", // Pointer
            "onmousedown", "onmousemove", "onmouseup", "onclick" // Mouse
        };
    }
}
