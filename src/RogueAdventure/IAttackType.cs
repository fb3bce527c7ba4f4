/*
 * Attack behavior started with or without a bool callback, and stoppable.
 */
using System;
using UnityEngine;

namespace RogueAdventure
{
    public interface IAttackType
    {
        void Attack();
        void Attack(Action<bool> callback);
        void Stop();
    }
}
