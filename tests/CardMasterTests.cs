/*
 * Checks CardMaster against the game set up by StartGame: random draws give distinct real cards in
 * a changing order, unknown ids give null, enabled cards leave the random offer and stay available
 * until used, unlocking needs a locked card, and ResetCards clears availability until cards are
 * enabled again.
 */
using System.Collections.Generic;
using System.Linq;
using RogueAdventure.Cards;
using Xunit;

public class CardMasterTests : GameTest
{
    [Fact]
    public void OffersUnlocksAndResetsCards()
    {
        StartGame();
        CardMaster master = CardMaster.Instance;
        Card snack = master.GetCard("card_snack");
        Card vaccination = master.GetCard("card_vaccination");
        List<Card> all = master.GetRandomCards(9);
        Assert.Equal(9, all.Distinct().Count());
        Assert.DoesNotContain(master.EmptyCard, all);
        Assert.NotEqual(all, master.GetRandomCards(9));
        Assert.Null(master.GetCard("card_none"));
        Assert.False(master.IsCardAvailable("card_none"));
        Assert.False(master.IsCardAvailable("card_snack"));

        snack.EnableCard();
        vaccination.EnableCard();
        List<Card> offer = master.GetRandomCards(10);
        // With snack and vaccination enabled and left out of the draw, only seven cards remain, so
        // a request for ten is padded with three EmptyCard entries.
        Assert.Equal(7, offer.Count(c => c != master.EmptyCard));
        Assert.Equal(3, offer.Count(c => c == master.EmptyCard));
        Assert.DoesNotContain(snack, offer);
        Assert.DoesNotContain(vaccination, offer);
        Assert.True(master.IsCardAvailable("card_snack"));
        snack.Use();
        vaccination.Use();
        Assert.False(master.IsCardAvailable("card_snack"));
        Assert.True(master.IsCardAvailable("card_vaccination"));

        // No card is locked yet, so EmptyCard comes back; once card_power is locked it is the only
        // card that can be unlocked.
        Assert.Same(master.EmptyCard, master.UnlockRandomCard());
        Card power = master.GetCard("card_power").Locked();
        Assert.Same(power, master.UnlockRandomCard());
        Assert.False(power.IsLocked);
        Assert.Same(master.EmptyCard, master.UnlockRandomCard());

        master.ResetCards();
        Assert.False(master.IsCardAvailable("card_vaccination"));
        Assert.Equal(9, master.GetRandomCards(9).Distinct().Count());
        snack.EnableCard();
        power.EnableCard();
        Assert.True(master.IsCardAvailable("card_snack"));
        Assert.True(master.IsCardAvailable("card_power"));
    }
}
