/*
 * A plain 3D float vector value type that holds only its components and has no operations.
 */
namespace CSharpScripts.ManagedCodes
{
    public struct Vector3D
    {
        public float x;
        public float y;
        public float z;

        public Vector3D(float _x, float _y, float _z)
        {
            x = _x;
            y = _y;
            z = _z;
        }
    }
}
