/*
 * Lets the player switch characters by attacking while standing inside this trigger volume. A
 * Player-tagged collider entering or leaving toggles a flag. The attack handler checks that flag
 * before asking GameMaster to change the character.
 */
using UnityEngine;
using RogueAdventure.Enemies;


namespace RogueAdventure
{
    public class HomeChangeCharacterTrigger : MonoBehaviour
    {
        public GameMaster.PlayerCharacters characterToChange;
        private bool m_CanChangeCharacter;

        void OnEnable()
        {
            PlayerAttack.OnAttack += HandlePlayerAttack;
        }

        /// <summary>
        /// Unsubscribing here mirrors OnEnable, so a disabled trigger ignores attacks.
        /// </summary>
        void OnDisable()
        {
            PlayerAttack.OnAttack -= HandlePlayerAttack;
        }

        void OnTriggerEnter(Collider col)
        {
            if (col.tag == "Player")
            {
                m_CanChangeCharacter = true;
            }
        }

        void OnTriggerExit(Collider col)
        {
            if (col.tag == "Player")
            {
                m_CanChangeCharacter = false;
            }
        }

        private void HandlePlayerAttack()
        {
            if (m_CanChangeCharacter)
            {
                GameMaster.Instance.ChangeCharacter(characterToChange, false);
            }
        }
    }
}
