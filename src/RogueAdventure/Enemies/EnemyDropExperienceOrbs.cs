using UnityEngine;



namespace RogueAdventure.Enemies {
    /// <summary>
    /// Spawns the orb dropper prefab where the enemy stands when its EnemyHealth reports death.
    /// </summary>
    public class EnemyDropExperienceOrbs : MonoBehaviour {

        public GameObject experienceOrbDropper;

        /// <summary>
        /// Subscribes in Awake but unsubscribes in OnDisable, so the handler stays attached only
        /// until the first disable.
        /// </summary>
        void Awake() {
            GetComponent<EnemyHealth>().OnDeath += HandleDeath;
        }

        void OnDisable() {
            GetComponent<EnemyHealth>().OnDeath -= HandleDeath;
        }

        void HandleDeath() { 
              Instantiate(experienceOrbDropper, transform.position, Quaternion.identity); 
        }
    }
}
