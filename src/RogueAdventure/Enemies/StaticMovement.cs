/*
 * Strategy with no motion; it keeps the base flag toggling only.
 */
using UnityEngine;

namespace RogueAdventure.Enemies {
    public class StaticMovement : EnemyMovement {
        public StaticMovement(Transform myTransform) : base(myTransform) { }
    }
}
