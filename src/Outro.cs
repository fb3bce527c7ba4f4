/*
 * Wires the outro screen's two buttons. One opens an external web page in the browser; the other
 * locks both buttons and starts the game through GameMaster.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using RogueAdventure;


public class Outro : MonoBehaviour
{
    public Button buttonViewOnGreenlight;
    public Button buttonContinue;

    void Awake()
    {
        buttonViewOnGreenlight.onClick.RemoveAllListeners();
        buttonViewOnGreenlight.onClick.AddListener(() => {
            // go to the steam greenlight page
            Application.OpenURL("http://steamcommunity.com/sharedfiles/filedetails/?id=610873598");
        });

        buttonContinue.onClick.RemoveAllListeners();
        buttonContinue.onClick.AddListener(() => {
            // disable buttons
            buttonViewOnGreenlight.interactable = false;
            buttonContinue.interactable = false;
            // start the game!
            GameMaster.Instance.StartGame();
        });
    }

    void Start()
    {
        // Without an active event system there is nothing to focus, so initial selection is
        // skipped.
        if (EventSystem.current != null)
        {
            EventSystem.current.SetSelectedGameObject(buttonContinue.gameObject);
        }
    }
}
