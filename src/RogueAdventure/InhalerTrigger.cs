/*
 * Controls the inhaler pickup. Once the player has it, the effect door shows, the start-scene
 * trigger collider is enabled and the pickup object is hidden. Awake does this at once when
 * GameMaster already records the inhaler. OnTriggerEnter does it when a collider tagged Player
 * enters, and also records the pickup and shows the player's weapon.
 */
using RogueAdventure.UI;
using UnityEngine;

namespace RogueAdventure
{
    public class InhalerTrigger : MonoBehaviour
    {
        public GameObject effectDoor;
        public Collider enterStartSceneTrigger;
        public GameObject pickableObject;

        private void Awake()
        {
            if (GameMaster.Instance.Player.inhalerObtained)
            {
                effectDoor.gameObject.SetActive(true);

                enterStartSceneTrigger.enabled = true;

                pickableObject.gameObject.SetActive(false);

                enabled = false;
            }
        }

        private void OnTriggerEnter(Collider col)
        {
            if (col.tag == "Player")
            {
                GameMaster.Instance.Player.inhalerObtained = true;
                effectDoor.gameObject.SetActive(true);
                enterStartSceneTrigger.enabled = true;
                pickableObject.gameObject.SetActive(false);

                // The entering collider's GameObject must carry PlayerCharacter, otherwise this
                // call fails.
                col.GetComponent<PlayerCharacter>().SetPlayerWeaponVisibility(true);
            }
        }
    }
}
