namespace AnimationOrTween
{
	/// Disable condition used for "Disable If" functionality.
	public enum DisableCondition
	{
		/// <summary>
		/// The signs mirror Direction: -1 disables after reverse, +1 after forward, and 0 never
		/// disables.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
}
