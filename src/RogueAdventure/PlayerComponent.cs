/*
 * Base class for player components. Awake binds Rewired player 0 and applies the current session
 * attributes once. While the component is enabled, attribute changes and HUD loads are forwarded
 * to hooks that subclasses override. Update calls DoUpdate only when a Rewired player was found.
 */
using Rewired;
using RogueAdventure.UI;
using UnityEngine;

namespace RogueAdventure {
public class PlayerComponent : MonoBehaviour {
	protected Rewired.Player m_Player;

	protected virtual void Awake() {
		m_Player = ReInput.players.GetPlayer(0);
		HandleAttributeChange(GameMaster.Instance.CurrentSessionAttributes);
	}

	protected virtual void OnEnable() {
		SessionAttributes.OnSessionAttributesChanged += HandleAttributeChange;
		UIHUDCanvas.OnHUDLoaded += HandleHUDLoaded;
	}

	protected virtual void OnDisable() {
		SessionAttributes.OnSessionAttributesChanged -= HandleAttributeChange;
		UIHUDCanvas.OnHUDLoaded -= HandleHUDLoaded;
	}

	private void Update() {
		if (m_Player == null) {
			return;
		}
		DoUpdate();
	}

	protected virtual void DoUpdate() {
	}

	private void HandleAttributeChange(SessionAttributes attributes) {
		DoHandleAttributeChange(attributes);
	}

	private void HandleHUDLoaded() {
		DoHandleHUDLoaded();
	}

	protected virtual void DoHandleAttributeChange(SessionAttributes attributes) {
	}

	protected virtual void DoHandleHUDLoaded() {
	}
}
}
