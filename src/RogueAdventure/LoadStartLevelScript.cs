/*
 * Sends the player to the start scene through GameMaster the first time a Player-tagged collider
 * enters this trigger.
 */
using UnityEngine;

namespace RogueAdventure
{
    public class LoadStartLevelScript : MonoBehaviour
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
                // The latch is set first, so repeated entries cannot call EnterStartScene again.
                m_Triggered = true;
                GameMaster.Instance.EnterStartScene();
            }
        }
    }
}
