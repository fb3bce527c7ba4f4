namespace CodeStage.AdvancedFPSCounter
{
	/// <summary>
	/// Used to display FPS-limits (warning limit and critical limit)
	/// </summary>
	public enum FPSLevel : byte
	{
		/// <summary>
		/// normal limit (no issues)
		/// </summary>
		Normal  = 0, // zero should be kept as is to stay compatible with older saved values
		/// <summary>
		/// warning limit FPS is about to hit (something is worth to look at)
		/// </summary>
		Warning = 1, 
		/// <summary>
		/// critical limit FPS is about to hit (look at it right now!)
		/// </summary>
		Critical= 2  
	}
}

namespace CodeStage.AdvancedFPSCounter.Labels
{
	/// <summary>
	/// Usinf to display current label anchor.
	/// </summary>
	public enum LabelAnchor : byte
	{
		/// <summary>
		/// Top Left
		/// </summary>
		UpperLeft = 0, //		00000000
		/// <summary>
		/// Top Right
		/// </summary>
		UpperRight = 1, //	00000001
		/// <summary>
		/// Bottom Left
		/// </summary>
		LowerLeft = 2, //			00000010
		/// <summary>
		/// Bottom Right
		/// </summary>
		LowerRight = 3, //		00000011
		/// <summary>
		/// Top Center
		/// </summary>
		UpperCenter = 4, //      00000100
		/// <summary>
		/// Bottom Center
		/// </summary>
		LowerCenter = 5 //       00000101
	}
}

namespace CodeStage.AdvancedFPSCounter
{
	/// <summary>
	/// Explicit values keep each member's number fixed if members are reordered; byte backing
	/// limits them to 0–255.
	/// </summary>
	public enum OperationMode : byte
	{
		/// <summary>
		/// Zero is also the default of an unset field of this type, so such a field reads as
		/// Disabled.
		/// </summary>
		Disabled = 0,
		Background = 1,
		Normal = 2
	}
}
