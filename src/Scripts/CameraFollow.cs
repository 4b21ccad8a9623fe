/*
 * Moves the camera onto a target Transform every frame, either snapping to its x and y or easing
 * toward it. An easing pass locks player input, can ask CameraScript to shake first, and holds
 * still until CameraScript is back in its NONE state. It then closes part of the remaining gap
 * each frame until the camera is within one unit, and at that point it restores the shake
 * defaults, unlocks input and goes back to snapping. The three Set methods choose the target and
 * the mode, and Init must run before Update because Update uses the components Init caches.
 */
using CSharpScripts.ManagedCodes;
using CSharpScripts.ManagedCodes.Components;



namespace CSharpScripts.Scripts
{
    class CameraFollow : MonoBehaviour
    {
        public const double ZOOM_SPEED = 1.0f;

        public float defaultZoomMagnification { get; private set; } //default level zoom value
        public float maxZoomMagnification { get; private set; }     //possessed player zoom value

        public Entity defaultTarget;                                    // get default target of camera
        public Entity mapCenterPoint;
        public Entity inputManagerEntity;
        public Entity playerManagerEntity;

        InputManager inputManager;
        PlayerManager playerManager;
        CameraComponent cameraComponent;
        CameraScript camScript;

        Transform targetTransform;          // get target transform

        bool IsInstant;                     // enables instant follow

        float lerpTimer;                    // counter for lerp
        float lerpModifier;                 // Camera lerping speed

        bool beginLerp;                     // bool for triggering a one time lerp
        bool enableShake;                   // toggle for camera shaking
        bool finishedLerping;               // bool to check when lerping finishes
        bool followTarget = true;           // allows camera to follow the target

        /// <summary>
        /// Set once the first shake is requested and not cleared anywhere in this class, so only
        /// one shake is ever started from here per instance.
        /// </summary>
        bool shakeOnce = false;

        public override void Update()
        {
            if (followTarget)
            {
                if (IsInstant)
                    cameraComponent.position = new Vector3D(targetTransform.translate.x, targetTransform.translate.y, 0);
                else
                {
                    if (beginLerp)
                    {
                        finishedLerping = false;

                        inputManager.ToggleControls(false);

                        if (enableShake && !shakeOnce)
                        {
                            camScript.CameraShake();
                            enableShake = false;
                            shakeOnce = true;
                        }

                        // While CameraScript shakes, it moves the camera itself and then puts it
                        // back at the pre-shake position, so the ease waits until the shake has
                        // ended.
                        if (camScript.m_CameraState == CameraScript.CAMERA_STATE.NONE)
                        {
                            // The fraction is recomputed each frame, not accumulated. At 60 fps it
                            // is 0.0167 * 1.4 ≈ 0.023, so each frame covers about 2.3% of the
                            // remaining distance, giving a fast start and a slow finish.
                            lerpTimer = (float)Time.deltaTime * lerpModifier;
                            cameraComponent.position = new Vector3D(PotatoMath.Lerp(cameraComponent.position.x, targetTransform.translate.x, lerpTimer), PotatoMath.Lerp(cameraComponent.position.y, targetTransform.translate.y, lerpTimer), 0.0f);

                            float distanceSquared = Vector2D.DistanceSquared(new Vector2D(cameraComponent.position.x, cameraComponent.position.y), targetTransform.translate);
                            if (distanceSquared <= 1.0f)
                            {
                                lerpTimer = 0.0f;
                                beginLerp = false;

                                // Shake strength and length set through EnableShake go back to
                                // CameraScript's defaults only when a pass completes.
                                camScript.ResetIntensity();
                                camScript.ResetDuration();

                                inputManager.ToggleControls(true);

                                finishedLerping = true;

                                // After arrival the camera snaps to the target each frame, so a
                                // moving target is tracked without lag.
                                IsInstant = true;
                            }
                        }
                    }
                }
            }
        }
        public override void Init()
        {
            cameraComponent = GetComponent<CameraComponent>();
            camScript = GetScript<CameraScript>();

            targetTransform = defaultTarget.GetComponent<Transform>();

            IsInstant = true;
            beginLerp = false;

            lerpTimer = 0.0f;


            inputManager = inputManagerEntity.GetScript<InputManager>();
            playerManager = playerManagerEntity.GetScript<PlayerManager>();

            lerpModifier = 1.4f;
            followTarget = true;
        }

        /// <summary>
        /// With lerpToTarget false the camera snaps on the next Update; with true an eased pass
        /// starts. The other two target setters use the same pair of assignments.
        /// </summary>
        public void SetNewCamTarget(Entity newEntity, bool lerpToTarget = false)
        {
            targetTransform = newEntity.GetComponent<Transform>();

            IsInstant = !lerpToTarget;
            beginLerp = lerpToTarget;
        }

        public void SetCenterTarget(bool lerpToTarget = false)
        {

            targetTransform = mapCenterPoint.GetComponent<Transform>();
            IsInstant = !lerpToTarget;

            beginLerp = lerpToTarget;
        }

        public void SetDefaultTarget(bool lerpToTarget = false)
        {
            // Picks the target in priority order: the map center while mind control is on,
            // otherwise the possessed entity if the player has one, otherwise defaultTarget
            // itself.
            if (playerManager.m_mindControlMode)
            {
                // set target transform to map center point
                targetTransform = mapCenterPoint.GetComponent<Transform>();
            }
            else if (defaultTarget.GetScript<PlayerBehaviour>().GetPossessedState() == true)
            {
                targetTransform = defaultTarget.GetScript<PlayerBehaviour>().GetPossessedEntity().GetComponent<Transform>();
            }
            //default to character manipulating camera system
            else
            {
                targetTransform = defaultTarget.GetComponent<Transform>();
            }
            IsInstant = !lerpToTarget;

            beginLerp = lerpToTarget;
        }
        /// <summary>
        /// Only stores the values on CameraScript and arms the flag. The shake starts on the next
        /// Update frame that is running an eased pass.
        /// </summary>
        public void EnableShake(float intensity, float duration)
        {
            camScript.m_intensity = intensity;
            camScript.m_duration = duration;
            enableShake = true;
        }

        /// <summary>
        /// Returns false while a pass is running and true after one completes. It is also false
        /// before any pass has ever finished.
        /// </summary>
        public bool GetCameraFinishedPanning()
        {
            return finishedLerping;
        }

        public void ToggleZoomIn(bool toggle)
        {
            cameraComponent.zoomedIn = toggle;
        }

        public void InitZoomValues()
        {
            if (cameraComponent == null) { cameraComponent = GetComponent<CameraComponent>(); }

            // set initial zoom 
            if (SceneManager.GetSceneName() == "TutorialLevel.scn") { cameraComponent.zoom = 0.500f; maxZoomMagnification = 0.500f; }
            else if (SceneManager.GetSceneName() == "Level1.scn")   { cameraComponent.zoom = 0.500f; maxZoomMagnification = 0.500f; }
            else if (SceneManager.GetSceneName() == "Level2.scn")   { cameraComponent.zoom = 0.500f; maxZoomMagnification = 0.500f; }
            else if (SceneManager.GetSceneName() == "Level3.scn")   { cameraComponent.zoom = 0.500f; maxZoomMagnification = 0.500f; }
            // Runs for every scene. For a scene name not listed above, zoom and
            // maxZoomMagnification keep their previous values.
            cameraComponent.zoomedIn = true;
            Debug.Log("init zoom");


            // set default zoom magnification
            if (SceneManager.GetSceneName() == "TutorialLevel.scn")         { defaultZoomMagnification = 0.950f; }
            else if (SceneManager.GetSceneName() == "Level1.scn")           { defaultZoomMagnification = 0.950f; }
            else if (SceneManager.GetSceneName() == "Level2.scn")    { defaultZoomMagnification = 0.950f; }
            else if (SceneManager.GetSceneName() == "Level3.scn")    { defaultZoomMagnification = 0.950f; }
        }
    }
}
