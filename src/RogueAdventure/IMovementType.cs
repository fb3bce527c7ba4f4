/*
 * Movement with an optional bool callback that reports its direction and stops.
 */
using System;
using UnityEngine;

namespace RogueAdventure
{
    public interface IMovementType
    {
        void Move();
        void Move(Action<bool> callback);
        Vector3 GetDirection();
        void Stop();
    }
}
