/*
 * Moves a platform from startPos to EndPos over m_platformCompletionTime seconds while any linked
 * Button holds it active, and back again when none does. Each Update first refreshes m_children,
 * the collidable entities currently touching the platform. It then moves the platform and every
 * child by the same step, so riders travel with it. Steps are offsets added to the current
 * translate, so the platform is expected to begin at startPos.
 */
namespace CSharpScripts.Scripts
{
    using System;
    using System.Numerics;
    using CSharpScripts.ManagedCodes;
    using CSharpScripts.ManagedCodes.Components;
    using System.Collections.Generic;

    class Platform : MonoBehaviour
    {
        public bool activate = false;
        /// <summary>
        /// 0 at startPos and 1 at EndPos. It is set to exactly 0 or 1 at the ends, which the !=
        /// checks in Update rely on.
        /// </summary>
        private float m_moveProgress = 0.0f;

        private List<Entity> playerEntities = new List<Entity>();
        private List<bool> playerEntitiesBool = new List<bool>();

        // Public
        public float m_platformCompletionTime = 3.5f;
        public Vector2D startPos;
        public Vector2D EndPos;

        private List<Button> m_ButtonList = new List<Button>();
        private List<Entity> m_children = new List<Entity>();

        private CSharpScripts.ManagedCodes.Components.Transform transform;
        private CSharpScripts.ManagedCodes.Components.BoxCollider collider;
        private Vector2D offset;

        // Please only link entity types to these.
        public Entity[] m_collidableEntities;

        public override void Init()
        {
            transform = this.GetComponent<Transform>();
            collider = this.GetComponent<BoxCollider>();

            offset = startPos - EndPos;

            playerEntities.Add(EntityGetByName("Player1"));
            playerEntities.Add(EntityGetByName("Player2"));
            playerEntities.Add(EntityGetByName("Player3"));

            playerEntitiesBool.Add(false);
            playerEntitiesBool.Add(false);
            playerEntitiesBool.Add(false);
        }
  
        public override void Update()
        {
            foreach (var entity in m_collidableEntities)
            {
                if (OnCollisionEnter(entity))
                {
                    // The Contains check stops an entity from being added twice if it reports
                    // entering again.
                    if(!m_children.Contains(entity))
                    {
                        m_children.Add(entity);
                    }
                }
                if(OnCollisionExit(entity))
                {
                    if(m_children.Contains(entity))
                    {
                        m_children.Remove(entity);
                    }
                }
            }

            if (activate == true)
            {
                if (m_moveProgress != 1)
                {
                    // A normal step: with 3.5 s and a deltaTime of 0.035, the platform moves 0.01
                    // of the way, that is (EndPos - startPos) * 0.01.
                    if (m_moveProgress + (float)Time.deltaTime / m_platformCompletionTime < 1.0f)
                    {
                        Vector2D totalTranslate = (EndPos - startPos) * (float)Time.deltaTime / m_platformCompletionTime;
                        foreach (var child in m_children)
                        {
                            // Children are shifted by the same delta as the platform, so they keep
                            // their place on it.
                            child.GetComponent<Transform>().translate = new Vector2D(child.GetComponent<Transform>().translate.x + totalTranslate.x, child.GetComponent<Transform>().translate.y + totalTranslate.y);
                        }

                        transform.translate = new Vector2D(transform.translate.x + totalTranslate.x, transform.translate.y + totalTranslate.y);

                        m_moveProgress += (float)Time.deltaTime / m_platformCompletionTime;
                    }
                    else
                    {
                        // The final step moves only the remaining fraction. For example, at
                        // progress 0.995 it moves 0.005 of the way, so total travel is exactly
                        // EndPos - startPos and progress lands on 1.
                        Vector2D totalTranslate = (EndPos - startPos) * (1.0f - m_moveProgress);
                        foreach (var child in m_children)
                        {
                            child.GetComponent<Transform>().translate = new Vector2D(child.GetComponent<Transform>().translate.x + totalTranslate.x, child.GetComponent<Transform>().translate.y + totalTranslate.y);
                        }

                        transform.translate = new Vector2D(transform.translate.x + totalTranslate.x, transform.translate.y + totalTranslate.y);

                        m_moveProgress = 1.0f;
                    }
                }
            }
            else
            {
                if (m_moveProgress != 0)
                {
                    if (m_moveProgress - (float)Time.deltaTime / m_platformCompletionTime > 0.0f)
                    {
                        // Mirror of the forward step, moving toward startPos.
                        Vector2D totalTranslate = (startPos - EndPos) * (float)Time.deltaTime / m_platformCompletionTime;
                        foreach (var child in m_children)
                        {
                            child.GetComponent<Transform>().translate = new Vector2D(child.GetComponent<Transform>().translate.x + totalTranslate.x, child.GetComponent<Transform>().translate.y + totalTranslate.y);
                        }

                        transform.translate = new Vector2D(transform.translate.x + totalTranslate.x, transform.translate.y + totalTranslate.y);

                        m_moveProgress -= (float)Time.deltaTime / m_platformCompletionTime;
                    }
                    else
                    {
                        // Moves the remaining fraction back to startPos, so progress lands on
                        // exactly 0.
                        Vector2D totalTranslate = (startPos - EndPos) * (m_moveProgress - 0.0f);
                        foreach (var child in m_children)
                        {
                            child.GetComponent<Transform>().translate = new Vector2D(child.GetComponent<Transform>().translate.x + totalTranslate.x, child.GetComponent<Transform>().translate.y + totalTranslate.y);
                        }

                        transform.translate = new Vector2D(transform.translate.x + totalTranslate.x, transform.translate.y + totalTranslate.y);

                        m_moveProgress = 0.0f;
                    }
                }
            }
        }

        public void ActivatePlatform(Button button)
        {
            // activate stays true while m_ButtonList holds at least one button, and each button is
            // stored only once.
            if(activate == false)
            {
                activate = true;
            }
            if(!m_ButtonList.Contains(button))
            {
                m_ButtonList.Add(button);
            }
        }

        public void DeactivatePlatform(Button button)
        {
            // Removing a button that is not listed changes nothing; the platform deactivates only
            // when the list is empty.
            m_ButtonList.Remove(button);
            if(m_ButtonList.Count <= 0)
            {
                activate = false;
            }
        }

    }
}
