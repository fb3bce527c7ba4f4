using System;
using System.Collections.Generic;
using System.IO;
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
}
