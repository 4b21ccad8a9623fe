/*
 * Names keyboard keys as signed 16-bit codes so scripts can refer to keys by name rather than by
 * number.
 */
namespace CSharpScripts.ManagedCodes
{
    // COPIED FROM https://developer.mozilla.org/en-US/docs/Web/API/KeyboardEvent/keyCode
    public enum Keycode : short
    {
        /// <summary>
        /// The short underlying type is signed, which lets this -1 sentinel sit beside the positive
        /// key codes; casting any short with no member here yields an unnamed Keycode rather than
        /// an error.
        /// </summary>
        PE_KEY_UNKNOWN = -1,
        PE_KEY_SPACE = 32,

        PE_KEY_APOSTROPHE = 222,    /* ' */
        PE_KEY_COMMA = 188,     /* , */
        PE_KEY_MINUS = 189,     /* - */
        PE_KEY_PERIOD = 190,    /* . */
        PE_KEY_SLASH = 191,     /* / */
        PE_KEY_SEMICOLON = 186,     /* ;; */
        PE_KEY_EQUAL = 187,     /* = */
        PE_KEY_LEFT_BRACKET = 219,     /* [ */
        PE_KEY_BACKSLASH = 220,     /* \ */
        PE_KEY_RIGHT_BRACKET = 221,     /* ] */

        /// <summary>
        /// Digits 48 through 57 match ASCII '0' to '9', so (Keycode)('0' + 7) is PE_KEY_7 (55).
        /// </summary>
        PE_KEY_0 = 48,
        PE_KEY_1 = 49,
        PE_KEY_2 = 50,
        PE_KEY_3 = 51,
        PE_KEY_4 = 52,
        PE_KEY_5 = 53,
        PE_KEY_6 = 54,
        PE_KEY_7 = 55,
        PE_KEY_8 = 56,
        PE_KEY_9 = 57,

        /// <summary>
        /// Letters run contiguously from 65 to 90, the ASCII uppercase codes, so PE_KEY_A + 2 gives
        /// PE_KEY_C (67).
        /// </summary>
        PE_KEY_A = 65,
        PE_KEY_B = 66,
        PE_KEY_C = 67,
        PE_KEY_D = 68,
        PE_KEY_E = 69,
        PE_KEY_F = 70,
        PE_KEY_G = 71,
        PE_KEY_H = 72,
        PE_KEY_I = 73,
        PE_KEY_J = 74,
        PE_KEY_K = 75,
        PE_KEY_L = 76,
        PE_KEY_M = 77,
        PE_KEY_N = 78,
        PE_KEY_O = 79,
        PE_KEY_P = 80,
        PE_KEY_Q = 81,
        PE_KEY_R = 82,
        PE_KEY_S = 83,
        PE_KEY_T = 84,
        PE_KEY_U = 85,
        PE_KEY_V = 86,
        PE_KEY_W = 87,
        PE_KEY_X = 88,
        PE_KEY_Y = 89,
        PE_KEY_Z = 90,

        PE_KEY_ESCAPE = 27,
        PE_KEY_ENTER = 13,
        PE_KEY_TAB = 9,
        PE_KEY_BACKSPACE = 8,
        PE_KEY_INSERT = 45,
        PE_KEY_DELETE = 46,
        PE_KEY_RIGHT = 39,
        PE_KEY_LEFT = 37,
        PE_KEY_DOWN = 40,
        PE_KEY_UP = 38,
        PE_KEY_PAGE_UP = 33,
        PE_KEY_PAGE_DOWN = 34,
        PE_KEY_HOME = 36,
        PE_KEY_END = 35,
        PE_KEY_CAPS_LOCK = 20,
        PE_KEY_SCROLL_LOCK = 145,
        PE_KEY_NUM_LOCK = 144,
        PE_KEY_PRINT_SCREEN = 44,

        /// <summary>
        /// F1 to F12 run contiguously from 112 to 123, so PE_KEY_F1 + 4 is PE_KEY_F5 (116).
        /// </summary>
        PE_KEY_F1 = 112,
        PE_KEY_F2 = 113,
        PE_KEY_F3 = 114,
        PE_KEY_F4 = 115,
        PE_KEY_F5 = 116,
        PE_KEY_F6 = 117,
        PE_KEY_F7 = 118,
        PE_KEY_F8 = 119,
        PE_KEY_F9 = 120,
        PE_KEY_F10 = 121,
        PE_KEY_F11 = 122,
        PE_KEY_F12 = 123,

        /// <summary>
        /// Members are not in numeric order: each left modifier is even and its right partner one
        /// higher, shift 160/161, ctrl 162/163, alt 164/165.
        /// </summary>
        PE_KEY_LEFT_SHIFT = 160,
        PE_KEY_LEFT_CTRL = 162,
        PE_KEY_LEFT_ALT = 164,
        PE_KEY_RIGHT_SHIFT = 161,
        PE_KEY_RIGHT_CTRL = 163,
        PE_KEY_RIGHT_ALT = 165,

        /// <summary>
        /// Numpad digits are contiguous from 96 to 105, each 48 above the matching top-row digit,
        /// so PE_KEY_NUMPAD3 is 51 + 48 = 99.
        /// </summary>
        PE_KEY_NUMPAD0 = 96,
        PE_KEY_NUMPAD1 = 97,
        PE_KEY_NUMPAD2 = 98,
        PE_KEY_NUMPAD3 = 99,
        PE_KEY_NUMPAD4 = 100,
        PE_KEY_NUMPAD5 = 101,
        PE_KEY_NUMPAD6 = 102,
        PE_KEY_NUMPAD7 = 103,
        PE_KEY_NUMPAD8 = 104,
        PE_KEY_NUMPAD9 = 105,

        PE_KEY_MULTIPLY = 106,
        PE_KEY_ADD = 107,
        PE_KEY_SEPARATOR = 108,
        PE_KEY_SUBTRACT = 109,
        PE_KEY_DECIMAL = 110,
        PE_KEY_DIVIDE = 111,
    }
}
