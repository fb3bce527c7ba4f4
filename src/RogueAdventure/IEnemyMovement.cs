/*
 * Enemy movement that starts, advances each update, turns with or without a given Direction,
 * reverses, stops and reports whether moving.
 */
using RogueAdventure.Enemies;

namespace RogueAdventure
{
    public interface IEnemyMovement
    {
        void Move();
        void UpdateMovement();
        void ChangeDirection();
        void ChangeDirection(RogueAdventure.Enemies.EnemyMovement.Direction direction);
        void ChangeDirectionToOpposite();
        void Stop();
        bool IsMoving();
    }
}
