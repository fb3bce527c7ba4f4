/*
 * Checks HitsPlayer each frame; HitsPlayer returns false, so the branch never runs.
 */
using UnityEngine;

namespace RogueAdventure.Enemies {
    public class EnemySpecialAttack_MushroomBeam : MonoBehaviour {

        void Update() {
            if (HitsPlayer()) {
            }
        }

        bool HitsPlayer() {
            return false;
        }
    }
}
