/*
 * Interaction target that shows or hides its panel and exposes a Transform.
 */
using UnityEngine;

namespace RogueAdventure
{
    public interface IInteractable
    {
        void Interact();
        void ShowInteractionPanel();
        void HideInteractionPanel();
        Transform MyTrans();
    }
}
