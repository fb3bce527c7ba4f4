/*
 * Wave objective that starts whenever the player spawns. For each wave it shows spawn-circle
 * effects at that wave's points, waits waveSpawnDelay, and then spawns one enemy per point and
 * counts them. When every enemy of the wave has died, the next wave begins, and after the last one
 * the objective completes. The HUD wave text is updated both when the HUD loads and at each new
 * wave.
 */
using NORTEZA.Helpers;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RogueAdventure
{
    public class ObjectiveClearWaves : Objective
    {
        [System.Serializable]
        public class WaveData
        {
            public EnemySpawnPoint[] waveSpawnPoints;
        }
     
        public List<WaveData> waves;
        public GameObject spawnCircleEffect;
        public float waveSpawnDelay;

        /// <summary>
        /// Zero before the first wave and then the 1-based number of the current wave, so the list
        /// index is m_CurrentWave - 1.
        /// </summary>
        private int m_CurrentWave;
        private int m_CurrentWaveEnemyCount;

        private UI.UIHUDCanvas m_ActiveHUD;
        
        void OnEnable()
        {
            // StartObjective runs on every PlayerSpawned, including respawns, and each run starts
            // again from the first wave.
            GameEvents.OnPlayerSpawned += StartObjective;
            UI.UIHUDCanvas.OnHUDLoaded += HandleHudLoaded;
        }

        void OnDisable()
        {
            GameEvents.OnPlayerSpawned -= StartObjective;
            UI.UIHUDCanvas.OnHUDLoaded -= HandleHudLoaded;
        }

        protected override void DoStartObjective()
        {
            base.DoStartObjective();
            
            m_CurrentWave = 0;
            NextWave();
        }

        protected override void DoCompleteObjective()
        {
            base.DoCompleteObjective();
        }

        void NextWave()
        {
            Debug.Log(m_CurrentWave + " Total: " + waves.Count);
            // With 3 waves, calls at 0, 1 and 2 spawn waves[0] to waves[2], and the call at 3
            // completes the objective. An empty list completes it at once.
            if(m_CurrentWave >= waves.Count)
            {
                CompleteObjective();
                return;
            }

            m_CurrentWave++;

            SpawnWave();

            if(m_ActiveHUD != null)
            {
                m_ActiveHUD.currentWaveText.text = m_CurrentWave + " / " + waves.Count;
            }
        }

        void SpawnWave()
        {
            StartCoroutine(SpawnWaveEnemies());
        }

        IEnumerator SpawnWaveEnemies()
        {
            m_CurrentWaveEnemyCount = 0;

            EnemySpawnPoint[] waveSpawns = waves[m_CurrentWave-1].waveSpawnPoints;

            for (int i = 0; i < waveSpawns.Length; i++)
            {
                // Each effect, placed 0.1 above its point, is destroyed after waveSpawnDelay, when
                // the enemies appear.
                Destroy(Instantiate(spawnCircleEffect, waveSpawns[i].transform.position + Vector3.up * 0.1f, Quaternion.Euler(new Vector3(-90, 0,0))), waveSpawnDelay);
            }

            yield return new WaitForSeconds(waveSpawnDelay);

            for (int i = 0; i < waveSpawns.Length; i++)
            {
                // Whatever Spawn returns must carry an IDamageable, because it is used without a
                // null check.
                IDamageable healthScript = waveSpawns[i].Spawn().GetComponent(typeof(IDamageable)) as IDamageable;
                healthScript.OnDeath += HandleDeath;

                // A wave with no spawn points leaves the count at 0, so HandleDeath never fires
                // and no next wave starts.
                m_CurrentWaveEnemyCount++;
            }
        }

        void HandleDeath()
        {
            m_CurrentWaveEnemyCount--;

            if(m_CurrentWaveEnemyCount <= 0)
            {
                WaveCompleted();
            }
        }

        void WaveCompleted()
        {
            NextWave();
        }

        void HandleHudLoaded()
        {
            // The HUD may load after the first wave has begun, so the text is also set here.
            m_ActiveHUD = Singleton<UI.UIHUDCanvas>.Instance;
            m_ActiveHUD.currentWaveText.text = m_CurrentWave + " / " + waves.Count;
        }
    }
}
