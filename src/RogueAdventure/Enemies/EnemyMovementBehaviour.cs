/*
 * Builds the IEnemyMovement strategy that matches Type in Awake, starts it moving in Start, and
 * drives it every frame in Update.
 */
using UnityEngine;

namespace RogueAdventure.Enemies {
    public class EnemyMovementBehaviour : MonoBehaviour {

        public enum MovementType {
            Static = -1,
            WallToWall
        }

        public MovementType Type;

        private IEnemyMovement m_MyMovement;

        public IEnemyMovement CurrentMovement {
            get {
                return m_MyMovement;
            }
        }

        void Awake() {
            switch (Type) {
                case MovementType.Static:
                    m_MyMovement = new StaticMovement(this.transform);
                    break;
                case MovementType.WallToWall:
                    // Needs a Rigidbody on this object; the speed is fixed at 3.
                    m_MyMovement = new WallToWallMovement(this.transform, GetComponent<Rigidbody>(), 3f);
                    break;
            }
        }
        void Start() {
            m_MyMovement.Move();
        }

        void Update() {
            m_MyMovement.UpdateMovement();
        }

        public void Move() {
            m_MyMovement.Move();
        }

        /// <summary>
        /// Schedules Move by name, so renaming Move breaks the restart; overlapping calls each
        /// schedule their own restart.
        /// </summary>
        public void StopMovement(float time) {
            m_MyMovement.Stop();
            Invoke("Move", time);
        }

    }
}
