using System;
using UnityEngine;

namespace RogueAdventure
{
    /// <summary>
    /// Expected order: CanAttack, then Attack once, then UpdateAttack every frame until the attack
    /// completes.
    /// </summary>
    public interface IEnemyAttack
    {
        /// <summary>
        /// Determines if the attack can start based on the target positions.
        /// </summary>
        /// <returns></returns>
        bool CanAttack(Transform target);
        
        /// <summary>
        /// Method to attack that needs to be ran only once per attack.
        /// Attack can be instant or regressive (once done flag as completed). Completion callback is nulable.
        /// </summary>
        /// <param name="attackCompleted"></param>
        void Attack(Action<bool> attackCompleted);
        
        /// <summary>
        /// Method that needs to be ran once per frame (UPDATE) to keep attacking.
        /// </summary>
        void UpdateAttack();
    }
}
