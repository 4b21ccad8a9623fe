/*
 * Rotates a turret toward a target inside its trigger and fires a projectile at it. Update checks
 * target1, and CheckTarget locks on when the target enters and releases it on exit. Guards only
 * produce a log line for Clean turrets, as do players for Infected ones. While locked on,
 * UpdateFiring turns the turret the shorter way, carrying offSetEntity around it. Once aimed, it
 * fires through TurretProjectile at most once per shootDelay.
 */
namespace CSharpScripts.Scripts
{
    using System;
    using CSharpScripts.ManagedCodes;
    using CSharpScripts.ManagedCodes.Components;

    using static System.MathF;

    class Turret : EntityBehaviour
    {
        /// <summary>
        /// Radians per Update, not scaled by Time.deltaTime. It is also the tolerance within which
        /// the turret snaps onto the target.
        /// </summary>
        public float turnSpeed;

        public Entity target1;
        public Entity target2;
        public Entity target3;

        public Entity projectileEntity;
        public Entity offSetEntity;

        public EntityType targetType;
        public TurretType turretType;
        public enum TurretType
        {
            Clean,
            Infected
        };

        public bool lockedOn = false;

        // Private
        private const double shootDelay = 5.0f;
        /// <summary>
        /// Counts only while locked on and is reset only after a shot, so time spent turning still
        /// counts toward the next shot.
        /// </summary>
        private double shootTimer = 0.0f;

        private Transform lockedOnTransform;
        private Transform selfTransform;

        private Transform offsetTransform;

        private Entity currentTargetEntity;

        private TurretProjectile turretProjectile;

        public override void Init()
        {
            base.Init();
            BoxCollider boxCollider = this.GetComponent<BoxCollider>();
            boxCollider.isTrigger = true;

            turretProjectile = projectileEntity.GetScript<TurretProjectile>();

            offsetTransform = offSetEntity.GetComponent<Transform>();
            selfTransform = this.GetComponent<Transform>();

            // Hidden until the first FireAtTarget activates it.
            projectileEntity.SetActive(false);
        }

        public override void Update()
        {
            CheckTarget(target1);

            if(lockedOnTransform != null)
            {
                shootTimer += Time.deltaTime;
                UpdateFiring(lockedOnTransform);
            }
        }

        private void CheckTarget(Entity targetEntity)
        {
            if(turretType == TurretType.Clean && targetEntity.GetScript<EntityBehaviour>().entityType == EntityType.Guard)
            {
                Debug.Log("Clean turret aiming guard");
            }
            else if (turretType == TurretType.Infected && targetEntity.GetScript<EntityBehaviour>().entityType == EntityType.Player)
            {
                Debug.Log("Infected turret aiming player");
            }
            else
            {
                if (OnTriggerEnter(targetEntity))
                {
                    lockedOnTransform = targetEntity.GetComponent<Transform>();
                    currentTargetEntity = targetEntity;
                    Debug.Log("Player enter hb");
                }
                if (OnTriggerExit(targetEntity))
                {
                    Debug.Log("Player left hb");
                    lockedOnTransform = null;
                    currentTargetEntity = null;
                }
            }
            
        }

        private void UpdateFiring(Transform targetTransform)
        { 
            Vector2D moveVec = targetTransform.translate - selfTransform.translate;
            // Angle to the target in the range -π..π, as Atan2 returns it.
            double originRad = (float)Math.Atan2(moveVec.y, moveVec.x);

            double leftDist = 0f;
            double rightDist = 0f;

            // leftDist is the turn through decreasing rotation and rightDist the turn through
            // increasing rotation; the two add up to 2π when rotation also lies in -π..π. For
            // example, rotation 0 and a target at π/2 give rightDist π/2 and leftDist 3π/2, so the
            // turret turns by +turnSpeed.
            if (originRad > selfTransform.rotation)
            {
                leftDist = System.Math.Abs(-System.Math.PI - selfTransform.rotation) + (System.Math.PI - originRad);
                rightDist = originRad - selfTransform.rotation;
            }
            else
            {
                leftDist = selfTransform.rotation - originRad;
                rightDist = System.Math.PI - selfTransform.rotation + System.Math.Abs(-System.Math.PI - originRad);

            }

            // locked on
            if (leftDist < turnSpeed || rightDist < turnSpeed)
            {
                // Within one step of the target: snap to the exact angle, and rotate the offset
                // point by the same remaining difference so it stays aligned.
                offsetTransform.translate = RotateAroundPoint(selfTransform.translate, originRad - selfTransform.rotation, offsetTransform.translate);
                selfTransform.rotation = (float)originRad;
                if (shootTimer > shootDelay)
                {
                    FireAtTarget(moveVec);
                    shootTimer = 0.0f;
                }
            }
            else if (leftDist < rightDist)
            {
                selfTransform.rotation -= turnSpeed;
                // The offset point is rotated about the turret's position by the same angle as the
                // turret, keeping it at the same relative spot.
                offsetTransform.translate = RotateAroundPoint(
                    selfTransform.translate,
                    -turnSpeed,
                    offsetTransform.translate);
            }
            else
            {
                selfTransform.rotation += turnSpeed;
                offsetTransform.translate = RotateAroundPoint(
                    selfTransform.translate,
                    turnSpeed,
                    offsetTransform.translate);
            }
        }

        private Vector2D RotateAroundPoint(Vector2D pivot, double radians, Vector2D rotateVector)
        {
            // Rotates rotateVector about pivot: move it to the origin, apply the 2D rotation, then
            // move it back. For example, pivot (0,0), point (1,0) and π/2 give (0,1).
            double s = System.Math.Sin(radians);
            double c = System.Math.Cos(radians);

            // translate point back to origin:
            rotateVector.x -= pivot.x;
            rotateVector.y -= pivot.y;

            // rotate point
            double xnew = rotateVector.x * c - rotateVector.y * s;
            double ynew = rotateVector.x * s + rotateVector.y * c;

            // translate point back:
            rotateVector.x = (float)xnew + pivot.x;
            rotateVector.y = (float)ynew + pivot.y;

            return rotateVector;
        }

        private void FireAtTarget(Vector2D targetDirection)
        {
            projectileEntity.SetActive(true);
            float length = Sqrt(targetDirection.x * targetDirection.x + targetDirection.y * targetDirection.y);
            // Unit direction: for example, (3,4) has length 5 and gives (0.6,0.8).
            Vector2D normalizedDirection = targetDirection / length;
            // The projectile starts at the offset entity's position, facing the turret's current
            // rotation.
            turretProjectile.InitializeProjectile(offsetTransform.translate, normalizedDirection, selfTransform.rotation,currentTargetEntity, turretType);
        }
    }
}
