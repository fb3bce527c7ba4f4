/*
 * Sends the player home through GameMaster the first time a Player-tagged collider enters this
 * trigger.
 */
using UnityEngine;

namespace RogueAdventure
{
    public class LoadHomeScript : MonoBehaviour
    {
        private bool m_Triggered;

        void OnTriggerEnter(Collider col)
        {
            // no need to process if this already happened
            if (m_Triggered)
            {
                return;
            }

            if (col.tag == "Player")
            {
                // The latch is set before EnterHome, so later entries are ignored.
                m_Triggered = true;
                GameMaster.Instance.EnterHome();
            }
        }
    }
}
