/*
 * Wires the main menu's start button to GameMaster.StartGame in Awake and focuses it in Start so
 * it can be pressed without a mouse.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace RogueAdventure
{
    public class UIMainMenu : MonoBehaviour
    {
        public Button buttonStartGame;


        private void Awake()
        {
            Init();
        }

        private void Start()
        {
            if (EventSystem.current != null)
            {
                EventSystem.current.SetSelectedGameObject(buttonStartGame.gameObject);
            }
        }

        private void Init()
        {
            // Clearing the listeners first means each click starts the game only once.
            buttonStartGame.onClick.RemoveAllListeners();
            buttonStartGame.onClick.AddListener(() => { GameMaster.Instance.StartGame(); });
        }
    }
}
