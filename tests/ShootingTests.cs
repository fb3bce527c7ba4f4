/*
 * Play-mode tests of combat and its HUD: shooting with limited power and reloading, taking hits,
 * dying, the paid respawn and the return home, and the pause menu. The helpers read the HUD afresh
 * on every call, so they reflect the scene at that moment, and HudCanvas is null once the HUD is
 * gone. Die deals damage equal to the current health and then waits 1.5 s for the death to play
 * out.
 */
using System;
using System.Linq;
using Example;
using NORTEZA.IO;
using RogueAdventure;
using RogueAdventure.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShootingTests : GameTest
{
    static UIHUDCanvas HudCanvas
    {
        get { return UnityEngine.Object.FindObjectOfType<UIHUDCanvas>(); }
    }

    static void Die()
    {
        Player.GetComponent<PlayerHealth>().TakeDamage(GameMaster.Instance.CurrentSessionAttributes.CurrentHealth);
        Host.Run(1.5f);
    }

    static string[] Indicators()
    {
        return UnityEngine.Object.FindObjectsOfType<UIWorldSpaceIndicator>().Select(i => i.textIndicator.text).ToArray();
    }

    static Image[] Images(Transform holder)
    {
        return Enumerable.Range(0, holder.childCount).Select(i => holder.GetChild(i).GetComponent<Image>()).ToArray();
    }

    static bool[] Bullets()
    {
        // A bullet icon counts as available when its image is enabled and fully opaque.
        return Images(HudCanvas.bulletHolder).Select(image => image.enabled && image.color.a == 1f).ToArray();
    }

    [Fact]
    public void ShootsReloadsAndTheHudFollows()
    {
        // The saved inhaler flag arms the player from the start.
        FileHelper.SaveData(new PlayerData { inhalerObtained = true }, "playerdata");
        UIHUDPowerCapcity power = null;
        Image reload = null;
        StartLevel(() =>
        {
            // The power HUD shows a green icon for each available shot and a red one for each used
            // shot. It also has a reload slider, and a separate reload image is built next to it.
            power = Ui<UIHUDPowerCapcity>("Power");
            power.gameObject.AddComponent<Animator>();
            power.powerHolder = Ui<RectTransform>("PowerHolder", power);
            power.powerObject = FirstScene.Prefab("PowerIcon");
            power.powerObject.AddComponent<Image>();
            power.sliderReload = Ui<Slider>("PowerSlider", power);
            power.powerColorAvailable = Color.green;
            power.powerColorUsed = Color.red;
            reload = Ui<Image>("ReloadImage");
            Ui<UIPlayerReloadingSlider>("Reload").imageReload = reload;
        });
        PlayerAttack attack = Player.GetComponent<PlayerAttack>();
        AudioSource reloadAudio = attack.reloadAudioSource = Player.AddComponent<AudioSource>();
        Func<Color[]> colours = () => Images(power.powerHolder).Select(image => image.color).ToArray();

        // Half a second of attack fires one of three shots, so the last slot shows as used.
        Hold("Attack", 0.5f);
        Assert.Equal(new[] { true, true, false }, Bullets());
        Assert.Equal(new[] { Color.green, Color.green, Color.red }, colours());

        // Shooting east turns the character right and fires a right-facing projectile. This starts
        // the reload, which must be part-way done when checked.
        Hold("AttackEast", 0.3f);
        Assert.True(Vector3.right == Player.GetComponent<PlayerMovement>().characterTrans.forward);
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<PlayerProjectile>(), p => p.transform.forward == Vector3.right);
        Assert.Contains("RELOADING", Indicators());
        Assert.True(reloadAudio.isPlaying);
        Assert.True(power.sliderReload.gameObject.activeSelf);
        Assert.False(power.powerHolder.gameObject.activeSelf);
        Assert.True(reload.gameObject.activeSelf);
        Assert.InRange(reload.fillAmount, 0.01f, 0.99f);

        // 0.5 s later the reload has finished: READY! shows and all three slots are green again.
        Host.Run(0.5f);
        Assert.Contains("READY!", Indicators());
        Assert.False(power.sliderReload.gameObject.activeSelf);
        Assert.False(reload.gameObject.activeSelf);
        Assert.Equal(new[] { Color.green, Color.green, Color.green }, colours());
        Host.Run(0.6f);
        Assert.True(reloadAudio.isPlaying);
        Assert.Equal(new[] { true, true, true }, Bullets());

        // Shooting is locked for 0.5 s. A 0.4 s hold fires nothing, and the next 0.2 s, ending at
        // 0.6 s, fires.
        attack.LockShooting(0.5f);
        Hold("AttackWest", 0.4f);
        Assert.Equal(Color.green, colours()[2]);
        Hold("AttackWest", 0.2f);
        Assert.Equal(Color.red, colours()[2]);

        // Raising the capacity from 3 to 7 adds slots. After one more shot and a wait, six slots
        // show available and the seventh used.
        Session.PowerCapacity += 4;
        Host.Run(0.5f);
        Hold("AttackWest", 0.2f);
        Host.Run(1.2f);
        Assert.Equal(new[] { Color.green, Color.green, Color.green, Color.green, Color.green, Color.green, Color.red }, colours());
        Assert.Equal(new[] { true, true, true, true, true, true, false }, Bullets());
    }

    [Fact]
    public void HitsHurtStaggerAndKill()
    {
        StartLevel();
        PlayerHealth health = Player.GetComponent<PlayerHealth>();
        SessionAttributes session = GameMaster.Instance.CurrentSessionAttributes;
        // Set so the last assert can see the respawn window move to this position on death.
        HudCanvas.respawnVisiblePosition = Vector2.one;
        Vector3 at = Player.transform.position;

        // One damage leaves 1 health and staggers the player, so 0.06 s of input does not move
        // them; a second hit straight after is ignored.
        health.TakeDamage(1);
        Hold("Move Forward", 0.06f);
        Assert.Equal(at, Player.transform.position);
        Assert.Equal(1, session.CurrentHealth);
        Assert.Equal("1", HudCanvas.healthText.text);
        health.TakeDamage(1);
        Assert.Equal(1, session.CurrentHealth);

        // After one second the next damage can land, and Die takes the remaining health.
        Host.Run(1f);
        Die();
        Assert.Equal(0, session.CurrentHealth);
        Assert.False(Player.GetComponent<PlayerMovement>().enabled);
        Assert.False(Player.GetComponent<PlayerAttack>().enabled);
        Assert.True(Player.GetComponent<PlayerCharacter>().Anim.GetBool("dead"));
        Assert.Equal(Vector2.one, HudCanvas.rtRespawnWindow.anchoredPosition);
    }

    [Fact]
    public void RespawnNeedsHundredXpAndReturnHomeShowsStats()
    {
        StartLevel();
        Host.RegisterScene("stats", FirstScene.BuildHome);
        GameMaster master = GameMaster.Instance;
        // With 150 XP the respawn slider shows 100, and respawning costs 100, leaving 50.
        master.Player.AddExperience(150);
        Die();
        Assert.Equal(100f, HudCanvas.respawnWindowSliderExperience.value);
        Assert.True(HudCanvas.respawnWindowButtonReturnHome.interactable);
        GameObject dead = Player;
        Click(HudCanvas.respawnWindowButtonRespawn);
        Host.Run(1f);
        Assert.Equal(master.CurrentCharacterBaseStats.StartHealth, master.CurrentSessionAttributes.CurrentHealth);
        Assert.Equal(50, master.Player.experience);
        // The dead player object is destroyed and a new one is spawned with full starting health.
        Assert.True(dead == null);
        Assert.True(Player.GetComponent<PlayerMovement>().enabled);

        int startLevelLoads = 0;
        // Replaces the start level with one whose spawn is at (2, 0, 3), to show that respawning
        // reloads this scene and places the player there.
        Host.RegisterScene("startlevel", () =>
        {
            startLevelLoads++;
            FirstScene.Floor();
            new GameObject("PlayerSpawn").transform.position = new Vector3(2f, 0f, 3f);
        });
        master.EnterStartScene();
        Host.Run(1f);
        master.Player.AddExperience(100);
        Die();
        dead = Player;
        Click(HudCanvas.respawnWindowButtonRespawn);
        Host.Run(1f);
        // Two loads: one from EnterStartScene and one from the respawn.
        Assert.Equal(2, startLevelLoads);
        Assert.True(dead == null);
        Assert.Equal(new Vector3(2f, 0f, 3f), Player.transform.position);
        Assert.Equal(master.CurrentCharacterBaseStats.StartHealth, master.CurrentSessionAttributes.CurrentHealth);
        Assert.Equal(50, master.Player.experience);
        Assert.True(Player.GetComponent<PlayerMovement>().enabled);

        // With only 50 XP the slider shows 50 and respawn is disabled. Returning home ends in the
        // stats scene with no HUD, the player shown dead and unable to move.
        Die();
        Assert.Equal(50f, HudCanvas.respawnWindowSliderExperience.value);
        Assert.False(HudCanvas.respawnWindowButtonRespawn.interactable);
        Click(HudCanvas.respawnWindowButtonReturnHome);
        Host.Run(1f);
        Assert.Null(HudCanvas);
        GameObject shown = GameObject.FindGameObjectWithTag("Player");
        Assert.True(shown.GetComponent<PlayerCharacter>().Anim.GetBool("dead"));
        Assert.False(shown.GetComponent<PlayerMovement>().enabled);
    }

    [Fact]
    public void EscPausesAndTheMenuButtonQuits()
    {
        StartLevel();
        Hold("Esc", 0.02f);
        Assert.True(HudCanvas.rtMenuPanel.gameObject.activeSelf);
        // Time.time must not advance while paused, even across half a second of simulated running.
        float time = Time.time;
        Host.Run(0.5f);
        Assert.Equal(time, Time.time);

        Hold("Esc", 0.02f);
        Assert.False(HudCanvas.rtMenuPanel.gameObject.activeSelf);
        Assert.Equal(1f, Time.timeScale);

        // Opening the menu again and pressing its button must quit.
        Hold("Esc", 0.02f);
        Click(HudCanvas.buttonMenuPanel);
        Assert.True(Host.HasQuit);
    }
}
