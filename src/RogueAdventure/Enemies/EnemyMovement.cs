/*
 * Base movement strategy for EnemyMovementBehaviour: each public method forwards to a protected
 * virtual hook. The base hooks only toggle m_CanMove, and the direction hooks do nothing.
 * Subclasses override them to move a body; StaticMovement keeps these defaults, so such an enemy
 * never moves.
 */
using UnityEngine;

namespace RogueAdventure.Enemies {
    public class EnemyMovement : IEnemyMovement {
        public enum Direction {
            Up,
            Down,
            Left,
            Right
        }
        protected Transform m_MyTransform;
        protected bool m_CanMove;

        public bool IsMoving() {
            return DoIsMoving();
        }

        public void Move() {
            DoMove();
        }

        public void Stop() {
            DoStop();
        }

        public void UpdateMovement() {
            DoUpdateMovement();
        }

        /// <summary>
        /// m_CanMove starts false until Move is called.
        /// </summary>
        public EnemyMovement(Transform myTransform) {
            m_MyTransform = myTransform;
        }
       
        public void ChangeDirection() {
            DoChangeDirection();
        }
        public void ChangeDirection(Direction direction) {
            DoChangeDirection(direction);
        }
        
        public void ChangeDirectionToOpposite()
        {
            DoChangeDirectionToOpposite();
        }


        protected virtual bool DoIsMoving() {
            return m_CanMove;
         }

        protected virtual void DoMove() {
            m_CanMove = true;
        }

        protected virtual void DoStop() {
            m_CanMove = false;
        }

        protected virtual void DoUpdateMovement() { }
        
        protected virtual void DoChangeDirection() { }
        protected virtual void DoChangeDirection(Direction direction) { }

        protected virtual void DoChangeDirectionToOpposite() { }
        
    }
}
