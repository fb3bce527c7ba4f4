/*
 * Hides the home-scene model of the character the player is currently using and leaves the others
 * visible. Awake applies the current GameMaster character once. While the component is enabled,
 * the character-changed event reruns the same update.
 */
using UnityEngine;


namespace RogueAdventure
{
    /// <summary>
    /// Set the visibility of the character models.
    /// </summary>
    public class HomeCharacterVisibility : MonoBehaviour
    {
        public GameObject Bob;
        public GameObject Spoopy;
        public GameObject Billy;

        /// <summary>
        /// Raises the enable event.
        /// </summary>
        void OnEnable()
        {
            GameMaster.OnPlayerCharacterChanged += SetCharacterVisibility;
        }

        /// <summary>
        /// Raises the disable event.
        /// </summary>
        void OnDisable()
        {
            GameMaster.OnPlayerCharacterChanged -= SetCharacterVisibility;
        }

        void Awake()
        {
            // This sets the initial state without waiting for a change event.
            SetCharacterVisibility(GameMaster.Instance.CurrentPlayerCharacter);
        }

        /// <summary>
        /// Sets the character visibility.
        /// </summary>
        /// <param name="selectedCharacter">Selected character.</param>
        private void SetCharacterVisibility(GameMaster.PlayerCharacters selectedCharacter)
        {
            // All three models are reactivated first, so only the newly selected one ends up
            // hidden. For example, switching from Bob to Billy shows Bob again and hides Billy.
            Bob.SetActive(true);
            Spoopy.SetActive(true);
            Billy.SetActive(true);

            switch (selectedCharacter)
            {
                // EMPTY, like any unlisted value, leaves every model visible.
                case GameMaster.PlayerCharacters.EMPTY:
                    break;

                case GameMaster.PlayerCharacters.Bob:
                    Bob.SetActive(false);
                    break;

                case GameMaster.PlayerCharacters.Spoopy:
                    Spoopy.SetActive(false);
                    break;

                case GameMaster.PlayerCharacters.Billy:
                    Billy.SetActive(false);
                    break;

                default:
                    break;
            }
        }
    }
}
