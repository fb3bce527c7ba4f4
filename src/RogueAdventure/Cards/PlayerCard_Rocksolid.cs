/*
 * Turns the first hit the player takes into a stone state. Movement and shooting lock for
 * paralysedTime, PlayerHealth enters rocksolid mode, the character is hidden and an optional
 * effect is spawned under the player. The first later move or attack event ends the state. Two
 * flags keep this consistent: m_RocksolidUsed lets the state trigger only once per card instance,
 * and m_RocksolidActive lets RemoveRocksolid run only once per trigger.
 */
using NORTEZA;
using UnityEngine;
using UnityEngine.UI;

namespace RogueAdventure.Cards
{
    public class PlayerCard_Rocksolid : PlayerCard
    {
        public GameObject rocksolidEffect;
        public AudioClip rocksolidAudio;

        public float paralysedTime = 1f;

        bool m_RocksolidUsed;
        bool m_RocksolidActive;
        GameObject m_ActiveRockSolidEffect;

        protected override void OnAwakeCardEnabled()
        {
            base.OnAwakeCardEnabled();

            GetComponent<PlayerHealth>().OnTakeDamage += HandleTakeDamage;
            GetComponent<PlayerMovement>().OnMove += HandleMovement;
            PlayerAttack.OnAttack += HandleAttack;
        }

        private void OnDisable()
        {
            GetComponent<PlayerHealth>().OnTakeDamage -= HandleTakeDamage;
            GetComponent<PlayerMovement>().OnMove -= HandleMovement;
            PlayerAttack.OnAttack -= HandleAttack;
        }

        private void HandleTakeDamage()
        {
            // Every hit after the first returns here, even once the state has ended, so the card
            // works once per instance.
            if (m_RocksolidUsed) return;

            m_RocksolidUsed = true;
            m_RocksolidActive = true;

            GetComponent<PlayerMovement>().LockMovement(paralysedTime);
            GetComponent<PlayerAttack>().LockShooting(paralysedTime);
            GetComponent<PlayerHealth>().SetRocksolid(true);
            GetComponent<AudioSource>().PlayOneShot(rocksolidAudio);
            GetComponent<PlayerCharacter>().HideCharacter();

            if (rocksolidEffect != null)
            {
                m_ActiveRockSolidEffect = rocksolidEffect.InstantiateToParent(transform);
            }
        }

        void HandleMovement()
        {
            // Move or attack events arriving while the state is off are ignored, so the frequent
            // OnMove calls cost only this check.
            if (m_RocksolidActive) RemoveRocksolid();
        }

        void HandleAttack()
        {
            if (m_RocksolidActive) RemoveRocksolid();
        }

        /// <summary>
        /// Reverses the health mode and the hidden character, and destroys the effect spawned in
        /// HandleTakeDamage if one exists.
        /// </summary>
        void RemoveRocksolid()
        {
            m_RocksolidActive = false;
            GetComponent<PlayerHealth>().SetRocksolid(false);
            GetComponent<PlayerCharacter>().ShowCharacter();

            if (m_ActiveRockSolidEffect != null)
            {
                Destroy(m_ActiveRockSolidEffect);
            }
        }
    }
}
