/*
 * Checks small scene parts: rotators, the light fade, camera depth mode, the floating damage
 * indicator, button select events, player effects and animations, and collection within reach.
 * Each test starts the game and drives the host's clock. The Hit helper at the end is true while
 * either take-damage bool is set on an animator.
 */
using System;
using Example;
using RogueAdventure;
using RogueAdventure.Objects;
using RogueAdventure.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using Xunit;
using Object = UnityEngine.Object;

public class PartsTests : GameTest
{
    [Fact]
    public void RotatorsTurnAtTheirSpeedPerSecond()
    {
        StartGame();
        LighthouseRotation lighthouse = new GameObject("Lighthouse").AddComponent<LighthouseRotation>();
        lighthouse.RotationSpeed = 90f;
        WindmillRotation windmill = new GameObject("Windmill").AddComponent<WindmillRotation>();
        windmill.RotationSpeed = 45f;
        RotateAround boat = new GameObject("Boat").AddComponent<RotateAround>();
        boat.Target = new GameObject("Rock").transform;
        boat.transform.position = new Vector3(2f, 0f, 0f);
        boat.Speed = 90f;
        Host.Run(1f);
        Assert.Equal(90f, lighthouse.transform.eulerAngles.y, 2);
        Assert.Equal(45f, windmill.transform.eulerAngles.z, 2);
        // The boat starts 2 units from a rock at the origin and turns 90 degrees in one second,
        // ending at z -2.
        Assert.Equal(-2f, boat.transform.position.z, 2);
    }

    [Fact]
    public void LightFadesFromStartToTarget()
    {
        StartGame();
        LevelLightSettings light = new GameObject("Light").AddComponent<LevelLightSettings>();
        light.ambientIntensityStart = 0.2f;
        light.ambientIntensityTarget = 1.2f;
        light.intensityLerpTime = 1f;
        Host.Run(0.5f);
        // Halfway through the 1 second fade from 0.2 to 1.2, intensity is 0.2 + 0.5 × 1.0 = 0.7;
        // after the fade it is exactly 1.2.
        Assert.Equal(0.7f, RenderSettings.ambientIntensity, 3);
        Host.Run(1f);
        Assert.Equal(1.2f, RenderSettings.ambientIntensity);
        // RenderSettings is shared global state, so it is set back to 1.
        RenderSettings.ambientIntensity = 1f;
    }

    [Fact]
    public void CameraGetsDepthOnlyWhenItHasNone()
    {
        StartGame();
        Camera none = new GameObject("Camera").AddComponent<EnableCameraDepthInForward>().GetComponent<Camera>();
        Camera normals = new GameObject("Camera").AddComponent<Camera>();
        normals.depthTextureMode = DepthTextureMode.DepthNormals;
        normals.gameObject.AddComponent<EnableCameraDepthInForward>();
        Host.Step();
        // A camera with no depth mode gets Depth; one already set to DepthNormals keeps it.
        Assert.Equal(DepthTextureMode.Depth, none.depthTextureMode);
        Assert.Equal(DepthTextureMode.DepthNormals, normals.depthTextureMode);
    }

    [Fact]
    public void IndicatorPopsUpShowsItsTextThenShrinksAway()
    {
        StartGame();
        UIWorldSpaceIndicator indicator = Object.Instantiate(FirstScene.Indicator(), Vector3.up, Quaternion.identity).GetComponent<UIWorldSpaceIndicator>();
        indicator.SetText("READY!", Color.green, 0.5f);
        Transform text = indicator.textIndicator.transform;
        Host.Step();
        // In the first frame the indicator moves upward at 1 unit per second or more, its text
        // starts at scale 0, and the text and color are applied.
        Assert.True(indicator.GetComponent<Rigidbody>().velocity.y >= 1f);
        Assert.Equal(0f, text.localScale.x);
        Assert.Equal("READY!", indicator.textIndicator.text);
        Assert.Equal(Color.green, indicator.textIndicator.color);
        Host.Run(0.6f);
        // Partway through, the text scale is between 0.2 and 0.8 and the indicator still exists;
        // by 0.8 seconds it is destroyed.
        Assert.InRange(text.localScale.x, 0.2f, 0.8f);
        Assert.True(indicator != null);
        Host.Run(0.2f);
        Assert.True(indicator == null);
    }

    [Fact]
    public void SelectingAButtonRunsItsSelectEvents()
    {
        StartGame();
        EventSystem events = new GameObject("EventSystem").AddComponent<EventSystem>();
        UIButtonEvents button = new GameObject("Button").AddComponent<UIButtonEvents>();
        int selected = 0;
        button.OnSelectEvents = new UnityEvent();
        button.OnSelectEvents.AddListener(() => selected++);
        // Selecting the object through the event system must run the select listeners exactly
        // once.
        events.SetSelectedGameObject(button.gameObject);
        Assert.Equal(1, selected);
    }

    [Fact]
    public void EffectsPlayOnHitAndAttack()
    {
        StartGame();
        PlayerEffects effects = Player.GetComponent<PlayerEffects>();
        // On damage the flash material's texture is cleared, and it is restored within 1.2
        // seconds.
        Texture texture = effects.materialToFlash.mainTexture = new Texture();
        Player.GetComponent<PlayerAnimations>().enabled = false;
        Player.GetComponent<PlayerHealth>().TakeDamage(1);
        Assert.True(effects.TakeDamageAudioSource.isPlaying);
        Assert.Null(effects.materialToFlash.mainTexture);
        Assert.True(Hit(Player.GetComponent<PlayerCharacter>().Anim));
        Host.Run(1.2f);
        Assert.Same(texture, effects.materialToFlash.mainTexture);
        Assert.False(effects.AttackAudioSource.isPlaying);
        GameObject sparks = FirstScene.Prefab("Sparks");
        sparks.AddComponent<ParticleSystem>();
        effects.ChangeAttackEffect(sparks);
        Player.GetComponent<PlayerCharacter>().SetPlayerWeaponVisibility(true);
        Hold("Attack", 0.1f);
        // After ChangeAttackEffect, the clone is the attack transform's second child and plays
        // when the player attacks, along with the attack sound.
        ParticleSystem played = effects.AttackTransform.GetChild(1).GetComponent<ParticleSystem>();
        Assert.Equal("Sparks(Clone)", played.name);
        Assert.True(played.isPlaying);
        Assert.True(effects.AttackAudioSource.isPlaying);
    }

    [Fact]
    public void AnimationsFollowSpeedDamageAndDeath()
    {
        StartLevel();
        Player.GetComponent<PlayerEffects>().enabled = false;
        Animator animator = Player.GetComponent<PlayerCharacter>().Anim;
        Hold("Move Right", 0.5f);
        Assert.True(animator.GetFloat("velocity") > 1f);
        // The velocity parameter must equal the controller's squared speed to 3 decimal places.
        Assert.Equal(Player.GetComponent<CharacterController>().velocity.sqrMagnitude, animator.GetFloat("velocity"), 3);
        PlayerHealth health = Player.GetComponent<PlayerHealth>();
        health.TakeDamage(1);
        Assert.True(Hit(animator));
        // This handler resets the dead trigger when death is announced; the bool must still read
        // true afterward.
        Action forget = () => animator.ResetTrigger("dead");
        PlayerHealth.OnPlayerDeath += forget;
        Host.Run(1.2f);
        health.TakeDamage(1);
        PlayerHealth.OnPlayerDeath -= forget;
        Assert.True(animator.GetBool("dead"));
    }

    [Fact]
    public void ActionsCollectWithinReachOncePerInterval()
    {
        StartGame();
        Player.GetComponent<PlayerActions>().interactDistance = 5f;
        ExperienceOrb far = Orb(Player.transform.position + new Vector3(7f, 0f, 0f));
        ExperienceOrb near = Orb(Player.transform.position + new Vector3(4f, 0f, 0f));
        // The near orb, 4 units away, is collected within 60 steps while the far one, 7 units
        // away, is outside the 5 unit reach.
        for (int i = 0; i < 60 && near != null; i++)
            Host.Step();
        Assert.True(near == null);
        // A new orb at the same spot stays for 0.5 seconds and is collected by 1.1, so collection
        // is limited to once per interval.
        near = Orb(Player.transform.position + new Vector3(4f, 0f, 0f));
        Host.Run(0.5f);
        Assert.True(near != null);
        Host.Run(0.6f);
        Assert.True(near == null && far != null);
    }

    static bool Hit(Animator animator)
    {
        return animator.GetBool("take_damage_01") || animator.GetBool("take_damage_02");
    }
}
