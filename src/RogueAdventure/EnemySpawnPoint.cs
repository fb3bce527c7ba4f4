/*
 * Spawns one prefab, chosen by weight from spawnables, at this point's position and rotation.
 */
using UnityEngine;
using RogueAdventure.Enemies;
using System.Collections.Generic;

namespace RogueAdventure {
    public class EnemySpawnPoint : MonoBehaviour {
        [System.Serializable]
        public class SpawnPointData {
            [Tooltip("Object needs to derive from IDamageable")]
            public GameObject objectToSpawn;
            [Tooltip("How many times object is added to pool when selecting random")]
            public int weight;
        }

        public List<SpawnPointData> spawnables;

        public GameObject Spawn() {
            return Instantiate(GetFromSpawnables(), transform.position, transform.rotation);
        }

        /// <summary>
        /// Each entry is added weight times, so weights 3 and 1 give chances of 3 in 4 and 1 in 4.
        /// A weight of 0 or less excludes an entry; if every entry is excluded, indexing the empty
        /// list throws.
        /// </summary>
        private GameObject GetFromSpawnables() {
            List<GameObject> possibleSpawns = new List<GameObject>();
            for(int i = 0; i < spawnables.Count; i++) {
                for (int j = 0; j < spawnables[i].weight; j++) { 
                    possibleSpawns.Add(spawnables[i].objectToSpawn);
                }
            }

            return possibleSpawns[Random.Range(0, possibleSpawns.Count)];
        }
    }
}
