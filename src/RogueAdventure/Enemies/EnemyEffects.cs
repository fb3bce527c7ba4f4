/*
 * Spawns optional effect prefabs on EnemyHealth's damage and death events, offset from the enemy
 * and destroyed after a configurable time.
 */
using UnityEngine;

namespace RogueAdventure.Enemies {
    public class EnemyEffects : MonoBehaviour {
        public GameObject takeDamageEffect;
        public float takeDamageEffectDestroyTime;
        public Vector3 takeDamageOffset;

        public GameObject deathEffect;
        public float deathEffectDestroyTime;
        public Vector3 deathOffset;

        private EnemyHealth m_EnemyHealth;

        void Awake() {
            m_EnemyHealth = GetComponent<EnemyHealth>();
        }

        void OnEnable() {
            m_EnemyHealth.OnDamage += HandleDamage;
            m_EnemyHealth.OnDeath += HandleDeath;
        }

        void OnDisable() {
            m_EnemyHealth.OnDamage -= HandleDamage;
            m_EnemyHealth.OnDeath -= HandleDeath;
        }

        /// <summary>
        /// A null prefab skips the effect; the spawned object has no parent, so it outlives the
        /// Destroy that follows the death event.
        /// </summary>
        void HandleDeath() {
            if (deathEffect != null) 
                Destroy(Instantiate(deathEffect, transform.position + deathOffset, Quaternion.identity), deathEffectDestroyTime);
        }
        void HandleDamage() {
            if (takeDamageEffect != null)
                Destroy(Instantiate(takeDamageEffect, transform.position + takeDamageOffset, Quaternion.identity), takeDamageEffectDestroyTime);
        }
    
    }
}
