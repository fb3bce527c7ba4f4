/*
 * Checks the player cards: each test starts a level with chosen card ids enabled, then drives
 * input, damage and the frame clock and reads the session values and scene objects back. The
 * helpers feed into Spawn, which runs inside the level build so the cards are live when the level
 * begins. Name lets a test reach a card component through an id it already enables, and Shown and
 * Hit give a short way to read whether the character is visible and to deal one point of damage.
 */
using System.Linq;
using RogueAdventure;
using RogueAdventure.Cards;
using RogueAdventure.Enemies;
using UnityEngine;
using Xunit;

public class CardTests : GameTest
{
    /// <summary>
    /// The inhaler flag is set first, then the optional build step, then the ids are enabled, so a
    /// build step can prepare component ids before any card is switched on.
    /// </summary>
    static void Spawn(System.Action build, params string[] ids)
    {
        StartLevel(() =>
        {
            GameMaster.Instance.Player.inhalerObtained = true;
            if (build != null)
                build();
            foreach (string id in ids)
                CardMaster.Instance.GetCard(id).EnableCard();
        });
    }

    /// <summary>
    /// Gives the player's T component the id card_antihistamine, so the following Spawn call
    /// enables that id after the component carries it.
    /// </summary>
    static void Name<T>() where T : PlayerCard
    {
        GameMaster.Instance.PlayerObject.GetComponent<T>().id = "card_antihistamine";
    }

    /// <summary>
    /// True while the first child under the character holder is active, meaning the character model
    /// is showing.
    /// </summary>
    static bool Shown
    {
        get { return Player.GetComponent<PlayerCharacter>().CharacterHolder.GetChild(0).gameObject.activeSelf; }
    }

    static void Hit()
    {
        Player.GetComponent<PlayerHealth>().TakeDamage(1);
    }

    [Fact]
    public void StatCardsChangeTheSessionOnceAndAreUsedUp()
    {
        string[] ids = { "card_snack", "card_newsneakers", "card_power", "card_boost", "card_masterinhaler" };
        Spawn(null, ids);
        PlayerBaseStats bob = GameMaster.Instance.CurrentCharacterBaseStats;
        // The test expects speed times 1.35, attack speed times 0.75, 15 more projectile damage, 4
        // more power capacity and 2 more health, and every enabled card is no longer available
        // afterwards; the float checks allow 4 decimal places.
        Assert.Equal(bob.MovementSpeed * 1.35f, Session.MovementSpeed, 4);
        Assert.Equal(bob.AttackSpeed * 0.75f, Session.AttackSpeed, 4);
        Assert.Equal(bob.ProjectileDamage + 15, Session.ProjectileDamage);
        Assert.Equal(bob.PowerCapacity + 4, Session.PowerCapacity);
        Assert.Equal(bob.StartHealth + 2, Session.CurrentHealth);
        Assert.All(ids, id => Assert.False(CardMaster.Instance.IsCardAvailable(id)));

        // After a restart the values must be the same as before, so the cards are applied once per
        // session and not again on each level load.
        GameMaster.Instance.RestartLevel();
        Host.Run(1f);
        Assert.Equal(bob.ProjectileDamage + 15, Session.ProjectileDamage);
        Assert.Equal(bob.StartHealth + 2, Session.CurrentHealth);
    }

    [Fact]
    public void AntihistamineHealsOnePerCompletedObjective()
    {
        Spawn(null, "card_antihistamine");
        int health = Session.CurrentHealth;
        // Two completed objectives must give exactly two more health.
        new GameObject("Objective").AddComponent<Objective>().CompleteObjective();
        new GameObject("Objective").AddComponent<Objective>().CompleteObjective();
        Assert.Equal(health + 2, Session.CurrentHealth);
    }

    [Fact]
    public void VaccinationShieldTakesTheFirstHitAndGoes()
    {
        Spawn(null, "card_vaccination");
        int health = Session.CurrentHealth;
        // The shield clone must be parented to the player, take the first hit with no health loss,
        // set its destroy flag and be gone within 1.5 seconds, after which a hit costs one point.
        GameObject shield = GameObject.Find("Shield(Clone)");
        Assert.Same(Player.transform, shield.transform.parent);
        Hit();
        Assert.Equal(health, Session.CurrentHealth);
        Assert.True(shield.GetComponent<Animator>().GetBool("destroy"));
        Host.Run(1.5f);
        Assert.True(shield == null);
        Hit();
        Assert.Equal(health - 1, Session.CurrentHealth);
    }

    [Fact]
    public void BoltAndLetItRainFireTwoMoreProjectilesAtTheirAngles()
    {
        Spawn(null, "card_bolt", "card_letitrain");
        Hold("Attack", 0.05f);
        // Angles are rounded and sorted, so a shot at -45 or -90 degrees reads as 315 or 270; with
        // both cards the five expected shots are 0, 45, 90, 270 and 315.
        float[] angles = Object.FindObjectsOfType<PlayerProjectile>()
            .Select(p => (float)System.Math.Round(p.transform.rotation.eulerAngles.y)).OrderBy(a => a).ToArray();
        Assert.Equal(new float[] { 0f, 45f, 90f, 270f, 315f }, angles);
    }

    [Fact]
    public void RocksolidTurnsToStoneAtTheFirstHitUntilTheNextMoveOrAttack()
    {
        // Master inhaler adds health, so the first hit turns the character to stone without ending
        // the run; moving does not move it, and the next hit is absorbed while the model is
        // hidden.
        Spawn(Name<PlayerCard_Rocksolid>, "card_antihistamine", "card_masterinhaler");
        Hit();
        int health = Session.CurrentHealth;
        Vector3 position = Player.transform.position;
        Hold("Move Right", 0.5f);
        Assert.Equal(position, Player.transform.position);
        Host.Run(1f);
        Hit();
        Assert.False(Shown);
        Assert.Equal(health, Session.CurrentHealth);
        // Moving ends the stone state and shows the model again; a hit one second later costs one
        // point.
        Hold("Move Right", 0.1f);
        Assert.True(Shown);
        Host.Run(1f);
        Hit();
        Assert.Equal(health - 1, Session.CurrentHealth);

        // After a restart the state comes back through a hit, and attacking ends it just like
        // moving does.
        GameMaster.Instance.RestartLevel();
        Host.Run(1f);
        Hit();
        Host.Run(1.5f);
        Assert.False(Shown);
        Hold("Attack", 0.05f);
        Assert.True(Shown);
    }

    [Fact]
    public void FirefliesFollowThePlayerAndHurtAnEnemyTheyTouch()
    {
        // After three seconds both fireflies must sit within 0.1 of the player; an enemy placed on
        // the player with 20 health must drop to 10 in one step, and both fireflies must be used
        // up.
        Spawn(Name<PlayerCard_Firefly>, "card_antihistamine");
        Hold("Move Right", 1f);
        Host.Run(2f);
        SelfGuidedProjectile[] flies = Object.FindObjectsOfType<SelfGuidedProjectile>();
        Assert.Equal(2, flies.Length);
        Assert.All(flies, f => Assert.True(Vector3.Distance(f.transform.position, Player.transform.position) < 0.1f));
        EnemyHealth enemy = Enemy(Player.transform.position, 20);
        Host.Step();
        Assert.Equal(10, enemy.health);
        Assert.Empty(Object.FindObjectsOfType<SelfGuidedProjectile>());
    }
}
