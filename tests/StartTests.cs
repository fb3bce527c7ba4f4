/*
 * Checks the state after a plain StartGame: Bob is chosen with his base stats copied into the
 * session, placed at PlayerSpawn with his model and emerge animation, the spawn event is raised,
 * and the player data is saved under the persistent data path.
 */
using System.IO;
using RogueAdventure;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void StartsWithBobAtTheSpawnPoint()
    {
        bool spawned = false;
        System.Action onSpawned = () => spawned = true;
        // The handler is attached only around StartGame, so spawned tells whether the start raised
        // OnPlayerSpawned.
        GameEvents.OnPlayerSpawned += onSpawned;
        StartGame();
        GameEvents.OnPlayerSpawned -= onSpawned;

        GameMaster master = GameMaster.Instance;
        PlayerBaseStats bob = master.PlayerCharacter_Bob.GetComponent<PlayerBaseStats>();
        Assert.Equal(GameMaster.PlayerCharacters.Bob, master.CurrentPlayerCharacter);
        Assert.Equal(bob.MovementSpeed, master.CurrentSessionAttributes.MovementSpeed);
        Assert.Equal(bob.StartHealth, master.CurrentSessionAttributes.CurrentHealth);
        Assert.Equal(bob.PowerCapacity, master.CurrentSessionAttributes.PowerCapacity);
        Assert.Equal("Sensitive Bob", master.Player.name);
        Assert.Equal(GameObject.Find("PlayerSpawn").transform.position, Player.transform.position);
        Transform holder = Player.GetComponent<PlayerCharacter>().CharacterHolder;
        Assert.Equal("Bob(Clone)", holder.GetChild(0).name);
        Assert.True(Player.GetComponent<PlayerCharacter>().Anim.GetBool("emerge"));
        Assert.True(spawned);
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "playerdata")));
    }
}
