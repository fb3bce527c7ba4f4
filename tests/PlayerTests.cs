/*
 * Drives the player through play-mode scenarios on the GameTest harness: saved player data, the
 * main menu, movement, the inhaler pickup, scene-loading triggers and the home character switch.
 * Each test builds its scenes in code and registers them with Host under the scene names the game
 * loads. It then advances simulated time with Host.Run, Host.Step or Hold and checks the resulting
 * state. StartWithHome and Zone build the shared fixtures. The builder passed to StartWithHome
 * runs inside the home scene's registration, after FirstScene.BuildHome, so its objects exist only
 * once that scene has loaded.
 */
using System;
using Example;
using NORTEZA.IO;
using RogueAdventure;
using RogueAdventure.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class PlayerTests : GameTest
{
    /// <summary>
    /// Calls FirstScene.Start, then makes every build of "homescene" lay out the home with
    /// FirstScene.BuildHome before adding the test's own objects. The one simulated second lets any
    /// load of that scene finish before the test goes on.
    /// </summary>
    static void StartWithHome(Action build)
    {
        FirstScene.Start();
        Host.RegisterScene("homescene", () =>
        {
            FirstScene.BuildHome();
            build();
        });
        Host.Run(1f);
    }

    // Two boxes, so a trigger that fires twice on one entry shows.
    static GameObject Zone(string name, float z, float scale = 1f)
    {
        GameObject zone = new GameObject(name);
        zone.transform.position = new Vector3(0f, 0f, z);
        zone.transform.localScale = Vector3.one * scale;
        zone.AddComponent<Collider>().isTrigger = true;
        zone.AddComponent<Collider>().isTrigger = true;
        return zone;
    }

    /// <summary>
    /// Compares within 0.01 because positions come from simulated physics and are not exact; the
    /// failure message shows both vectors.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True(Vector3.Distance(expected, actual) < 0.01f, expected + " != " + actual);
    }

    [Fact]
    public void SavedDataComesBackAtTheNextStart()
    {
        StartGame();
        GameMaster.Instance.Player.AddExperience(42);
        GameMaster.Instance.Player.inhalerObtained = true;
        // EnterHome and the following second give the game its chance to store the data; after
        // Host.Reset the second StartGame must bring back the 42 XP and the inhaler flag.
        GameMaster.Instance.EnterHome();
        Host.Run(1f);
        Host.Reset();
        StartGame();
        Assert.Equal(42, GameMaster.Instance.Player.experience);
        Assert.True(GameMaster.Instance.Player.inhalerObtained);
    }

    [Fact]
    public void MainMenuStartButtonStartsTheGame()
    {
        StartGame();
        new GameObject("EventSystem").AddComponent<EventSystem>();
        GameObject menu = new GameObject("MainMenu");
        // The menu stays inactive while its button is assigned. Unity defers Awake and OnEnable of
        // a component added to an inactive object until activation, so the menu already has its
        // button when it starts and can select it, as the next assert checks.
        menu.SetActive(false);
        Button button = Ui<Button>("Start");
        menu.AddComponent<UIMainMenu>().buttonStartGame = button;
        menu.SetActive(true);
        Host.Step();
        Assert.Same(button.gameObject, EventSystem.current.currentSelectedGameObject);

        // The handler is attached only around the click, so a count of 1 shows the click raised
        // OnGameStarted exactly once.
        int started = 0;
        Action onStarted = () => started++;
        GameMaster.OnGameStarted += onStarted;
        Click(button);
        GameMaster.OnGameStarted -= onStarted;
        Host.Run(1f);
        Assert.Equal(1, started);
        // Unity's overloaded == reports a destroyed object as null, so the menu must have been
        // destroyed once the game started.
        Assert.True(menu == null);
    }

    [Fact]
    public void MovesFacesStopsFallsAndLocks()
    {
        StartGame();
        PlayerMovement movement = Player.GetComponent<PlayerMovement>();
        CharacterController controller = Player.GetComponent<CharacterController>();
        // Starting 2 units up, one second must be enough for the controller to fall and settle at
        // the origin.
        Player.transform.position = new Vector3(0f, 2f, 0f);
        Host.Run(1f);
        Near(Vector3.zero, Player.transform.position);

        Hold("Move Forward", 1f);
        // After a full second of input the speed must be at least 5 and no more than the session's
        // MovementSpeed.
        Assert.InRange(controller.velocity.z, 5f, GameMaster.Instance.CurrentSessionAttributes.MovementSpeed);
        Near(Vector3.forward, movement.characterTrans.forward);
        Near(Vector3.forward, movement.projectileTransRotator.forward);
        Host.Run(1f);
        // After the key is released and a second passes, one further step must not move the
        // player, so no leftover velocity remains.
        Vector3 stopped = Player.transform.position;
        Host.Step();
        Near(stopped, Player.transform.position);

        Hold("Move Right", 0.2f);
        Near(Vector3.right, movement.projectileTransRotator.forward);
        Assert.True(Player.transform.position.x > stopped.x);

        Host.Run(1f);
        stopped = Player.transform.position;
        // The lock lasts 0.5 s. A 0.4 s hold falls inside it and must leave the player in place,
        // while the next 0.4 s hold ends at 0.8 s, past the lock, and must move the player back.
        movement.LockMovement(0.5f);
        Hold("Move Backward", 0.4f);
        Near(stopped, Player.transform.position);
        Hold("Move Backward", 0.4f);
        Assert.True(Player.transform.position.z < stopped.z);
        Hold("Move Left", 0.2f);
        Assert.True(Player.transform.position.x < stopped.x);
    }

    [Fact]
    public void InhalerArmsThePlayerAndOpensHome()
    {
        // Set by the builder each time the home scene is built; every assert below depends on that
        // having happened.
        InhalerTrigger inhaler = null;
        StartWithHome(() =>
        {
            inhaler = Zone("Inhaler", 3f).AddComponent<InhalerTrigger>();
            // The pickup is expected to switch these on: the door starts inactive and the exit
            // trigger starts disabled.
            inhaler.effectDoor = new GameObject("Door");
            inhaler.effectDoor.SetActive(false);
            inhaler.enterStartSceneTrigger = Zone("ToStart", -10f).GetComponent<Collider>();
            inhaler.enterStartSceneTrigger.enabled = false;
            inhaler.pickableObject = new GameObject("Pickup");
        });
        // Before the pickup there is no weapon, and attacking spawns no projectile.
        Assert.Null(GameObject.Find("Weapon"));
        Hold("Attack", 0.1f);
        Assert.Null(UnityEngine.Object.FindObjectOfType<PlayerProjectile>());

        // The inhaler zone sits at z = 3, which one second of forward movement reaches.
        Hold("Move Forward", 1f);
        Assert.True(GameMaster.Instance.Player.inhalerObtained);
        Assert.NotNull(GameObject.Find("Weapon"));
        Assert.True(inhaler.effectDoor.activeSelf);
        Assert.True(inhaler.enterStartSceneTrigger.enabled);
        Assert.False(inhaler.pickableObject.activeSelf);
        Hold("Attack", 0.1f);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<PlayerProjectile>());

        // Entering home again reruns the builder, so inhaler now points at fresh objects, and
        // these must start in the after-pickup state because inhalerObtained is kept.
        GameMaster.Instance.EnterHome();
        Host.Run(1f);
        Assert.True(inhaler.effectDoor.activeSelf);
        Assert.True(inhaler.enterStartSceneTrigger.enabled);
        Assert.False(inhaler.pickableObject.activeSelf);
    }

    [Fact]
    public void HomeAndStartLevelTriggersLoadOnce()
    {
        // The start level holds a ToHome zone at z = 3, and the home scene has its own ToStart
        // zone at the same distance leading back. Both zones carry two colliders, so a double
        // trigger would show up as a second Player.
        StartLevel(() => Zone("ToHome", 3f).AddComponent<LoadHomeScript>());
        Host.RegisterScene("homescene", () =>
        {
            FirstScene.BuildHome();
            Zone("ToStart", 3f).AddComponent<LoadStartLevelScript>();
        });
        // The start level is rebuilt without a ToHome zone, so the return trip ends there.
        Host.RegisterScene("startlevel", FirstScene.BuildHome);
        Assert.False(GameMaster.Instance.IsNextBossLevel());

        Hold("Move Forward", 1f);
        Host.Run(1f);
        Assert.NotNull(GameObject.Find("ToStart"));
        // At home there is no HUD and only one object tagged Player.
        Assert.Null(UnityEngine.Object.FindObjectOfType<UIHUDCanvas>());
        Assert.Single(GameObject.FindGameObjectsWithTag("Player"));

        Hold("Move Forward", 1f);
        Host.Run(1f);
        Assert.Null(GameObject.Find("ToStart"));
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<UIHUDCanvas>());
        Assert.Single(GameObject.FindGameObjectsWithTag("Player"));
        // Coming back from home to the start level must leave IsNextBossLevel true, where it was
        // false before.
        Assert.True(GameMaster.Instance.IsNextBossLevel());
    }

    [Fact]
    public void AttackingInAChangeTriggerChangesTheHero()
    {
        // Saved before the start so the home player already has the inhaler and can attack.
        FileHelper.SaveData(new PlayerData { inhalerObtained = true }, "playerdata");
        HomeCharacterVisibility models = null;
        StartWithHome(() =>
        {
            // A zone scaled by 4 at z = 5, reached after half a second of forward movement.
            Zone("Change", 5f, 4f).AddComponent<HomeChangeCharacterTrigger>().characterToChange = GameMaster.PlayerCharacters.Spoopy;
            models = new GameObject("Models").AddComponent<HomeCharacterVisibility>();
            models.Bob = new GameObject("BobModel");
            models.Spoopy = new GameObject("SpoopyModel");
            models.Billy = new GameObject("BillyModel");
        });
        GameMaster master = GameMaster.Instance;
        // Bob is the current character, so his display model is the hidden one.
        Assert.False(models.Bob.activeSelf);
        // Attacking outside the zone must not change the character.
        Hold("Attack", 0.1f);
        Assert.Equal(GameMaster.PlayerCharacters.Bob, master.CurrentPlayerCharacter);

        Hold("Move Forward", 0.5f);
        Host.Run(1f);
        Hold("Attack", 0.1f);
        Assert.Equal(GameMaster.PlayerCharacters.Spoopy, master.CurrentPlayerCharacter);
        // The session speed must now come from Spoopy's base stats, and Bob's model clone must
        // have been replaced by Spoopy's.
        PlayerBaseStats spoopy = master.PlayerCharacter_Spooy.GetComponent<PlayerBaseStats>();
        Assert.Equal(spoopy.MovementSpeed, master.CurrentSessionAttributes.MovementSpeed);
        Assert.Null(GameObject.Find("Bob(Clone)"));
        Assert.NotNull(GameObject.Find("Spoopy(Clone)"));
        // The display models show every character except the current one.
        Assert.True(models.Bob.activeSelf);
        Assert.False(models.Spoopy.activeSelf);
        Assert.True(models.Billy.activeSelf);
    }
}
