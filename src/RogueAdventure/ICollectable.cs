/*
 * Object that reports whether it is collectable and performs collection.
 */
namespace RogueAdventure
{
    public interface ICollectable
    {
        bool IsCollectable();
        void Collect();
    }
}
