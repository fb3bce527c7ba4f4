/*
 * Checks that clearing objectives opens doors and counts completions: clear-alive completes when a
 * placed enemy dies, and clear-waves runs its waves from a spawn point and completes after the
 * last wave's enemy dies. The first test counts objective-completed events and uses IsOpen to read
 * the door's private open flag. The two shorter tests check that an area with no enemies or an
 * empty wave list completes as soon as the level loads.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using RogueAdventure;
using RogueAdventure.Enemies;
using RogueAdventure.Objects;
using RogueAdventure.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class ObjectiveTests : GameTest
{
    /// <summary>
    /// Reads the private m_IsOpen field by reflection.
    /// </summary>
    static bool IsOpen(Door door)
    {
        return (bool)typeof(Door).GetField("m_IsOpen", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(door);
    }

    [Fact]
    public void ObjectivesCompleteWhenTheirEnemiesDie()
    {
        int completed = 0;
        Action onCompleted = () => completed++;
        // The static event is unsubscribed near the end so the counter does not outlive this test.
        GameEvents.OnObjectiveCompleted += onCompleted;
        Door door = null;
        EnemyHealth enemy = null;
        ObjectiveClearAlive alive = null;
        ObjectiveClearWaves waves = null;
        StartLevel(() =>
        {
            door = new GameObject("Door").AddComponent<Door>();
            enemy = Enemy(new Vector3(10f, 0f, 10f));
            new GameObject("Area").AddComponent<ObjectiveClearArea>();
            alive = new GameObject("Alive").AddComponent<ObjectiveClearAlive>();
            alive.shuttleAnimator = new GameObject("Shuttle").AddComponent<Animator>();
            waves = new GameObject("Waves").AddComponent<ObjectiveClearWaves>();
            waves.shuttleAnimator = alive.shuttleAnimator;
            waves.spawnCircleEffect = Host.MakePrefab(new GameObject("Circle"));
            waves.waveSpawnDelay = 2f;
            EnemySpawnPoint point = new GameObject("SpawnPoint").AddComponent<EnemySpawnPoint>();
            point.spawnables = new List<EnemySpawnPoint.SpawnPointData> { new EnemySpawnPoint.SpawnPointData { objectToSpawn = Host.MakePrefab(Enemy(Vector3.zero).gameObject), weight = 1 } };
            ObjectiveClearWaves.WaveData wave = new ObjectiveClearWaves.WaveData { waveSpawnPoints = new[] { point } };
            // Both list entries point to the same wave, giving two waves that each spawn one enemy
            // clone.
            waves.waves = new List<ObjectiveClearWaves.WaveData> { wave, wave };
        });
        Assert.False(IsOpen(door) || alive.IsCompleted());
        // The only placed enemy has 10 health, so this kill completes clear-alive, opens the door,
        // sets the shuttle's LevelComplete flag and gives one completion event.
        enemy.TakeDamage(10);
        Assert.True(IsOpen(door) && alive.IsCompleted());
        Assert.True(alive.shuttleAnimator.GetBool("LevelComplete"));
        Assert.Equal(1, completed);

        Text waveText = Object.FindObjectOfType<UIHUDCanvas>().currentWaveText;
        // Each wave shows its number out of 2 and a spawn circle that lasts the 2 second spawn
        // delay; the count stays 1 until the last wave's enemy dies, which makes it 2.
        for (int wave = 1; wave <= 2; wave++)
        {
            Assert.Equal(wave + " / 2", waveText.text);
            Assert.NotNull(GameObject.Find("Circle(Clone)"));
            Host.Run(2f);
            Assert.Null(GameObject.Find("Circle(Clone)"));
            Assert.Equal(1, completed);
            GameObject.Find("Enemy(Clone)").GetComponent<EnemyHealth>().TakeDamage(10);
        }
        GameEvents.OnObjectiveCompleted -= onCompleted;
        Assert.True(waves.IsCompleted());
        Assert.Equal(2, completed);
    }

    [Fact]
    public void ClearAreaWithoutEnemiesOpensTheDoorAtOnce()
    {
        Door door = null;
        StartLevel(() =>
        {
            door = new GameObject("Door").AddComponent<Door>();
            new GameObject("Area").AddComponent<ObjectiveClearArea>();
        });
        Assert.True(IsOpen(door));
    }

    [Fact]
    public void EmptyWavesCompleteOnSpawnAndOpenTheDoor()
    {
        Door door = null;
        StartLevel(() =>
        {
            door = new GameObject("Door").AddComponent<Door>();
            new GameObject("Waves").AddComponent<ObjectiveClearWaves>().waves = new List<ObjectiveClearWaves.WaveData>();
        });
        Assert.True(IsOpen(door));
    }
}
