/*
 * Tracks an enemy's hit points and reports each hit: a floating damage number, then either death
 * events and destruction, or a damage event and hurt animation.
 */
using UnityEngine;
using System;

namespace RogueAdventure.Enemies {
    public class EnemyHealth : MonoBehaviour, IDamageable {
        public int health;
        public GameObject damageIndicator;
        public Color damageIndicatorColor;
        public event Action OnDeath;
        public event Action OnDamage;
        public static event Action OnEnemyDeath;

        private bool m_IsDead;

        Animator m_Anim;
    	void Awake() {
    		m_Anim = GetComponent<Animator>();
    	}

        /// <summary>
        /// The dead flag blocks repeat deaths from hits landing before Destroy completes at frame
        /// end. Example: health 5 and amount 7 leave -2, so the static OnEnemyDeath fires, then
        /// OnDeath, then the object is destroyed.
        /// </summary>
        public void TakeDamage(int amount) {
            if (m_IsDead) {
                return;
            }
                
            health -= amount;
                
            if (damageIndicator != null) {
                GameObject indicator = Instantiate(damageIndicator, transform.position + Vector3.up, Quaternion.identity);
                indicator.GetComponent<UIWorldSpaceIndicator>().SetText("-" + amount, damageIndicatorColor, 1f);
            }

            if (health <= 0) {
                m_IsDead = true;
            
    		    if(OnEnemyDeath != null) {
    			    OnEnemyDeath();
                }

    		    if(OnDeath != null) {
    			    OnDeath();
                }
                
                Destroy(gameObject);
            }
            else {
    		    if(OnDamage != null) {
    			    OnDamage();
                }
                
                m_Anim.SetTrigger("takedamage");
            }
        }
    }
}
