/*
 * Holds one store card's title, description, icon, select button and button label, plus the Card
 * it shows, all filled in by UIStore.
 */
using UnityEngine;
using UnityEngine.UI;
using RogueAdventure.Cards;

namespace RogueAdventure.UI
{
    public class UIItemStoreCard : MonoBehaviour
    {
        public Text textTitle;
        public Text textDescription;
        public Image imageIcon;
        public Button buttonSelect;
        public Text textButton;

        public Card myCard;
    }
}
