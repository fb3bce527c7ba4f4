/*
 * Holds an object reference and a UnityEvent, both set in the inspector; it defines no behaviour.
 */
using UnityEngine;
using UnityEngine.Events;

namespace RogueAdventure {
    public class GameEventListener : MonoBehaviour {
        public GameObject objectToListen;
        public UnityEvent eventsToTrigger;
        
    }
}
