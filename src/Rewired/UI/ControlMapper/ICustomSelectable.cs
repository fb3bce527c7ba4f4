/*
 * Contract for selectable UI controls that also handle cancel input and raise CancelEvent, with
 * disabled-highlight sprite, color and trigger settings and per-direction automatic navigation
 * flags.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace Rewired.UI.ControlMapper {
	public interface ICustomSelectable : ICancelHandler {
		event UnityAction CancelEvent;
		Sprite disabledHighlightedSprite { get; set; }
		Color disabledHighlightedColor { get; set; }
		string disabledHighlightedTrigger { get; set; }
		bool autoNavUp { get; set; }
		bool autoNavDown { get; set; }
		bool autoNavLeft { get; set; }
		bool autoNavRight { get; set; }
	}
}
