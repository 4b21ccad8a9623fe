/*
 * Names animation states as ushort values numbered up from zero.
 */
namespace CSharpScripts.ManagedCodes.Components
{ 
    public enum ANIMATION_STATE : ushort
    {
        IDLE,
        WALK,
        ACTION_ONE,
        ACTION_TWO,
        ACTION_THREE,
        ACTION_FOUR,
        ACTION_FIVE,
        ACTION_SIX,
        ACTION_SEVEN,
        ACTION_EIGHT,
        ACTION_NINE,
        ACTION_TEN,
        ACTION_ELEVEN,
        ACTION_TWELVE,
        /// <summary>
        /// SIZE equals fourteen, the number of states listed before it.
        /// </summary>
        SIZE
    }
}
