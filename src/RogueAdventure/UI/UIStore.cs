/*
 * Runs the between-level store. Three random cards from CardMaster are shown in the card slots,
 * and the player either buys one with experience or skips. Both paths disable every button, fire
 * ItemSelected on the shuttle and panel animators, and call PlayNextLevel after nextLevelDelay to
 * advance GameMaster to the next level. Update keeps a button focused so keyboard or gamepad
 * navigation never loses its selection.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using NORTEZA;

using RogueAdventure.Cards;

namespace RogueAdventure.UI
{
    public class UIStore : MonoBehaviour
    {
        public Button buttonSkip;
        public UIItemStoreCard card1;
        public UIItemStoreCard card2;
        public UIItemStoreCard card3;

        public Animator ShuttleAnimator;
        public Animator PanelAnimator;
        public float nextLevelDelay;

        public Animator itemSelectedEffects;

        public AudioClip itemHoveredAudio;
        public AudioClip itemSelectedAudio;

        public Text textExperience;

        private List<Card> m_Cards = new List<Card>();
        private AudioSource m_AudioSource;

        void Awake()
        {
            // Init reads the first three entries, so this list must hold at least three cards.
            m_Cards = CardMaster.Instance.GetRandomCards(3);
            m_AudioSource = GetComponent<AudioSource>();

            Debug.Log("Got cards: " + m_Cards.Count);
            Init();

            textExperience.text = GameMaster.Instance.Player.experience.ToString();
        }

        private void Init()
        {
            InitCard(card1, m_Cards[0]);
            InitCard(card2, m_Cards[1]);
            InitCard(card3, m_Cards[2]);

            buttonSkip.onClick.RemoveAllListeners();
            // Skipping costs nothing and otherwise follows the same exit path as a purchase.
            buttonSkip.onClick.AddListener(() => 
            {
                // Disabling every button prevents a second choice during the delay before the
                // level loads.
                buttonSkip.interactable = false;
                card1.buttonSelect.interactable = false;
                card2.buttonSelect.interactable = false;
                card3.buttonSelect.interactable = false;

                //--Shuttle Animation
                ShuttleAnimator.SetTrigger("ItemSelected");

                //--Panel Animation
                PanelAnimator.SetTrigger("ItemSelected");

                //Load Next Level
                Invoke("PlayNextLevel", nextLevelDelay);
            });
        }

        private void Start()
        {
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(buttonSkip.gameObject);

            // Plays an extra effect when GameMaster reports that the coming level is a boss level.
            if (GameMaster.Instance.IsNextBossLevel())
            {
                itemSelectedEffects.SetTrigger("BossLevelNext");
            }
        }

        private void Update()
        {
            // Puts focus back on Skip whenever nothing is selected, e.g. after a mouse click on
            // empty space.
            if(UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject == null)
            {
                UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(buttonSkip.gameObject);
            }
        }

        private void InitCard(UIItemStoreCard cardUI, Card card)
        {
            cardUI.myCard = card;
            cardUI.textTitle.text = card.name;
            cardUI.textDescription.text = card.description;
            cardUI.textButton.text = "Cost: " + card.GetPriceString() + "XP";
            cardUI.imageIcon.sprite = card.image;

            cardUI.buttonSelect.onClick.AddListener(() =>
            {
                // A card that costs more than the player's experience only pulses the experience
                // text from 2x back to normal and leaves all buttons active; with 30 experience
                // and a price of 50, nothing is bought.
                if (GameMaster.Instance.Player.experience < card.GetPrice())
                {
                    UIAnimationHelper.Instance.AnimateUIElementScale(textExperience.rectTransform, Vector2.one * 2f, Vector2.one, 0.2f);
                    return;
                }


                // The card takes effect first, and then its price is deducted from the player's
                // experience.
                cardUI.myCard.EnableCard();

                //Reduce Experience
                GameMaster.Instance.Player.ReduceExperience(cardUI.myCard.GetPrice());

                buttonSkip.interactable = false;
                card1.buttonSelect.interactable = false;
                card2.buttonSelect.interactable = false;
                card3.buttonSelect.interactable = false;

                //--Shuttle Animation
                ShuttleAnimator.SetTrigger("ItemSelected");

                //--Panel Animation
                PanelAnimator.SetTrigger("ItemSelected");

                //Load Next Level
                Invoke("PlayNextLevel", nextLevelDelay);
            });
        }

        /// <summary>
        /// Invoke calls this method by its string name, so renaming it would break both delayed
        /// calls.
        /// </summary>
        private void PlayNextLevel()
        {
            GameMaster.Instance.NextLevel();
        }
    }
}
