/*
 * Base for every game test: each test gets a reset host and its own empty persistent data folder,
 * then builds game, level, enemy, orb and HUD objects through the helpers here. StartLevel starts
 * the game and registers builders for the HUD scene and a single level, then loads that level, so
 * code passed as build runs while the level scene is being made. Hold and Click drive input and
 * buttons, and Ui makes RectTransform-based objects that Hud wires into the canvas fields. Tests
 * run one at a time because they all share the static GameMaster and host.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Example;
using RogueAdventure;
using RogueAdventure.Enemies;
using RogueAdventure.Objects;
using RogueAdventure.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest
{
    /// <summary>
    /// A new GUID folder under the temp path for each test keeps saved data from carrying over
    /// between tests.
    /// </summary>
    protected GameTest()
    {
        Host.Reset();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "rogue-tests", Guid.NewGuid().ToString("N"));
    }

    protected static GameObject Player
    {
        get { return GameMaster.Instance.CurrentPlayer; }
    }

    protected static SessionAttributes Session
    {
        get { return GameMaster.Instance.CurrentSessionAttributes; }
    }

    protected static void StartGame()
    {
        FirstScene.Start();
        Host.Run(1f);
    }

    /// <summary>
    /// The level list holds only level1, so NextLevel loads it; the one-second run gives the load
    /// and the build callback time to finish before the test continues.
    /// </summary>
    protected static void StartLevel(Action build = null)
    {
        StartGame();
        Host.RegisterScene("hud", () => Hud());
        Host.RegisterScene("level1", () =>
        {
            FirstScene.BuildHome();
            if (build != null)
                build();
        });
        GameMaster.Instance.levelList = new List<string> { "level1" };
        GameMaster.Instance.NextLevel();
        Host.Run(1f);
    }

    /// <summary>
    /// Enemies get the Enemy tag, a collider raised 0.5 units, an animator and 10 health unless a
    /// value is given.
    /// </summary>
    protected static EnemyHealth Enemy(Vector3 position, int health = 10)
    {
        GameObject enemy = new GameObject("Enemy");
        enemy.tag = "Enemy";
        enemy.transform.position = position;
        enemy.AddComponent<Collider>().center = new Vector3(0f, 0.5f, 0f);
        enemy.AddComponent<Animator>();
        EnemyHealth enemyHealth = enemy.AddComponent<EnemyHealth>();
        enemyHealth.health = health;
        return enemyHealth;
    }

    protected static ExperienceOrb Orb(Vector3 position)
    {
        GameObject orb = new GameObject("Orb");
        orb.transform.position = position;
        orb.AddComponent<Collider>();
        orb.AddComponent<Rigidbody>().isKinematic = true;
        return orb.AddComponent<ExperienceOrb>();
    }

    /// <summary>
    /// Only invokes the click listeners when the button is interactable.
    /// </summary>
    protected static void Click(Button button)
    {
        if (button.interactable)
            button.onClick.Invoke();
    }

    /// <summary>
    /// Holds the input action for the given seconds of simulated time, then releases it.
    /// </summary>
    protected static void Hold(string action, float seconds)
    {
        Rewired.Keyboard.Hold(action);
        Host.Run(seconds);
        Rewired.Keyboard.Release(action);
    }

    protected static T Ui<T>(string name, Component parent = null) where T : Component
    {
        GameObject go = new GameObject(name);
        go.AddComponent<RectTransform>();
        if (parent != null)
            go.transform.SetParent(parent.transform, false);
        // The RectTransform added above is returned as is when T is RectTransform; any other T is
        // added.
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    protected static UIHUDCanvas Hud()
    {
        new GameObject("EventSystem").AddComponent<EventSystem>();
        UIHUDCanvas hud = Ui<UIHUDCanvas>("HUD");
        hud.rtExperience = Ui<RectTransform>("Experience", hud);
        hud.experienceText = Ui<Text>("ExperienceText", hud);
        hud.rtHealth = Ui<RectTransform>("Health", hud);
        hud.rtHealthIcon = Ui<RectTransform>("HealthIcon", hud);
        hud.healthText = Ui<Text>("HealthText", hud);
        hud.rtRecharge = Ui<RectTransform>("Recharge", hud);
        hud.bulletHolder = Ui<RectTransform>("Bullets", hud);
        hud.bulletPrefab = Host.MakePrefab(new GameObject("Bullet"));
        hud.bulletPrefab.AddComponent<Image>();
        hud.rtCurrentLevel = Ui<RectTransform>("Level", hud);
        hud.currentLevelText = Ui<Text>("LevelText", hud);
        hud.rtCurrentWave = Ui<RectTransform>("Wave", hud);
        hud.currentWaveText = Ui<Text>("WaveText", hud);
        hud.rtMenu = Ui<RectTransform>("Menu", hud);
        hud.rtRespawnWindow = Ui<RectTransform>("Respawn", hud);
        hud.respawnWindowSliderExperience = Ui<Slider>("RespawnSlider", hud);
        hud.respawnWindowButtonRespawn = Ui<Button>("RespawnButton", hud);
        hud.respawnWindowButtonReturnHome = Ui<Button>("ReturnHomeButton", hud);
        hud.respawnVaccineIcon = Ui<Image>("VaccineIcon", hud);
        hud.rtEffects = Ui<RectTransform>("Effects", hud);
        hud.rtExperienceEffectTracker = Ui<RectTransform>("Tracker", hud);
        hud.rtMenuPanel = Ui<RectTransform>("MenuPanel", hud);
        // The menu panel starts inactive, and its button is created under it.
        hud.rtMenuPanel.gameObject.SetActive(false);
        hud.buttonMenuPanel = Ui<Button>("MenuButton", hud.rtMenuPanel);
        return hud;
    }
}
