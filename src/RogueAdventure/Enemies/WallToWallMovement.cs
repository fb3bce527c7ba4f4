/*
 * Moves a rigidbody along one of the four world axes until something is ahead, then picks another
 * open axis. Each frame with no current direction, GetRandomValidDirection keeps the axes that
 * have no collider within 2 units. The enemy then faces the chosen axis and sets velocity while a
 * 1.5-unit forward probe stays clear. Clearing m_CurrentDirection on a hit makes the next frame
 * choose again.
 */
using UnityEngine;
using System.Collections.Generic;

namespace RogueAdventure.Enemies {
    public class WallToWallMovement : EnemyMovement {

        private Rigidbody m_MyRigibody;
        private float m_Speed;
        private List<Vector3> m_AvailableDirections;
        private Vector3 m_CurrentDirection;

        public WallToWallMovement(Transform myTransform, Rigidbody myRigidbody, float speed) : base(myTransform) {
            m_AvailableDirections = new List<Vector3>();

            m_AvailableDirections.Add(Vector3.forward);
            m_AvailableDirections.Add(Vector3.back);
            m_AvailableDirections.Add(Vector3.right);
            m_AvailableDirections.Add(Vector3.left);

            m_MyRigibody = myRigidbody;
            m_Speed = speed;
        }

        /// <summary>
        /// Velocity is zeroed because DoUpdateMovement does nothing while stopped, and the body
        /// would otherwise keep its last velocity.
        /// </summary>
        protected override void DoStop() {
            base.DoStop();
            m_MyRigibody.velocity = Vector3.zero;
        }

        protected override void DoUpdateMovement() {
            if (m_CanMove) {
                if (m_CurrentDirection == Vector3.zero) {
                    m_CurrentDirection = GetRandomValidDirection();
                }

               

                // Still zero when every axis is blocked; the enemy then waits and retries next
                // frame.
                if (m_CurrentDirection != Vector3.zero) {
                    m_MyTransform.forward = m_CurrentDirection;
                    if (!IsHittingWall()) {
                        m_MyRigibody.velocity = m_CurrentDirection * m_Speed;                        
                    }
                    else {
                        m_CurrentDirection = Vector3.zero;
                    }
                }

            }
        }

        protected override void DoChangeDirection() {
            m_CurrentDirection = GetRandomValidDirection();
            m_MyTransform.forward = m_CurrentDirection;
        }

        protected override void DoChangeDirectionToOpposite() {
            // Z is tested before X; a zero direction matches no branch and stays zero.
            if (m_CurrentDirection.z > 0) {
                m_CurrentDirection = Vector3.back;
            }
            else if (m_CurrentDirection.z < 0) {
                m_CurrentDirection = Vector3.forward;
            }
            else if (m_CurrentDirection.x > 0) {
                m_CurrentDirection = Vector3.left;
            }
            else if(m_CurrentDirection.x < 0) {
                m_CurrentDirection = Vector3.right;
            }
            m_MyTransform.forward = m_CurrentDirection;
        }

        bool IsHittingWall() {
            if (Physics.Raycast(new Ray(m_MyTransform.position, m_MyTransform.forward), 1.5f)) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns Vector3.zero with a warning when all four probes hit, as in a space enclosed on
        /// every side.
        /// </summary>
        Vector3 GetRandomValidDirection() {
            List<Vector3> validDirections = UpdateValidDirections();

            if (validDirections.Count == 0) {
                Debug.LogWarning("ENEMY CORNERED, CANT MOVE");
                return Vector3.zero;
            }

            return validDirections[Random.Range(0, validDirections.Count)];
        }


        List<Vector3> UpdateValidDirections() {
            List<Vector3> validDirections = new List<Vector3>();

            for (int i = 0; i < m_AvailableDirections.Count; i++) {
                RaycastHit hit;
                // The 2-unit probe is longer than IsHittingWall's 1.5, so a newly chosen axis is
                // not rejected on the next frame. Blocked axes are drawn in red for five seconds.
                if (Physics.Raycast(new Ray(m_MyTransform.position, m_AvailableDirections[i]), out hit, 2f)) {
                    Debug.DrawRay(m_MyTransform.position, m_AvailableDirections[i], Color.red, 5f);
                }
                else {
                    validDirections.Add(m_AvailableDirections[i]);
                }
            }

            return validDirections;
        }
    }
}
