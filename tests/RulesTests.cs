/*
 * Tests game rules that need no scene: the change notifications of SessionAttributes, the routing
 * in GameEvents, the health clamp of Player, and the levelling and experience events of
 * PlayerData. Each test detaches its handlers from the static events before asserting.
 */
using System;
using RogueAdventure;
using UnityEngine;
using Xunit;

public class RulesTests : GameTest
{
    [Fact]
    public void SessionAttributesReportEachChangeButExperience()
    {
        SessionAttributes attributes = new SessionAttributes(Host.MakePrefab(new GameObject("Hero")).AddComponent<PlayerBaseStats>());
        int changes = 0;
        Action<SessionAttributes> count = changed => changes++;
        SessionAttributes.OnSessionAttributesChanged += count;
        // Eight setters follow but only seven events are expected, because setting
        // ExperienceCollected raises none.
        attributes.MovementSpeed = 1f;
        attributes.RechargeTime = 1f;
        attributes.AttackSpeed = 0.01f;
        attributes.CurrentHealth = 1;
        attributes.PowerCapacity = 1;
        attributes.ProjectileRange = 1;
        attributes.ProjectileDamage = 1;
        attributes.ExperienceCollected = 1;
        SessionAttributes.OnSessionAttributesChanged -= count;
        Assert.Equal(7, changes);
        // An AttackSpeed of 0.01 is read back as 0.05, a lower bound.
        Assert.Equal(0.05f, attributes.AttackSpeed);
    }

    [Fact]
    public void GameEventsReachTheirOwnListeners()
    {
        // Fired before any listener is attached, so it must add nothing to heard.
        GameEvents.TriggerEvent(GameEvents.Events.PlayerSpawned);
        string heard = "";
        Action spawned = () => heard += "S", completed = () => heard += "C";
        GameEvents.OnPlayerSpawned += spawned;
        GameEvents.OnObjectiveCompleted += completed;
        GameEvents.TriggerEvent(GameEvents.Events.ObjectiveCompleted);
        GameEvents.TriggerEvent(GameEvents.Events.PlayerSpawned);
        GameEvents.OnPlayerSpawned -= spawned;
        GameEvents.OnObjectiveCompleted -= completed;
        Assert.Equal("CS", heard);
    }

    [Fact]
    public void PlayerHealthStaysWithinZeroAndMax()
    {
        RogueAdventure.Player player = new RogueAdventure.Player(3);
        // A new Player(3) is at 3. Heal(-1) gives 2, Heal(5) stops at the maximum of 3, and
        // Heal(-9) stops at 0.
        player.Heal(-1);
        Assert.Equal(2, player.CurrentHealth);
        player.Heal(5);
        Assert.Equal(3, player.CurrentHealth);
        player.Heal(-9);
        Assert.Equal(0, player.CurrentHealth);
    }

    [Fact]
    public void PlayerDataLevelsBySquareRootAndReportsChanges()
    {
        PlayerData data = new PlayerData();
        int added = 0, reduced = 0;
        Action<int> add = amount => added += amount, reduce = amount => reduced += amount;
        PlayerData.OnExperienceAdded += add;
        PlayerData.OnExperienceReduced += reduce;
        // 399 XP is level 1 and 399 + 2101 = 2500 is level 5, which fits level = floor(sqrt(xp) /
        // 10): 19.97 / 10 gives 1 and 50 / 10 gives 5. ReduceExperience then returns 2500 − 100 =
        // 2400.
        Assert.Equal(399, data.AddExperience(399));
        Assert.Equal(1, data.GetLevel());
        data.AddExperience(2101);
        Assert.Equal(5, data.GetLevel());
        Assert.Equal(2400, data.ReduceExperience(100));
        PlayerData.OnExperienceAdded -= add;
        PlayerData.OnExperienceReduced -= reduce;
        Assert.Equal(2500, added);
        Assert.Equal(100, reduced);
    }
}
