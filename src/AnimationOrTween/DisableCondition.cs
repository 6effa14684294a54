namespace AnimationOrTween
{
	/// <summary>
	/// When the animation finishes, you can disable the game object if the animation played in reverse.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// The values match Direction: Reverse is -1 and Forward is 1.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
}
