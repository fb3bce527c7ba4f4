/*
 * A player shot that flies straight. Start launches it along its forward axis and reads its range
 * from the session attributes, and Update removes it once it is farther than that from its start.
 * Any collision ends it: Enemy-tagged IDamageable targets take the session projectile damage, and
 * hit or destroyed audio plays.
 */
using NORTEZA;
using UnityEngine;

namespace RogueAdventure {
[RequireComponent(typeof(Rigidbody))]
public class PlayerProjectile : MonoBehaviour {
	public float moveSpeed;
	public GameObject DestroyEffect;

	public AudioClip[] projectileHitAudio;
	public AudioClip[] projectileDestroyedAudio;

	private Rigidbody m_Rigidbody;
	private Vector3 m_StartPosition;
	private float m_Range;

	private void Awake() {
		m_Rigidbody = GetComponent<Rigidbody>();
	}

	private void Start() {
		m_Rigidbody.velocity = transform.forward * moveSpeed;
		m_StartPosition = transform.position;
		m_Range = GameMaster.Instance.CurrentSessionAttributes.ProjectileRange;
	}

	private void Update() {
		if (Vector3.Distance(transform.position, m_StartPosition) > m_Range) {
			DestroyThis();
		}
	}

	private void OnCollisionEnter(Collision col) {
		if (col.collider.tag == "Enemy") {
			var damageable = col.collider.GetComponent(typeof(IDamageable)) as IDamageable;
			if (damageable != null) {
				damageable.TakeDamage(GameMaster.Instance.CurrentSessionAttributes.ProjectileDamage);
			}
			Extensions.PlayAudio(projectileHitAudio, GameMaster.Instance.audioSourcePrefab, transform);
		} else {
			Extensions.PlayAudio(projectileDestroyedAudio, GameMaster.Instance.audioSourcePrefab, transform);
		}

		DestroyThis();
	}

	/// <summary>
	/// Any DestroyEffect copy is removed after one second.
	/// </summary>
	private void DestroyThis() {
		if (DestroyEffect != null) {
			Destroy(Instantiate(DestroyEffect, transform.position, Quaternion.identity), 1f);
		}

		Destroy(gameObject);
	}
}
}
