/*
 * Finds the Player-tagged object and tests line of sight to it. PlayerTrans searches again once
 * the cached player is destroyed, so a respawned player is picked up.
 */
using UnityEngine;
using RogueAdventure.Enemies;

namespace RogueAdventure {
	public class EnemySightRange : MonoBehaviour {
		public LayerMask collidesWith;
		public float sightRange;

		private Transform m_Player;

		public Transform PlayerTrans {
			get {
				if(m_Player == null) { 
					UpdatePlayer();
				}					

				return m_Player;
            }
		}

		void Awake() {
			UpdatePlayer();
		}

		public void UpdatePlayer() {
			m_Player = GameObject.FindGameObjectWithTag("Player").transform;
		}

		public bool IsPlayerVisible() {
			// Both ends sit half a unit up; the player is visible only if the first hit within
			// sightRange on collidesWith is tagged Player.
			Vector3 position = Vector3.up * 0.5f;
			Ray ray = new Ray(transform.position + position, (PlayerTrans.position + position - (transform.position + position)).normalized);
            
			RaycastHit hit;
			
			if(Physics.Raycast(ray, out hit, sightRange, collidesWith)) {
				if(hit.collider.tag == "Player") {
					return true;
                }
            }
			return false;
        }
	}
}
