/*
 * Sweeps for pickups around the player. Every FixedUpdate checks the clock, and at most once per
 * m_InteractCheckInterval (1 second) it gathers all colliders within interactDistance. It then
 * calls Collect on each ICollectable among them that reports itself collectable.
 */
using UnityEngine;

namespace RogueAdventure
{
    public class PlayerActions : PlayerComponent
    {
        public float interactDistance;

        float m_InteractCheckInterval = 1f;
        float m_LastInteractCheck;

        Collider[] m_InteractionCheckColliders;

        IInteractable m_ActiveInteractObject;

        protected override void Awake()
        {
            base.Awake();

            // Starting the clock in Awake delays the first sweep by one full interval.
            m_LastInteractCheck = Time.time;
        }

        void FixedUpdate()
        {
            HandleObjectInteraction();
        }

        void HandleObjectInteraction()
        {
            // True once an interval has passed since the last check, so the check runs once per
            // interval.
            if (m_LastInteractCheck + m_InteractCheckInterval <= Time.time)
            {
                // The clock is set to the current time rather than advanced by the interval, so a
                // late FixedUpdate pushes later sweeps back instead of catching up.
                m_LastInteractCheck = Time.time;
                m_InteractionCheckColliders = Physics.OverlapSphere(transform.position, interactDistance);

                for (int i = 0; i < m_InteractionCheckColliders.Length; i++)
                {
                    // The typeof lookup finds a component implementing the interface. Colliders
                    // without one return null and are skipped.
                    ICollectable interactable = m_InteractionCheckColliders[i].GetComponent(typeof(ICollectable)) as ICollectable;
                    if(interactable != null && interactable.IsCollectable()) interactable.Collect();
                }
            }
        }
    }
}
