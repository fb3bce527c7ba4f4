/*
 * Collects statistics for one run by listening to static events while enabled. Game start resets
 * every counter and starts the clock, Update adds frame time while the run is going, and game end
 * stops the clock. Enemy deaths, collected experience orbs and experience reductions each add to
 * their own counter.
 */
using RogueAdventure.Objects;
using RogueAdventure.Enemies;
using UnityEngine;

namespace RogueAdventure.Managers
{
    public class StatsMaster : MonoBehaviour
    {
        public float gameTime;
        public int enemiesKilled;
        public int experienceCollected;
        public int experienceUsed;


   
        private bool m_GameRunning;

        void OnEnable()
        {
            // Subscriptions follow the enabled state, so a disabled StatsMaster counts nothing and
            // leaves no handlers behind.
            GameMaster.OnGameStarted += HandleGameStart;
            GameMaster.OnGameEnded += HandleGameEnd;
            EnemyHealth.OnEnemyDeath += HandleEnemyDeath;
            ExperienceOrb.OnExperienceOrbCollected += HandleExperienceCollected;
            PlayerData.OnExperienceReduced += HandleExperienceUsed;
        }

        void OnDisable()
        {
            GameMaster.OnGameStarted -= HandleGameStart;
            GameMaster.OnGameEnded -= HandleGameEnd;
            EnemyHealth.OnEnemyDeath -= HandleEnemyDeath;
            ExperienceOrb.OnExperienceOrbCollected -= HandleExperienceCollected;
            PlayerData.OnExperienceReduced -= HandleExperienceUsed;
        }

        void Update()
        {
            if(m_GameRunning)
            {
                gameTime += Time.deltaTime;
            }
        }

        void HandleGameStart()
        {
            // Clears the previous run's values so that each game starts from zero.
            gameTime = 0;
            enemiesKilled = 0;
            experienceCollected = 0;
            experienceUsed = 0;
            m_GameRunning = true;
        }

        void HandleGameEnd()
        {
            // Only stops the clock; the counters keep their values after the game ends.
            m_GameRunning = false;
        }

        void HandleEnemyDeath()
        {
            enemiesKilled++;
        }

        void HandleExperienceCollected(int collectedExperience)
        {
            experienceCollected += collectedExperience;
        }

        void HandleExperienceUsed(int usedExperience)
        {
            Debug.Log("EXPERIENCE USED!");
            experienceUsed += usedExperience;
        }
    }
}
