/*
 * Marks a character model and holds the transform of its weapon, which PlayerCharacter shows or
 * hides.
 */
using UnityEngine;

namespace RogueAdventure {
public class PlayerCharacterWeapon : MonoBehaviour {
	public Transform weaponHolder;
}
}
