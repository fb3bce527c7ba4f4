/*
 * Interacting with a chest sends the player to the store scene.
 */
namespace RogueAdventure.Objects
{
    public class Chest : InteractiveObject 
    {
        protected override void DoInteract()
        {
            GameMaster.Instance.EnterStore();
        }
    }
}
