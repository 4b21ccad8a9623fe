/*
 * Numbers mouse buttons 1 to 6, with left and right as aliases of buttons 1 and 2.
 */
namespace CSharpScripts.ManagedCodes
{
    // http://api.unrealengine.com/INT/API/Runtime/Engine/Engine/EMouseButtons__Type/index.html
    public enum MouseCode : int
    {
        MOUSE_BUTTON_1 = 1,
        MOUSE_BUTTON_LEFT = MOUSE_BUTTON_1,
        MOUSE_BUTTON_2 = 2,
        MOUSE_BUTTON_RIGHT = MOUSE_BUTTON_2,
        MOUSE_BUTTON_3 = 3,
        /// <summary>
        /// MIDDLE and BUTTON_4 both equal 4, so they compare equal.
        /// </summary>
        MOUSE_BUTTON_MIDDLE = 4,
        MOUSE_BUTTON_4 = 4,
        MOUSE_BUTTON_5 = 5,
        MOUSE_BUTTON_6 = 6
    }
}
