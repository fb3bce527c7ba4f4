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
    int stores;

    static ExperienceOrb Orb(Vector3 position)
    {
        GameObject orb = new GameObject("Orb");
        orb.transform.position = position;
        orb.AddComponent<Rigidbody>().useGravity = false;
        return orb.AddComponent<ExperienceOrb>();
    }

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
        Host.RegisterScene("ItemSelectScene", () => stores++);
        StartLevel(() =>
        {
            door = Door(new Vector3(3f, 0f, 0f), true);
            orb = Orb(new Vector3(20f, 0f, 20f));
        });
        Hold("Move Right", 1f);
        Assert.True(orb == null);
        Assert.False(Player.GetComponent<PlayerMovement>().enabled);
        Assert.Equal(new Vector3(3f, 0f, 0f), Player.transform.position);
        Assert.False(Player.GetComponent<PlayerCharacter>().Anim.GetBool("enter"));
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
        StartLevel(() => Door(Vector3.zero, false));
        Assert.Equal(1, stores);
    }

    [Fact]
    public void LevelsLoadInOrderAndTheRunEndsFinished()
    {
        int ended = 0;
        Action onEnded = () => ended++;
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
            Assert.Equal(level[5] + " / 2", Object.FindObjectOfType<UIHUDCanvas>().currentLevelText.text);
            Assert.Equal(GameObject.Find("PlayerSpawn").transform.position, Player.transform.position);
        }
        Assert.Equal(0, ended);
        GameMaster.Instance.NextLevel();
        Host.Run(1f);
        GameMaster.OnGameEnded -= onEnded;
        Assert.Equal(1, ended);
        Assert.Null(Object.FindObjectOfType<UIHUDCanvas>());
        GameObject copy = GameObject.FindGameObjectWithTag("Player");
        Assert.False(copy.GetComponent<PlayerCharacter>().Anim.GetBool("dead"));
    }
}
