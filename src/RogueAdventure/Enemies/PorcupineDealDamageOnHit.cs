/*
 * On player contact, reverses the travel direction and pauses 0.5 seconds instead of the base 1.5,
 * then attacks and deals damage like the base class.
 */
using UnityEngine;

namespace RogueAdventure.Enemies {
    public class PorcupineDealDamageOnHit : EnemyDealDamageOnHit {

        protected override void DoDealDamage(Collider col) {
             if (col.tag == "Player") {
                m_MovementBehaviour.CurrentMovement.ChangeDirectionToOpposite();
                m_MovementBehaviour.StopMovement(0.5f);
                m_Anim.SetTrigger("attack");

                IDamageable playerHealth = col.GetComponent(typeof(IDamageable)) as IDamageable;
                if (playerHealth != null) {
                    playerHealth.TakeDamage(damage);
                }
            }
        }
    }
}
