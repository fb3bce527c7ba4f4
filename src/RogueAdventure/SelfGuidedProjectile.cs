/*
 * Moves toward the first object tagged Player at speed units per second, looking for a new target
 * when the current one is gone. It destroys itself when no target exists or the move throws.
 * Touching an Enemy-tagged trigger deals 5 damage and removes it.
 */
using System;
using UnityEngine;

namespace RogueAdventure {
public class SelfGuidedProjectile : MonoBehaviour {
	public float speed;

	private Transform m_Target;

	private void Start() {
		FindTarget();
	}

	private void Update() {
		if (m_Target == null) {
			FindTarget();
		}
		// When no target was found, m_Target stays null and reading its position throws, which
		// ends in Destroy.
		try {
			transform.position = Vector3.MoveTowards(transform.position, m_Target.position, Time.deltaTime * speed);
		} catch (Exception) {
			Destroy(gameObject);
		}
	}

	private void FindTarget() {
		var targets = GameObject.FindGameObjectsWithTag("Player");
		if (targets.Length > 0) {
			m_Target = targets[0].transform;
		}
		if (m_Target == null) {
			Destroy(gameObject);
		}
	}

	private void OnTriggerEnter(Collider col) {
		if (col.tag == "Enemy") {
			var damageable = col.GetComponent(typeof(IDamageable)) as IDamageable;
			if (damageable != null) {
				damageable.TakeDamage(5);
			}
			Destroy(gameObject);
		}
	}
}
}
