/*
 * Keeps one persistent catalogue of upgrade cards and answers queries against it: lookup by id,
 * availability checks, drawing a fixed-size hand padded with a placeholder, unlocking a locked
 * card, and clearing run state. Awake builds the nine entries through Card's chained setters, so
 * every query relies on Awake having run first. Card holds both the fixed data (id, name, icon,
 * price) and the mutable flags (enabled, used, locked) that these methods read and Reset clears.
 */
using UnityEngine;
using System.Collections.Generic;
using NORTEZA;

namespace RogueAdventure.Cards {
    public class CardMaster : MonoBehaviour {
        private static CardMaster m_Instance;
        public Sprite iconTier1;
        public Sprite iconTier2;
        public Sprite iconTier3;
        public static CardMaster Instance {
            get { return m_Instance; }
        }

        public Card EmptyCard {
            get{ return m_EmptyCard; }
        }

        private List<Card> cards;
        /// <summary>
        /// Placeholder with no id; the same instance is returned every time, so one hand can
        /// contain it several times.
        /// </summary>
        private Card m_EmptyCard = new Card() {
            name = "This is empty card",
            description = "Nothing to see here"
        };
        void Awake() {
            if (Instance != null) { 
                Destroy(gameObject);
            }
            else {
                m_Instance = this;
            }

            DontDestroyOnLoad(gameObject);
            // The icon fields are inspector-assigned, so they must be set before this list is
            // built.
            cards = new List<Card>() {
                new Card().Id("card_snack").Name("Vitamins").Description("Attack Speed++ Movement, Speed++, Damage+").Image(iconTier1).UsableOnlyOnce().Price(35),
                new Card().Id("card_antihistamine").Name("Antihistamine").Description("After every level, HP+").Image(iconTier1).Price(45),
                new Card().Id("card_vaccination").Name("Vaccination").Description("Shield+").Image(iconTier1).Price(45),
                new Card().Id("card_newsneakers").Name("Adrenaline").Description("Speed++").Image(iconTier2).UsableOnlyOnce().Price(30),
                new Card().Id("card_power").Name("Power").Description("Damage++").Image(iconTier2).UsableOnlyOnce().Price(40),
                new Card().Id("card_letitrain").Name("Dose Booster").Description("Two extra bullets on each attack").Image(iconTier2).Price(55),
                new Card().Id("card_bolt").Name("Extra Dose").Description("Two extra bullets on each attack").Image(iconTier3).Price(45),
                new Card().Id("card_boost").Name("Puffer").Description("Bullet++").Image(iconTier3).UsableOnlyOnce().Price(30),                
                new Card().Id("card_masterinhaler").Name("Antibiotics").Description("HP++").Price(40).Image(iconTier3).UsableOnlyOnce()
            };
        }

        /// <summary>
        /// Reports on the first card whose id matches exactly; an unknown id gives false rather
        /// than an error.
        /// </summary>
        public bool IsCardAvailable(string id) {
            for (int i = 0; i < cards.Count; i++) {
                if (cards[i].id == id) {
                    return cards[i].IsAvailableAndNotLocked();
                }
            }
            return false;
        }

        /// <summary>
        /// Linear search where the first duplicate id wins; an unknown id returns null, so callers
        /// must check.
        /// </summary>
        public Card GetCard(string id) {
            for (int i = 0; i < cards.Count; i++) {
                if (cards[i].id == id) {
                    return cards[i];
                }
            }
            return null;
        }


        /// <summary>
        /// Returns exactly count entries for a non-negative count: the first candidates after the
        /// Shuffle call, then EmptyCard for any shortfall. Example: count 3 with one candidate
        /// gives that card plus two EmptyCard references. A negative count makes both loops skip,
        /// so the list is empty.
        /// </summary>
        public List<Card> GetRandomCards(int count) {
            List<Card> availableCards = new List<Card>();
            
            for (int i = 0; i < cards.Count; i++) {
                // A card becomes a candidate when IsEnabledAndNotLocked is false, so
                // enabledByDefault cards never are.
                if (!cards[i].IsEnabledAndNotLocked) {
                    availableCards.Add(cards[i]);
                }
            }
            
            availableCards.Shuffle(); 
            
            List<Card> cardsToShow = new List<Card>();
            int cardAmount = count > availableCards.Count ? availableCards.Count : count;
            
            for (int i = 0; i < cardAmount; i++) {
                cardsToShow.Add(availableCards[i]);
            }
            
            if (cardAmount < count) {                
                for (int i = 0; i < count - cardAmount; i++) {
                    cardsToShow.Add(EmptyCard);
                }
            }
            
            return cardsToShow;
        }

        /// <summary>
        /// Unlocks one locked card chosen by PickRandom and returns it; with nothing locked it
        /// returns EmptyCard and changes nothing.
        /// </summary>
        public Card UnlockRandomCard() {
            List<Card> availableLocked = new List<Card>();
            for (int i = 0; i < cards.Count; i++) {
                if (cards[i].IsLocked) {
                    availableLocked.Add(cards[i]);
                }
            }

            if (availableLocked.Count == 0) {
                return EmptyCard;
            }

            Card c = availableLocked.PickRandom();
            c.Unlock();
            return c;
        }

         

        /// <summary>
        /// Lock state survives, so unlocks persist across resets.
        /// </summary>
        public void ResetCards() {
            for(int i = 0; i < cards.Count; i++) { 
                cards[i].Reset();
            }
        }

    }

    /// <summary>
    /// The chained setters each assign one field and return the same instance, so their order in a
    /// chain does not matter.
    /// </summary>
    [System.Serializable]
    public class Card {
        [SerializeField]
        public string id;
        [SerializeField]
        public string name;
        [SerializeField]
        public string description;
        [SerializeField]
        public Sprite image;
        [SerializeField]
        public bool enabledByDefault;
        [SerializeField]
        private bool m_Enabled;
        [SerializeField]
        private bool m_UsableOnlyOnce;
        [SerializeField]
        private bool m_Used;
        [SerializeField]
        private bool m_IsLocked;
        [SerializeField]
        private int m_Price;

        public Card() { }
        public Card Id(string id) {
            this.id = id;
            return this;
        }
        public Card Name(string name) {
            this.name = name;
            return this;
        }
        public Card Description(string description) {
            this.description = description;
            return this;
        }
        public Card Image(Sprite sprite) {
            this.image = sprite;
            return this;
        }
        public Card Price(int price) {
            this.m_Price = price;
            return this;
        }
        public Card EnabledByDefault() {
            this.enabledByDefault = true;
            return this;
        }
        public Card UsableOnlyOnce() {
            this.m_UsableOnlyOnce = true;
            return this;
        }
        public Card Locked() {
            m_IsLocked = true;
            return this;
        }

        /// <summary>
        /// enabledByDefault returns true even for a locked card; otherwise the card must be both
        /// enabled and unlocked. The setter writes only m_Enabled.
        /// </summary>
        public bool IsEnabledAndNotLocked {
            get {
                if (enabledByDefault)
                    return true;

                return m_Enabled && !m_IsLocked;
            }
            set {
                m_Enabled = value;
            }
        }
        
        public bool IsLocked {
            get { return m_IsLocked; }
        }

        /// <summary>
        /// A card built with UsableOnlyOnce turns unavailable once Use is called, until Reset
        /// clears m_Used.
        /// </summary>
        public bool IsAvailableAndNotLocked() {
            if (m_UsableOnlyOnce && m_Used) {
                return false;
            }
            return IsEnabledAndNotLocked;
        }

        public void EnableCard() {
            m_Enabled = true;
        }
        
        /// <summary>
        /// Disables cards not enabled by default and re-arms one-shot cards; lock and price are
        /// untouched.
        /// </summary>
        public void Reset() {
            if (!enabledByDefault)
                m_Enabled = false;
            
            if (m_UsableOnlyOnce)
                m_Used = false;
        }

        public void Use() {
            m_Used = true;
        }

        public int GetPrice() {
            return m_Price;
        }

        /// <summary>
        /// Concatenation yields the decimal price, e.g. 35 becomes 35 as text.
        /// </summary>
        public string GetPriceString() {
            return "" + m_Price;
        }


        public void Unlock() {
            m_IsLocked = false;
        }

    }
}
