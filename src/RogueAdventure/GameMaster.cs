/*
 * Persistent singleton that runs a play session. Awake loads saved player data and listens for
 * player death, and Start begins a game by applying the default character, resetting cards and
 * entering the home scene. Every scene change goes through ChangeScene, which saves first and then
 * runs a coroutine. The coroutine loads the scene, optionally waits playerSpawnTime, optionally
 * loads the HUD additively, and then runs a callback, usually SpawnPlayer. m_CurrentLevel indexes
 * levelList and is shared by NextLevel, RestartLevel, IsNextBossLevel and the HUD text.
 */
using RogueAdventure.Cards;
using RogueAdventure.Managers;
using RogueAdventure.UI;
using NORTEZA.Helpers;
using NORTEZA.IO;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace RogueAdventure
{
    public class GameMaster : MonoBehaviour
    {
        public enum PlayerCharacters
        {
            /// <summary>
            /// EMPTY is the starting value of m_CurrentPlayerCharacter, so the first
            /// ChangeCharacter with a real character is never skipped as unchanged.
            /// </summary>
            EMPTY = -1,
            Bob,
            Spoopy,
            Billy
        }

        public static GameMaster Instance
        {
            get { return m_instance; }
        }

        public PlayerData Player { get { return m_PlayerData; } }
        public GameObject CurrentPlayer { get { return m_CurrentPlayer; } }
        public SessionAttributes CurrentSessionAttributes {
            get { return m_CurrentSessionAttributes; }
            private set { m_CurrentSessionAttributes = value; }
        }
        public PlayerBaseStats CurrentCharacterBaseStats { get { return m_CurrentCharacterBaseStats; } }
        public PlayerCharacters CurrentPlayerCharacter { get { return m_CurrentPlayerCharacter; } }
        public GameObject ActiveCharacter { get { return m_ActiveCharacterObject; } }

        static GameMaster m_instance;

        public GameObject audioSourcePrefab;

        private PlayerData m_PlayerData;

        public List<string> levelList;
        public GameObject PlayerObject;

        public int levelsBetween;
        public float playerSpawnTime;

        /// <summary>
        /// Index of the levelList entry that NextLevel loads next. NextLevel raises it right after
        /// starting a load, so while levelList[0] is being played it is 1.
        /// </summary>
        int m_CurrentLevel;

        GameObject m_CurrentPlayer;
        SessionAttributes m_CurrentSessionAttributes;
        PlayerBaseStats m_CurrentCharacterBaseStats;

        public PlayerCharacters DefaultCharacter = PlayerCharacters.Bob;
        public GameObject PlayerCharacter_Bob;
        public GameObject PlayerCharacter_Spooy;
        public GameObject PlayerCharacter_Billy;

        PlayerCharacters m_CurrentPlayerCharacter = PlayerCharacters.EMPTY;
        GameObject m_ActiveCharacterObject;

        public static event Action OnGameStarted;
        public static event Action OnGameEnded;
        public static event Action<PlayerCharacters> OnPlayerCharacterChanged;

        void Awake()
        {
            // The first GameMaster to awake becomes Instance, and any later one destroys its own
            // GameObject.
            if (m_instance != null)
                Destroy(gameObject);
            else
                m_instance = this;

            DontDestroyOnLoad (gameObject);
            // Reads the "playerdata" key that SaveGame writes, and falls back to a fresh
            // PlayerData when nothing is loaded.
            m_PlayerData = FileHelper.LoadData<PlayerData>("playerdata");
            if (m_PlayerData == null)
            {
                m_PlayerData = new PlayerData();
            }
            Debug.Log("Loaded player: " + m_PlayerData.name + " Experience: " + m_PlayerData.experience);
            PlayerHealth.OnPlayerDeath += HandlePlayerDeath;
        }

        void OnDisable()
        {

            // Removes the static death handler so that a disabled master is no longer called.
            PlayerHealth.OnPlayerDeath -= HandlePlayerDeath;
        }

        // Use this for initialization
        void Start () 
        {
            StartGame();
        }

        public bool IsNextBossLevel()
        {
            // True when the next NextLevel call loads the last list entry. For example, with 3
            // levels this holds when m_CurrentLevel is 2.
            return m_CurrentLevel == levelList.Count-1;
        }


        /// <summary>
        /// Replaces the session attributes with a new set built from the character's
        /// PlayerBaseStats, so health and other session changes are reset. A player that is already
        /// spawned is told to switch to the new character.
        /// </summary>
        public void SetCharacter(GameObject character)
        {
            m_ActiveCharacterObject = character;

            m_CurrentCharacterBaseStats = m_ActiveCharacterObject.GetComponent<PlayerBaseStats>();
            CurrentSessionAttributes = new SessionAttributes(m_CurrentCharacterBaseStats);

            if(CurrentPlayer != null)
            {
                CurrentPlayer.GetComponent<PlayerCharacter>().SetCharacter(character);
            }
        }

        public void StartGame()
        {
            // force re-applies the default character even if it is already current, which rebuilds
            // the session attributes for a new game.
            ChangeCharacter(DefaultCharacter, true);

            CardMaster.Instance.ResetCards();

            m_CurrentLevel = 0;
            EnterHome();

            // EnterHome only starts an asynchronous load, so OnGameStarted fires before the home
            // scene is ready.
            if (OnGameStarted != null)
            {
                OnGameStarted();
            }
        }

        public void ChangeCharacter(PlayerCharacters character, bool force = false)
        {
            if (m_CurrentPlayerCharacter == character && force == false)
                return;

            m_CurrentPlayerCharacter = character;

            switch (character)
            {
                case PlayerCharacters.Bob:
                    SetCharacter(PlayerCharacter_Bob);
                    break;
                case PlayerCharacters.Spoopy:
                    SetCharacter(PlayerCharacter_Spooy);
                    break;
                case PlayerCharacters.Billy:
                    SetCharacter(PlayerCharacter_Billy);
                    break;
                // For EMPTY, m_CurrentPlayerCharacter and the event still change, but the active
                // character object and stats stay as they were.
                default:
                    break;
            }

            if (OnPlayerCharacterChanged != null)
            {
                OnPlayerCharacterChanged(m_CurrentPlayerCharacter);
            }
        }

        public void NextLevel()
        {
            // With 2 levels, the first call loads index 0 and the second loads index 1. The third
            // finds m_CurrentLevel equal to Count, ends the game and shows the stats. The counter
            // grows on every call, including this last one.
            if (m_CurrentLevel == levelList.Count)
            {
                if (OnGameEnded != null)
                {
                    OnGameEnded();
                }

                EnterStatsScene(false);
            }
            else
            {
                ChangeScene(levelList[m_CurrentLevel], delegate { SpawnPlayer(); }, true, true);
            }

            m_CurrentLevel++;
        }

        /// <summary>
        /// Reloads the level last entered through NextLevel, or the start level at index 0.
        /// </summary>
        public void RestartLevel()
        {
            // Uses the same spawn delay and HUD load as NextLevel and leaves m_CurrentLevel
            // unchanged.
            ChangeScene(m_CurrentLevel == 0 ? "startlevel" : levelList[m_CurrentLevel - 1], delegate { SpawnPlayer(); }, true, true);
        }

        public void EnterStartScene()
        {
            // The level counter is reset only after the start scene has finished loading, inside
            // the callback.
            ChangeScene("startlevel", delegate { m_CurrentLevel = 0; SpawnPlayer(); }, true, true);
        }

        public void EnterStore()
        {
            // The store gets the spawn delay but no HUD and no player spawn.
            ChangeScene("ItemSelectScene", null, true, false);
        }

        public void EnterHome()
        {
            ChangeScene("homescene", delegate { SpawnPlayer(); });
        }

        public void EnterOutro()
        {
            // Removes the additively loaded HUD before the outro is loaded.
            SceneManager.UnloadScene("hud");
            ChangeScene("outro");
        }

        public void EnterStatsScene(bool gameFailed = true)
        {
            SceneManager.UnloadScene("hud");
            // Shows a display-only player on the stats scene, with input disabled and the dead
            // animation when the game failed. It is not stored as CurrentPlayer and raises no
            // PlayerSpawned.
            ChangeScene("stats", delegate
            {
                if (PlayerObject != null)
                {
                    GameObject spawnpoint = GameObject.Find("PlayerSpawn");

                    if (spawnpoint != null)
                    {
                        GameObject instance = Instantiate(PlayerObject, spawnpoint.transform.position, Quaternion.identity);
                        instance.transform.rotation = Quaternion.Euler(new Vector3(0, 90, 0));
                        instance.transform.position = spawnpoint.transform.position;
                        instance.GetComponent<PlayerMovement>().characterTrans.forward = spawnpoint.transform.forward;

                        instance.GetComponent<PlayerCharacter>().DisableInput();

                        if(gameFailed)
                        {
                            instance.GetComponent<PlayerCharacter>().Anim.SetTrigger("dead");
                        }
                    }
                }
            }, false, false);
        }

        void ChangeScene(string sceneName, Action callback = null, bool delayedSpawn = true, bool loadHUD = false)
        {
            // Player data is saved before every scene change, then the coroutine takes over.
            SaveGame();
            StartCoroutine(DoChangeScene(sceneName, callback, delayedSpawn, loadHUD));
        }

        IEnumerator DoChangeScene(string scenename, Action callback = null, bool delayedSpawn = true, bool loadHUD = false)
        {
            AsyncOperation ao = SceneManager.LoadSceneAsync(scenename);

            // Polls once per frame until the scene has fully loaded.
            while(!ao.isDone)
            {
                yield return null;
            }

            if(delayedSpawn)
            {
                yield return new WaitForSeconds(playerSpawnTime);
            }

            if(loadHUD)
            {
                // Waiting on the nested coroutine means the callback runs only after the HUD scene
                // has loaded.
                yield return StartCoroutine(LoadHUD());
            }

            if (callback != null)
            {
                callback();
            }
        }

        IEnumerator LoadHUD(Action callback = null)
        {
            AsyncOperation ao = SceneManager.LoadSceneAsync("hud", LoadSceneMode.Additive);

            while(!ao.isDone)
            {
                yield return null;
            }

            if (callback != null)
            {
                callback();
            }
            // NextLevel has already raised m_CurrentLevel by the time this runs, so entering
            // levelList[0] of 5 shows "1 / 5".
            Singleton<UIHUDCanvas>.Instance.currentLevelText.text = m_CurrentLevel + " / " + levelList.Count;
        }

        /// <summary>
        /// Needs an object named "PlayerSpawn" in the loaded scene; without one it logs an error
        /// and spawns nothing. The spawned player faces the spawn point's forward and becomes
        /// CurrentPlayer. PlayerSpawned is then raised, which ObjectiveClearWaves uses to start its
        /// waves.
        /// </summary>
        void SpawnPlayer()
        {
            if (PlayerObject != null)
            {
                GameObject spawnpoint = GameObject.Find("PlayerSpawn");

                if (spawnpoint == null)
                {
                    Debug.LogError("No player spawnpoint found");
                    return;
                }

                GameObject instance = Instantiate(PlayerObject, spawnpoint.transform.position, Quaternion.identity);
                instance.transform.rotation = Quaternion.Euler(new Vector3(0, 90, 0));
                instance.transform.position = spawnpoint.transform.position;
                instance.GetComponent<PlayerMovement>().characterTrans.forward = spawnpoint.transform.forward;

                instance.GetComponent<PlayerMovement>().projectileTransRotator.rotation = Quaternion.LookRotation(spawnpoint.transform.forward, Vector3.up);

                m_CurrentPlayer = instance;
                m_CurrentPlayer.GetComponent<PlayerCharacter>().Anim.SetTrigger("emerge");
                GameEvents.TriggerEvent(GameEvents.Events.PlayerSpawned);
            }
        }

        string GetRandomLevel()
        {
            // The upper bound is exclusive, so every index is valid; an empty levelList makes the
            // indexer throw.
            return levelList[UnityEngine.Random.Range(0, levelList.Count)];
        }

        /// <summary>
        /// Ends the run for the stats and shows the respawn window. Each button's listeners are
        /// cleared before a new one is added, so repeated deaths do not stack handlers.
        /// </summary>
        void HandlePlayerDeath()
        {
            if(OnGameEnded != null)
            {
                OnGameEnded();
            }
            Singleton<UIHUDCanvas>.Instance.ShowRespawnWindow();
            Singleton<UIHUDCanvas>.Instance.respawnWindowButtonRespawn.onClick.RemoveAllListeners();
            Singleton<UIHUDCanvas>.Instance.respawnWindowButtonRespawn.onClick.AddListener(() =>
            {
                Singleton<UIHUDCanvas>.Instance.HideRespawnWindow();
                // Respawning restores the start health, takes 100 experience and reloads the
                // current level.
                CurrentSessionAttributes.CurrentHealth = CurrentCharacterBaseStats.StartHealth;

                Player.ReduceExperience(100);

                RestartLevel();
            });

            Singleton<UIHUDCanvas>.Instance.respawnWindowButtonReturnHome.onClick.RemoveAllListeners();
            Singleton<UIHUDCanvas>.Instance.respawnWindowButtonReturnHome.onClick.AddListener(() =>
            {
                // Both buttons are made non-interactive, which blocks further clicks while the
                // stats scene loads.
                Singleton<UIHUDCanvas>.Instance.respawnWindowButtonRespawn.interactable = false;
                Singleton<UIHUDCanvas>.Instance.respawnWindowButtonReturnHome.interactable = false;
                EnterStatsScene(true);
            });
        }

        public void SaveGame()
        {
            Debug.Log("Saving game - Experience: " + m_PlayerData.experience);
            // Writes to the same "playerdata" key that Awake loads.
            FileHelper.SaveData(m_PlayerData, "playerdata");
        }
    }
}
