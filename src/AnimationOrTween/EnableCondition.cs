namespace AnimationOrTween
{
	/// <summary>
	/// Used in conditions where the game object needs to be animated regardless of whether it's active or not.
	/// </summary>

	public enum EnableCondition
	{
		/// <summary>
		/// Zero is the enum default, so an unset field means DoNothing.
		/// </summary>
		DoNothing = 0,
		EnableThenPlay = 1,
		IgnoreDisabledState = 2,
	}
}
