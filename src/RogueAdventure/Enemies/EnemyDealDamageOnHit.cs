/*
 * While enabled, listens to a separate EnemyDamageTrigger; when the player enters it, this enemy
 * pauses, plays its attack animation and damages the player's IDamageable component.
 */
using UnityEngine;

namespace RogueAdventure.Enemies {
    public class EnemyDealDamageOnHit : MonoBehaviour {
    	public int damage;
    	public EnemyDamageTrigger damageTrigger;

    	protected EnemyMovementBehaviour m_MovementBehaviour;
    	protected Animator m_Anim;

    	void Awake() {
    		m_MovementBehaviour = GetComponent<EnemyMovementBehaviour>();
    		m_Anim = GetComponent<Animator>();
    	}

    	void OnEnable () {
    		damageTrigger.TriggerEnter += DealDamage;
    	}

    	void OnDisable() {
    		damageTrigger.TriggerEnter -= DealDamage;
    	}

    	void DealDamage(Collider col) {
    		DoDealDamage(col);
    	}

    	/// <summary>
    	/// Virtual so subclasses can change the reaction; movement resumes 1.5 seconds later
    	/// through EnemyMovementBehaviour.StopMovement.
    	/// </summary>
    	protected virtual void DoDealDamage(Collider col) {
    		if (col.tag == "Player") {
    			m_MovementBehaviour.StopMovement(1.5f);
    			m_Anim.SetTrigger("attack");

    			IDamageable playerHealth = col.GetComponent(typeof(IDamageable)) as IDamageable;
    			if (playerHealth != null) {
    				playerHealth.TakeDamage(damage);
                }
            }
    	}
    }
}
