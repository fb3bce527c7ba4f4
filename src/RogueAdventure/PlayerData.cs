/*
 * Serializable player data, with each experience change broadcast to listeners through static
 * events.
 */
using System;
using UnityEngine;

namespace RogueAdventure {
[Serializable]
public class PlayerData {
	[SerializeField]
	public string name = "Sensitive Bob";

	[SerializeField]
	public int experience;

	[SerializeField]
	public bool inhalerObtained;

	public static event System.Action<int> OnExperienceAdded;

	public static event System.Action<int> OnExperienceReduced;

	/// <summary>
	/// Level is a tenth of the square root of experience, truncated. For example, 2500 experience
	/// gives a root of 50, which yields level 5, and level 1 needs 100 experience.
	/// </summary>
	public int GetLevel() {
		return (int) (0.1f*Mathf.Sqrt(experience));
	}

	public int AddExperience(int amount) {
		experience += amount;
		if (OnExperienceAdded != null) {
			OnExperienceAdded(amount);
		}
		return experience;
	}

	public int ReduceExperience(int amount) {
		experience -= amount;
		if (OnExperienceReduced != null) {
			OnExperienceReduced(amount);
		}
		return experience;
	}
}
}
