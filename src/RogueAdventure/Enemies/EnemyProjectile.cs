/*
 * Flies straight along its forward axis at moveSpeed and removes itself after lifetime seconds or
 * on its first collision, whichever comes first.
 */
using UnityEngine;
using NORTEZA;

namespace RogueAdventure.Enemies {
    public class EnemyProjectile : MonoBehaviour {
        public int damage;
        public float moveSpeed;
        public float lifetime;
        public AudioClip[] projectileHitAudio;
        public AudioClip[] projectileDestroyedAudio;

        public GameObject DestroyEffect;

        private Rigidbody m_Rigidbody;
        private Vector3 m_StartPosition;

        void Awake() {
            m_Rigidbody = GetComponent<Rigidbody>();
        }

        void Start() {
            m_Rigidbody.velocity = transform.forward * moveSpeed;
            m_StartPosition = transform.position;
            Destroy(gameObject, lifetime);
        }

        /// <summary>
        /// Every collision ends the projectile. Player contact deals damage through IDamageable and
        /// plays a hit clip; anything else plays the destroyed clip, both through GameMaster's
        /// shared audio source prefab.
        /// </summary>
        void OnCollisionEnter(Collision col) {
            if (col.collider.tag == "Player") {
                IDamageable health = col.collider.GetComponent(typeof(IDamageable)) as IDamageable;
                if (health != null) {
                    health.TakeDamage(damage);
                }

                projectileHitAudio.PlayAudio(GameMaster.Instance.audioSourcePrefab, transform);
            }
            else {
                projectileDestroyedAudio.PlayAudio(GameMaster.Instance.audioSourcePrefab, transform);
            }

            DestroyThis();
        }

        /// <summary>
        /// The optional effect spawns detached at the impact point and is removed after one second.
        /// </summary>
        void DestroyThis() {
            if (DestroyEffect != null) {
                Destroy(Instantiate(DestroyEffect, transform.position, Quaternion.identity), 1f);
            }

            Destroy(gameObject);
        }
    }
}
