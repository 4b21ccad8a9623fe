/*
 * Gives each gamepad input a short code: fourteen buttons numbered 0 to 13, then eight thumbstick
 * directions numbered 15 to 22.
 */
namespace CSharpScripts.ManagedCodes
{
    //입력 타입
    public enum XBoxcode : short
    {
        GamePad_Button_DPAD_UP = 0,             // => 0
        GamePad_Button_DPAD_DOWN,               // => 1
        GamePad_Button_DPAD_LEFT,               // => 2
        GamePad_Button_DPAD_RIGHT,              // => 3
        GamePad_Button_START,                   // => 4
        GamePad_Button_BACK,                    // => 5
        GamePad_Button_LEFT_THUMB,              // => 6
        GamePad_Button_RIGHT_THUMB,             // => 7
        GamePad_Button_LEFT_SHOULDER,           // => 8
        GamePad_Button_RIGHT_SHOULDER,          // => 9
        GamePad_Button_A,                       // => 10
        GamePad_Button_B,                       // => 11
        GamePad_Button_X,                       // => 12
        GamePad_Button_Y,                       // => 13
        /// <summary>
        /// MAX equals the button count, fourteen, and sits between the two groups, so adding a
        /// member above it shifts MAX and every stick direction after it.
        /// </summary>
        GamePad_Button_MAX,                     // => 14
        /// <summary>
        /// Each stick runs up, down, left, right, with the left stick first, so the right stick's
        /// codes start four later.
        /// </summary>
        GamePad_Button_LEFT_THUMB_UP,           // => 15
        GamePad_Button_LEFT_THUMB_DOWN,         // => 16
        GamePad_Button_LEFT_THUMB_LEFT,         // => 17
        GamePad_Button_LEFT_THUMB_RIGHT,        // => 18
        GamePad_Button_RIGHT_THUMB_UP,          // => 19
        GamePad_Button_RIGHT_THUMB_DOWN,        // => 20
        GamePad_Button_RIGHT_THUMB_LEFT,        // => 21
        GamePad_Button_RIGHT_THUMB_RIGHT,       // => 22
    };
}
