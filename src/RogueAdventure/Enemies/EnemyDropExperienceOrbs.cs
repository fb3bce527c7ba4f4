/*
 * Spawns one experienceOrbDropper prefab at the enemy's position when its EnemyHealth reports
 * death, listening only while enabled.
 */
using UnityEngine;



namespace RogueAdventure.Enemies {
    public class EnemyDropExperienceOrbs : MonoBehaviour {

        public GameObject experienceOrbDropper;

        void OnEnable() {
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
