namespace AnimationOrTween
{
	/// <summary>
	/// The direction of the animation - play it forward, or in reverse.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// Reverse and Forward have opposite signs, and Toggle is zero.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
}
