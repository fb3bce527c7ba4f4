/*
 * Fires a projectile when a forward raycast sees the player. Update starts Attack, which halts and
 * turns the enemy, waits attackDelay, plays the attack animation and spawns the projectile at
 * projectileTrans.
 */
using UnityEngine;
using System.Collections;

namespace RogueAdventure.Enemies {
    public class PorcupineSpikeAttack : MonoBehaviour {
        public float attackDelay;
        public GameObject projectile;
        public Transform projectileTrans;
        public LayerMask raycastMask;
        public float raycastDistance;

        private Animator m_Anim;
        private bool m_IsAttacking;
        private EnemyMovementBehaviour m_Movement;

        void Awake() {
            m_Anim = GetComponent<Animator>();
            m_Movement = GetComponent<EnemyMovementBehaviour>();
        }

        void Update() {
            if (GameMaster.Instance.CurrentPlayer.transform == null) {
                return;
            }
            
            // m_IsAttacking stays true for the whole coroutine, so only one attack runs at a time.
            if (m_IsAttacking) {
                return;
            }

            if (CanSeeTarget()) {
                StartCoroutine(Attack());
            }
        }

        bool CanSeeTarget() {                                   
            if(IsPlayerBehindWall(transform.forward)) {
                return false;
            }            
            return true;
        }

        /// <summary>
        /// Returns false only when the first collider hit within raycastDistance on raycastMask is
        /// tagged Player. A miss counts as blocked, so an empty line of fire never starts an
        /// attack. The ray starts half a unit above the pivot.
        /// </summary>
        bool IsPlayerBehindWall(Vector3 targetDirection) {
            RaycastHit hit;

            if(Physics.Raycast(new Ray(transform.position + Vector3.up * 0.5f, targetDirection), out hit, raycastDistance, raycastMask)) {
                Debug.DrawLine(transform.position + Vector3.up * 0.5f, hit.point, Color.red, 5f);

                if (hit.collider.tag == "Player") {
                    return false;
                }

                return true;
            }
                
            return true;
        }

        IEnumerator Attack() {
            m_IsAttacking = true;
            
            m_Movement.CurrentMovement.Stop();                        
            m_Movement.CurrentMovement.ChangeDirectionToOpposite();
            // Movement resumes 0.5 seconds after the shot; with attackDelay 1, it restarts 1.5
            // seconds after Attack begins.
            m_Movement.StopMovement(0.5f + attackDelay);

            yield return new WaitForSeconds(attackDelay);
            
            m_Anim.SetTrigger("attack");
            Instantiate(projectile, projectileTrans.position, projectileTrans.rotation);
            m_IsAttacking = false;
        }


    }
}
