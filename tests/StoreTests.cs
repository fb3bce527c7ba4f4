/*
 * Play-mode tests of the item store between levels. Store builds the store scene's UI and keeps
 * the UIStore in a field for the asserts. Card creates each card as a child of that store, so
 * store must be assigned before the cards are built. EnterStore starts a level, enables some
 * random cards, appends levels, grants XP and opens the store.
 */
using Example;
using RogueAdventure;
using RogueAdventure.Cards;
using RogueAdventure.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class StoreTests : GameTest
{
    UIStore store;

    void Store()
    {
        new GameObject("EventSystem").AddComponent<EventSystem>();
        store = Ui<UIStore>("Store");
        store.buttonSkip = Ui<Button>("Skip", store);
        store.card1 = Card();
        store.card2 = Card();
        store.card3 = Card();
        store.ShuttleAnimator = Ui<Animator>("Shuttle", store);
        store.PanelAnimator = Ui<Animator>("Panel", store);
        store.itemSelectedEffects = Ui<Animator>("Effects", store);
        store.textExperience = Ui<Text>("Experience", store);
        store.nextLevelDelay = 1f;
    }

    UIItemStoreCard Card()
    {
        UIItemStoreCard card = Ui<UIItemStoreCard>("Card", store);
        card.textTitle = Ui<Text>("Title", card);
        card.textDescription = Ui<Text>("Description", card);
        card.imageIcon = Ui<Image>("Icon", card);
        card.buttonSelect = Ui<Button>("Select", card);
        card.textButton = Ui<Text>("Cost", card);
        return card;
    }

    /// <summary>
    /// owned is the number of random cards enabled before the store opens. levels is appended to
    /// the level list, and how many are left decides whether the next level is the boss level.
    /// </summary>
    void EnterStore(int experience, int owned, params string[] levels)
    {
        Host.RegisterScene("ItemSelectScene", Store);
        Host.RegisterScene("level2", () => { FirstScene.BuildHome(); new GameObject("level2"); });
        StartLevel();
        foreach (Card card in CardMaster.Instance.GetRandomCards(owned))
            card.EnableCard();
        GameMaster.Instance.levelList.AddRange(levels);
        GameMaster.Instance.Player.AddExperience(experience);
        GameMaster.Instance.EnterStore();
        Host.Run(1f);
    }

    [Fact]
    public void BuyingACardPaysForItAndGoesOnToTheBossLevel()
    {
        EnterStore(100, 7, "level2");
        UIItemStoreCard[] cards = { store.card1, store.card2, store.card3 };
        Assert.NotEqual(store.card1.myCard.id, store.card2.myCard.id);
        // With seven cards already enabled, the third slot gets EmptyCard. Every offered card,
        // empty or not, must show as not yet available.
        Assert.Same(CardMaster.Instance.EmptyCard, store.card3.myCard);
        foreach (UIItemStoreCard card in cards)
        {
            Assert.False(CardMaster.Instance.IsCardAvailable(card.myCard.id));
            Assert.Equal(card.myCard.name, card.textTitle.text);
            Assert.Equal(card.myCard.description, card.textDescription.text);
            Assert.Equal("Cost: " + card.myCard.GetPrice() + "XP", card.textButton.text);
            Assert.Same(card.myCard.image, card.imageIcon.sprite);
        }
        Assert.NotNull(store.card1.imageIcon.sprite);
        Assert.NotNull(store.card2.imageIcon.sprite);
        // A single level left in the list sets BossLevelNext; with two left it stays false.
        Assert.True(store.itemSelectedEffects.GetBool("BossLevelNext"));
        Assert.Equal(store.buttonSkip.gameObject, EventSystem.current.currentSelectedGameObject);
        Click(store.card2.buttonSelect);
        Assert.True(CardMaster.Instance.IsCardAvailable(store.card2.myCard.id));
        // Buying enables the card, deducts its price from the 100 XP and disables every button.
        Assert.Equal(100 - store.card2.myCard.GetPrice(), GameMaster.Instance.Player.experience);
        Assert.False(store.buttonSkip.interactable || store.card1.buttonSelect.interactable || store.card2.buttonSelect.interactable || store.card3.buttonSelect.interactable);
        Assert.True(store.ShuttleAnimator.GetBool("ItemSelected") && store.PanelAnimator.GetBool("ItemSelected"));
        // The next level loads after nextLevelDelay = 1 s: it is absent at 0.9 s and present at
        // 1.1 s.
        Host.Run(0.9f);
        Assert.Null(GameObject.Find("level2"));
        Host.Run(0.2f);
        Assert.NotNull(GameObject.Find("level2"));
    }

    [Fact]
    public void TooLittleXpBuysNothingAndSkipGoesOn()
    {
        EnterStore(10, 0, "level2", "level3");
        Assert.False(store.itemSelectedEffects.GetBool("BossLevelNext"));
        // 10 XP cannot pay for the card, so nothing is bought and the experience text is scaled to
        // 2.
        Click(store.card1.buttonSelect);
        Assert.Equal(2f, store.textExperience.rectTransform.localScale.x);
        Assert.False(CardMaster.Instance.IsCardAvailable(store.card1.myCard.id));
        // With the selection cleared, one step must bring it back to Skip.
        EventSystem.current.SetSelectedGameObject(null);
        Host.Step();
        Assert.Equal(store.buttonSkip.gameObject, EventSystem.current.currentSelectedGameObject);
        // Skip disables the buttons, moves on to level2 after the delay and leaves the 10 XP
        // untouched.
        Click(store.buttonSkip);
        Assert.False(store.buttonSkip.interactable || store.card1.buttonSelect.interactable);
        Host.Run(1.1f);
        Assert.NotNull(GameObject.Find("level2"));
        Assert.Equal(10, GameMaster.Instance.Player.experience);
    }
}
