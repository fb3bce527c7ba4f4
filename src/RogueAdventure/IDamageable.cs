/*
 * Object that takes integer damage and raises OnDeath.
 */
using System;
using UnityEngine;

namespace RogueAdventure
{
    public interface IDamageable
    {
        event Action OnDeath;
        void TakeDamage(int amount);
    }
}
