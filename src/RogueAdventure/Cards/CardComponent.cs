/*
 * Base for card behaviours on the player object. Awake caches the PlayerMovement, PlayerAttack and
 * Animator components from the same GameObject, and OnEnable and OnDisable are forwarded to
 * overridable hooks.
 */
using UnityEngine;

namespace RogueAdventure.Cards
{
    public class CardComponent : MonoBehaviour
    {
        protected PlayerMovement m_PlayerMovement;
        protected PlayerAttack m_PlayerAttack;
        protected Animator m_Animator;

        protected virtual void Awake()
        {
            m_PlayerMovement = GetComponent<PlayerMovement>();
            m_PlayerAttack = GetComponent<PlayerAttack>();
            m_Animator = GetComponent<Animator>();   

            // Awake sets enabled to true only when Validate passes and otherwise leaves the
            // enabled state as it was. The base Validate always returns false, so a subclass must
            // override it to switch itself on here.
            if(Validate())
            {
                enabled = true;
            }
        }

        protected virtual bool Validate()
        {
            return false;
        }

        protected virtual void OnCardEnabled() { }
        protected virtual void OnCardDisabled() { }
        void OnEnable() { OnCardEnabled(); }
        void OnDisable() { OnCardDisabled(); }
    }
}
