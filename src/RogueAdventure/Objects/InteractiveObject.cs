/*
 * Interactable that shows or hides its assigned panel on request. Interact invokes the
 * inspector-assigned OnEventInteract first, then the overridable DoInteract.
 */
using UnityEngine;
using UnityEngine.Events;

namespace RogueAdventure.Objects
{
	public class InteractiveObject : MonoBehaviour, IInteractable
	{
		public GameObject panel;
		public UnityEvent OnEventInteract;

		public void HideInteractionPanel()
		{
			panel.gameObject.SetActive(false);
		}

		public void Interact()
		{
			OnEventInteract.Invoke();
			DoInteract();
		}

		public Transform MyTrans()
		{
			return transform;
		}

		public void ShowInteractionPanel()
		{
			panel.gameObject.SetActive(true);
		}

		/// <summary>
		/// Empty by default, so subclasses can add behaviour that runs after the UnityEvent.
		/// </summary>
		protected virtual void DoInteract()
		{
		}
	}
}
