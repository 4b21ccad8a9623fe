/*
 * Moves a single reusable projectile fired by a Turret. It returns the projectile to its launch
 * point when it hits a target of the opposing type, when its force read-back changes, or after
 * expireDuration seconds. InitializeProjectile supplies the launch point, direction, rotation,
 * target and turret type, and Update pushes the projectile each frame with moveVector as its
 * force. ResetProjectilePosition zeroes moveVector and velocity, leaving the projectile at rest
 * until the next InitializeProjectile.
 */
namespace CSharpScripts.Scripts
{
    using CSharpScripts.ManagedCodes;
    using CSharpScripts.ManagedCodes.Components;

    class TurretProjectile : EntityBehaviour
    {
        private Turret.TurretType projectileType;
        public Vector2D moveVector;
        private Entity targetEntity;
        private Transform selfTransform;
        private Vector2D initialPos;

        private RigidBody rb;

        private const double expireDuration = 10.0f;
        private double expireTimer = 0.0f;
        public override void Init()
        {
            BoxCollider boxCollider = this.GetComponent<BoxCollider>();
            boxCollider.isTrigger = false;
            selfTransform = this.GetComponent<Transform>();
            rb = this.GetComponent<RigidBody>();
        }

        public void InitializeProjectile(Vector2D newInitialPos, Vector2D newMoveVector, float newRotation, Entity newTarget, Turret.TurretType turretType)
        {
            initialPos = newInitialPos;
            // Only a projectile at rest is moved to the new launch point, so one still in flight
            // keeps its position while its direction and target are replaced.
            if (rb.velocity.x == 0.0f && rb.velocity.y == 0.0f)
            {
                ResetProjectilePosition();
            }
            projectileType = turretType;
                
            selfTransform.rotation = newRotation;
            moveVector = newMoveVector;
            targetEntity = newTarget;
        }

        public override void Update()
        {
            // Nothing runs until InitializeProjectile has supplied a target.
            if (selfTransform != null && targetEntity != null)
            {
                expireTimer += Time.deltaTime;
                rb.force = new Vector2D(moveVector.x, moveVector.y);

                if (OnCollisionEnter(targetEntity))
                {
                    // Clean projectiles reset on hitting a player and Infected ones on hitting a
                    // guard; other hits leave them moving.
                    if(projectileType == Turret.TurretType.Clean && targetEntity.GetScript<EntityBehaviour>().entityType == EntityType.Player)
                    {
                        Debug.Log("target is player");
                        ResetProjectilePosition();
                    }
                    else if (projectileType == Turret.TurretType.Infected && targetEntity.GetScript<EntityBehaviour>().entityType == EntityType.Guard)
                    {
                        Debug.Log("target is guard");
                        ResetProjectilePosition();
                    }
                }
                // Resets when the force read back from the rigid body no longer equals moveVector.
                if (rb.force.x != moveVector.x || rb.force.y != moveVector.y)
                {
                    ResetProjectilePosition();
                }

                if (expireTimer > expireDuration)
                {
                    ResetProjectilePosition();
                }
            }
        }

        private void ResetProjectilePosition()
        {
            expireTimer = 0.0f;
            selfTransform.translate = initialPos;
            // A zero moveVector makes later Updates apply no force, and zero velocity lets the
            // next InitializeProjectile reposition the projectile.
            moveVector = new Vector2D(0.0f,0.0f);
            rb.velocity = new Vector2D(0, 0);
        }
    }
}
