/*
 * Relays trigger enter and exit to subscribers, only for colliders tagged Player and only when a
 * handler is subscribed.
 */
using UnityEngine;
using System;

namespace RogueAdventure.Enemies {
    public class EnemyDamageTrigger : MonoBehaviour {
    	public event Action<Collider> TriggerEnter;
    	public event Action<Collider> TriggerExit;

    	void OnTriggerEnter(Collider col) {
    		if(col.tag == "Player" && TriggerEnter != null) {
    			TriggerEnter(col);
            }
    	}
    	void OnTriggerExit(Collider col) {
    		if (col.tag == "Player" && TriggerExit != null) {
    			TriggerExit(col);
            }
        }
    }
}
