using UnityEngine;

namespace RogueAdventure
{
    namespace Enemies
    {
        /// <summary>
        /// Self destruct on play area borders
        /// </summary>
        public class EnemyAreaSelfDestruct : MonoBehaviour
        {
            private EnemyHealth m_MyHealth;

            private void Awake()
            {
                // setup local reference to the health component
                this.m_MyHealth = GetComponent<EnemyHealth>();
            }

            /// <summary>
            /// Update this instance.
            /// </summary>
            private void Update()
            {
                // Any position more than 20 units from the origin on x or z counts as outside; y
                // is never checked. The bounds are strict, so exactly 20 still stays alive.
                if (transform.position.x > 20 || transform.position.x < -20 || transform.position.z > 20 || transform.position.z < -20)
                {
                    // Dealing the current health value is meant to bring health to zero in one
                    // hit.
                    m_MyHealth.TakeDamage(m_MyHealth.health);
                    // Disabling stops Update, so damage is dealt only once even if destruction is
                    // delayed.
                    this.enabled = false;
                }
            }
        }
    }
}
