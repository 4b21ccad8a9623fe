/*
 * Caches its entity's translate into position once, at Init, so later moves are not reflected. up,
 * down, left and right are entity links assigned from outside.
 */
namespace CSharpScripts.Scripts
{
    using CSharpScripts.ManagedCodes;
    using CSharpScripts.ManagedCodes.Components;

    class Waypoint : MonoBehaviour
    {
        public Vector2D position;

        public Entity up;
        public Entity down;
        public Entity left;
        public Entity right;

        public override void Init()
        {
            position = this.GetComponent<Transform>().translate;
        }

        public override void Update()
        {
        }
    }
}
