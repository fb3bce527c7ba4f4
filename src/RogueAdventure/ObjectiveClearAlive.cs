/*
 * Counts every EnemyHealth present at Start, subscribes to each one's death, and completes the
 * objective when that count reaches zero.
 */
using RogueAdventure.Enemies;
using UnityEngine;

namespace RogueAdventure
{
    public class ObjectiveClearAlive : Objective
    {
        private int m_ObjectiveToKill;

        // Use this for initialization
        void Start () 
        {
            // Enemies created after Start are neither counted nor watched.
            EnemyHealth[] healths = FindObjectsOfType(typeof(EnemyHealth)) as EnemyHealth[];
            for (int i = 0; i < healths.Length; i++)
            {
                healths[i].OnDeath += CheckIfAllDead;
                m_ObjectiveToKill++;
            }
        }

        void CheckIfAllDead()
        {
            m_ObjectiveToKill--;

            // If no enemies existed at Start, this never runs, so the objective is not completed
            // here.
            if (m_ObjectiveToKill <= 0)
            {
                CompleteObjective();
            }
        }
    }
}
