using System;
using CSharpScripts.ManagedCodes;
using CSharpScripts.ManagedCodes.Components;

namespace CSharpScripts.Scripts
{
    /// <summary>
    /// The shake starts only through CameraShake and ends on its own once m_timer exceeds
    /// m_cDuration.
    /// </summary>
    class CameraScript : MonoBehaviour
    {
        private CameraComponent cc;
        private float m_radius = 0.0075f;

        private float m_cIntensity; // this is the magnitude of the shake
        private float m_cDuration;  // duration for the time the shake lasts
        private float m_timer = 0.0f; // timer counts up the duraction and rests once the duraction is reached

        // store previous values
        private float m_prevX;
        private float m_prevY;
        private float m_prevZ;

        private float m_offsetX;
        private float m_offsetY;

        private bool m_firstPass = true;

        private float m_randomAngle = 0;

        private const float DEFAULT_INTENSITY = 3.0f;       // default intensity stores the original value for intensity
        private const float DEFAULT_DURATION = 1.5f;        // default duration stores the original value for duration

        public enum CAMERA_STATE : UInt16
        {
            NONE = 0,
            CAMERA_SHAKE
        }
        private CAMERA_STATE m_state;

        public CAMERA_STATE m_CameraState { set { m_state = value; } get { return m_state; } }

        // These functions are to access private members of shake intensity and duration
        public float m_intensity
        {
            set { m_cIntensity = value; }
            get { return m_cIntensity; }

        }
        public float m_duration
        {
            set { m_cDuration = value; }
            get { return m_cDuration; }
        }
        /// <summary>
        /// Intensity and duration changed after the first shake frame do not take effect until the
        /// next shake.
        /// </summary>
        public void CameraShake()
        {
            m_state = CAMERA_STATE.CAMERA_SHAKE;
        }
        public override void Update()
        {
            if (m_state == CAMERA_STATE.CAMERA_SHAKE)
            {

                if (m_firstPass)
                {
                    //store data
                    m_prevX = cc.position.x;
                    m_prevY = cc.position.y;
                    m_prevZ = cc.position.z;

                    // calculate additive values
                    m_radius = 0.0075f * m_intensity;
                    m_randomAngle = 0.0025f;

                    m_timer = 0;
                    m_firstPass = false;
                }

                // calcuate the offset for the camera
                m_offsetX = (float)Math.Sin(m_timer);
                m_offsetY = (float)Math.Cos(m_timer);

                // get radius
                m_offsetX *= m_radius;
                m_offsetY *= m_radius;

                // create random number to add onto this
                var random = new Random();
                // Both branches move the two axes by (offset + radius) with one shared sign; the
                // two coin flips only pick that sign.
                int ran = random.Next(0, 2) == 1 ? 1 : -1;

                Vector2D result;
                if (ran == 1)
                {
                    ran = random.Next(0, 2) == 1 ? 1 : -1;

                    // Take t = 0, radius 0.0225 and a sign of +1: x moves by 0 + 0.0225, and y
                    // moves by 0.0225 + 0.0225 = 0.045.
                    result.x = cc.position.x + m_offsetX * ran + ran * m_radius;
                    result.y = cc.position.y + m_offsetY * ran + ran * m_radius;
                }
                else
                {
                    ran = random.Next(0, 2) == 1 ? 1 : -1;

                    result.x = cc.position.x - m_offsetX * ran - ran * m_radius;
                    result.y = cc.position.y - m_offsetY * ran - ran * m_radius;
                }

                // The jitter is added to the current position, which already holds last frame's
                // jitter, so the offsets build up until the reset.
                cc.position = new Vector3D(result.x, result.y, m_prevZ);

                // update timer once dt is done
                m_timer += (float)Time.deltaTime;

                // At the end the camera returns to the position saved on the first pass, which
                // undoes all accumulated jitter.
                if (m_timer > m_cDuration)
                {
                    m_firstPass = true;

                    m_state = CAMERA_STATE.NONE;

                    // reset position back to original
                    cc.position = new Vector3D(m_prevX, m_prevY, m_prevZ);
                }
            }
            else if (m_state == CAMERA_STATE.NONE)
            {
                return;
            }

        }

        public override void Init()
        {
            m_intensity = DEFAULT_INTENSITY;
            m_randomAngle = 0.0f;
            m_duration = DEFAULT_DURATION;
            cc = GetComponent<CameraComponent>();
            m_state = CAMERA_STATE.NONE;
            m_firstPass = true;
        }

        public void ResetIntensity()
        {
            m_intensity = DEFAULT_INTENSITY;
        }

        public void ResetDuration()
        {
            m_duration = DEFAULT_DURATION;
        }
    }
}
