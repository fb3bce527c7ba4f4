/*
 * Play-mode tests of a run from level to level: doors and chests that open the item store, the
 * ordered level list that ends the game, the stats screen, the outro and the counters kept by
 * StatsMaster. Scenes are registered with Host as builders. Several of them count their loads in
 * the stores field, so a test can tell whether the store scene was entered exactly once.
 * StatsScreen and ShowStats assemble and reveal the stats UI for the two tests that read its
 * texts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Example;
using RogueAdventure;
using RogueAdventure.Enemies;
using RogueAdventure.Managers;
using RogueAdventure.Objects;
using RogueAdventure.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class RunTests : GameTest
{
    /// <summary>
    /// Counts loads of the item store scene. xUnit makes a new class instance for each test, so it
    /// starts at 0 every time.
    /// </summary>
    int stores;

    /// <summary>
    /// Builds a trigger door with a one-second load delay. The shuttle animator is optional, and
    /// without it the store is expected to load at once.
    /// </summary>
    static Door Door(Vector3 position, bool shuttle)
    {
        Door door = new GameObject("Door").AddComponent<Door>();
        door.transform.position = position;
        door.gameObject.AddComponent<Collider>().isTrigger = true;
        if (shuttle)
            door.ShuttleAnimator = new GameObject("Shuttle").AddComponent<Animator>();
        door.loadLevelDelay = 1f;
        return door;
    }

    [Fact]
    public void DoorWalksThePlayerInAndLoadsTheStoreOnce()
    {
        Door door = null;
        ExperienceOrb orb = null;
        EnemyHealth enemy = null;
        Host.RegisterScene("ItemSelectScene", () => stores++);
        StartLevel(() =>
        {
            door = Door(new Vector3(3f, 0f, 0f), true);
            orb = Orb(new Vector3(20f, 0f, 20f));
            enemy = Enemy(new Vector3(-20f, 0f, -20f));
            new GameObject("Area").AddComponent<ObjectiveClearArea>();
        });
        // While the enemy is alive the objective is open, so reaching the door at x = 3 must
        // neither remove the orb nor stop the player.
        Hold("Move Right", 1f);
        Assert.True(orb != null && Player.GetComponent<PlayerMovement>().enabled);
        Hold("Move Left", 1f);
        // 10 damage kills the enemy. The next visit to the door must disable movement, remove the
        // orb and put the player exactly on the door.
        enemy.TakeDamage(10);
        Hold("Move Right", 1f);
        Assert.True(orb == null);
        Assert.False(Player.GetComponent<PlayerMovement>().enabled);
        Assert.Equal(new Vector3(3f, 0f, 0f), Player.transform.position);
        // Half a second in, the enter animations are set but the store, delayed by loadLevelDelay
        // = 1 s, has not loaded; after 1.5 s it has loaded once.
        Host.Run(0.5f);
        Assert.True(Player.GetComponent<PlayerCharacter>().Anim.GetBool("enter"));
        Assert.True(door.ShuttleAnimator.GetBool("PlayerEnterShuttle"));
        Assert.Equal(0, stores);
        Host.Run(1f);
        Assert.Equal(1, stores);
    }

    [Fact]
    public void DoorWithoutShuttleLoadsTheStoreAtOnce()
    {
        Host.RegisterScene("ItemSelectScene", () => stores++);
        StartLevel(() =>
        {
            // The door is at the origin and there is no enemy, so by the time StartLevel returns
            // the store has loaded once.
            Door(Vector3.zero, false);
            new GameObject("Area").AddComponent<ObjectiveClearArea>();
        });
        Assert.Equal(1, stores);
    }

    [Fact]
    public void LevelsLoadInOrderAndTheRunEndsFinished()
    {
        int ended = 0;
        Action onEnded = () => ended++;
        // Subscribed before StartGame so that any end raised during the whole run is counted.
        GameMaster.OnGameEnded += onEnded;
        StartGame();
        Host.RegisterScene("hud", () => Hud());
        Host.RegisterScene("stats", FirstScene.BuildHome);
        GameMaster.Instance.levelList = new List<string> { "level1", "level2" };
        foreach (string level in GameMaster.Instance.levelList)
            Host.RegisterScene(level, () => { FirstScene.BuildHome(); new GameObject(level); });
        foreach (string level in GameMaster.Instance.levelList)
        {
            GameMaster.Instance.NextLevel();
            Host.Run(1f);
            Assert.NotNull(GameObject.Find(level));
            // level[5] is the digit in "level1" or "level2", so the HUD must read "1 / 2" and then
            // "2 / 2".
            Assert.Equal(level[5] + " / 2", Object.FindObjectOfType<UIHUDCanvas>().currentLevelText.text);
            Assert.Equal(GameObject.Find("PlayerSpawn").transform.position, Player.transform.position);
        }
        Assert.Equal(0, ended);
        // A third NextLevel runs past the list: the game ends once, the HUD goes away, and the
        // player is not shown dead.
        GameMaster.Instance.NextLevel();
        Host.Run(1f);
        GameMaster.OnGameEnded -= onEnded;
        Assert.Equal(1, ended);
        Assert.Null(Object.FindObjectOfType<UIHUDCanvas>());
        Assert.False(GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerCharacter>().Anim.GetBool("dead"));
    }

    /// <summary>
    /// Builder for the stats scene; every field the Stats component reads is created as a child of
    /// the Stats object.
    /// </summary>
    static void StatsScreen()
    {
        new GameObject("EventSystem").AddComponent<EventSystem>();
        Stats stats = Ui<Stats>("Stats");
        stats.textKills = Ui<Text>("Kills", stats);
        stats.textTime = Ui<Text>("Time", stats);
        stats.textExperience = Ui<Text>("Experience", stats);
        stats.sliderExperienceBack = Ui<Slider>("Back", stats);
        stats.sliderExperienceFront = Ui<Slider>("Front", stats);
        stats.buttonContinue = Ui<Button>("Continue", stats);
    }

    static Stats ShowStats()
    {
        GameMaster.Instance.NextLevel();
        Host.Run(1f);
        Stats stats = Object.FindObjectOfType<Stats>();
        // The reveal is an animation event and is called here directly; the half second after it
        // lets the screen fill its texts.
        stats.AnimationEvent_ScreenVisible();
        Host.Run(0.5f);
        return stats;
    }

    [Fact]
    public void StatsScreenCountsTheNetXpAndLeadsToTheOutro()
    {
        EnemyHealth enemy = null;
        Host.RegisterScene("stats", StatsScreen);
        Host.RegisterScene("outro", () => new GameObject("Outro"));
        StartLevel(() =>
        {
            enemy = Enemy(new Vector3(10f, 0f, 10f));
            // Five orbs at the origin account for the +5 net XP checked below.
            for (int i = 0; i < 5; i++)
                Orb(Vector3.zero);
        });
        enemy.TakeDamage(10);
        StatsMaster master = GameMaster.Instance.GetComponent<StatsMaster>();
        Stats stats = ShowStats();
        Assert.Equal("1", stats.textKills.text);
        Assert.Equal(TimeSpan.FromSeconds(master.gameTime).ToString(), stats.textTime.text);
        Assert.Equal("+5", stats.textExperience.text);
        Button button = stats.buttonContinue;
        // Continue stays disabled at first. After another half second it must sit at anchored
        // position (0, 10.2) and be selected.
        Assert.False(button.interactable);
        Host.Run(0.5f);
        Assert.Equal(new Vector2(0f, 10.2f), button.GetComponent<RectTransform>().anchoredPosition);
        Assert.Equal(button.gameObject, EventSystem.current.currentSelectedGameObject);
        Click(button);
        Host.Run(1f);
        Assert.NotNull(GameObject.Find("Outro"));
    }

    [Fact]
    public void StatsCountEndsOnALoss()
    {
        Host.RegisterScene("stats", StatsScreen);
        StartLevel();
        // 3 XP used with none collected makes the net figure −3.
        GameMaster.Instance.Player.ReduceExperience(3);
        Assert.Equal("-3", ShowStats().textExperience.text);
    }

    [Fact]
    public void ChestRunsItsEventAndLoadsTheStore()
    {
        Chest chest = null;
        Host.RegisterScene("ItemSelectScene", () => stores++);
        StartLevel(() =>
        {
            chest = new GameObject("Chest").AddComponent<Chest>();
            chest.panel = new GameObject("Panel");
            chest.OnEventInteract = new UnityEvent();
        });
        chest.ShowInteractionPanel();
        Assert.True(chest.panel.activeSelf);
        chest.HideInteractionPanel();
        Assert.False(chest.panel.activeSelf);
        // Added after the panel checks. One interaction must run this listener (+10) and load the
        // store (+1), giving 11.
        chest.OnEventInteract.AddListener(() => stores += 10);
        chest.Interact();
        Host.Run(1f);
        Assert.Equal(11, stores);
    }

    [Fact]
    public void OutroStartsANewGameOrOpensItsAddress()
    {
        Host.RegisterScene("outro", () =>
        {
            new GameObject("EventSystem").AddComponent<EventSystem>();
            Outro outro = Ui<Outro>("Outro");
            outro.buttonViewOnGreenlight = Ui<Button>("View", outro);
            outro.buttonContinue = Ui<Button>("Continue", outro);
        });
        StartGame();
        GameMaster.Instance.EnterOutro();
        Host.Run(1f);
        Outro outro = Object.FindObjectOfType<Outro>();
        Assert.Equal(outro.buttonContinue.gameObject, EventSystem.current.currentSelectedGameObject);
        // Console output is captured only around the view click and restored before asserting; the
        // captured text must contain the expected page path.
        StringWriter console = new StringWriter();
        TextWriter stdout = Console.Out;
        Console.SetOut(console);
        Click(outro.buttonViewOnGreenlight);
        Console.SetOut(stdout);
        Assert.Contains("filedetails/?id=610873598", console.ToString());
        Click(outro.buttonContinue);
        // Continue disables both buttons, and one second later a new game has put the player at
        // PlayerSpawn.
        Assert.False(outro.buttonContinue.interactable || outro.buttonViewOnGreenlight.interactable);
        Host.Run(1f);
        Assert.Equal(GameObject.Find("PlayerSpawn").transform.position, Player.transform.position);
    }

    [Fact]
    public void StatsMasterCountsAGameAndStartsAgainAtZero()
    {
        EnemyHealth enemy = null;
        StartLevel(() =>
        {
            enemy = Enemy(new Vector3(10f, 0f, 10f));
            Orb(Vector3.zero);
        });
        StatsMaster stats = GameMaster.Instance.GetComponent<StatsMaster>();
        enemy.TakeDamage(10);
        GameMaster.Instance.Player.ReduceExperience(4);
        // Expects one kill, one orb collected and 4 XP spent.
        Assert.Equal(new[] { 1, 1, 4 }, new[] { stats.enemiesKilled, stats.experienceCollected, stats.experienceUsed });
        float time = stats.gameTime;
        Host.Run(1f);
        Assert.Equal(time + 1f, stats.gameTime, 3);
        // A second in the level adds exactly 1 to gameTime, while loading the next scene must add
        // nothing.
        GameMaster.Instance.NextLevel();
        Host.Run(1f);
        Assert.Equal(time + 1f, stats.gameTime, 3);
        // StartGame clears the counters and restarts the clock from 0.
        GameMaster.Instance.StartGame();
        Assert.Equal(new[] { 0, 0, 0 }, new[] { stats.enemiesKilled, stats.experienceCollected, stats.experienceUsed });
        Host.Run(1f);
        Assert.Equal(1f, stats.gameTime, 3);
    }
}
