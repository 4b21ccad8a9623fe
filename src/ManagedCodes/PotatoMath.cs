/*
 * Linear interpolation for floats and, component by component, for Vector2D; t is not clamped, so
 * values outside 0 to 1 extrapolate.
 */
namespace CSharpScripts.ManagedCodes
{
    public static class PotatoMath
    {
        public static float Lerp(float _from, float _to, float _t)
        {
            return _from + (_to - _from) * _t;
        }

        public static Vector2D Lerp(Vector2D _from, Vector2D _to, float _t)
        {
            return new Vector2D(Lerp(_from.x, _to.x, _t), Lerp(_from.y, _to.y, _t));
        }
    }
}
