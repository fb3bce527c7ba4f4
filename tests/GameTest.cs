using System;
using System.IO;
using Example;
using RogueAdventure;
using RogueAdventure.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest
{
    protected GameTest()
    {
        Host.Reset();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "rogue-tests", Guid.NewGuid().ToString("N"));
    }

    protected static GameObject Player
    {
        get { return GameMaster.Instance.CurrentPlayer; }
    }

    protected static void StartGame()
    {
        FirstScene.Start();
        Host.Run(1f);
    }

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
        hud.rtMenuPanel.gameObject.SetActive(false);
        hud.buttonMenuPanel = Ui<Button>("MenuButton", hud.rtMenuPanel);
        return hud;
    }
}
