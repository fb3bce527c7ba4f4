/*
 * Heals the player by one point each time GameEvents reports a completed objective, then plays the
 * optional clip and spawns the optional effect. It subscribes only when the card is enabled and
 * unsubscribes in OnDisable.
 */
using UnityEngine;

namespace RogueAdventure.Cards
{
    public class PlayerCard_Antihistamine : PlayerCard
    {
        public AudioClip GainHealthAudio;
        public GameObject GainHealthEffect;
        public float timeToDestroyEffect;

        PlayerHealth m_PlayerHealth;

        protected override void OnAwakeCardEnabled()
        {
            base.OnAwakeCardEnabled();

            Debug.Log("Card is enabled");

            // Cached once here and reused by every objective reward, so PlayerHealth must sit on
            // the same GameObject.
            m_PlayerHealth = GetComponent<PlayerHealth>();

            GameEvents.OnObjectiveCompleted += RewardHealthOnObjectiveCompleted;
        }

        private void OnDisable()
        {
            GameEvents.OnObjectiveCompleted -= RewardHealthOnObjectiveCompleted;
        }

        void RewardHealthOnObjectiveCompleted()
        {
            m_PlayerHealth.AddHealth(1);

            if (GainHealthAudio != null)
            {
                GetComponent<AudioSource>().PlayOneShot(GainHealthAudio);
            }

            if (GainHealthEffect != null)
            {
                GameObject go = Instantiate(GainHealthEffect, transform.position, Quaternion.identity);
                // The spawned effect is removed after timeToDestroyEffect seconds.
                Destroy(go, timeToDestroyEffect);
            }
        }
    }
}
