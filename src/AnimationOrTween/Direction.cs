namespace AnimationOrTween
{
	/// Tween's animation direction: forward (from beginning to end), reverse (from end to beginning), or toggle (changes depending on where it currently is).
	public enum Direction
	{
		/// <summary>
		/// Forward and Reverse are +1 and -1, and Toggle, at 0, has no fixed direction.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
}
