namespace AnimationOrTween
{
	/// Enable condition used for OnClick event notifications. Essentially a toggle switch.
	public enum EnableCondition
	{
		/// <summary>
		/// Zero is an enum field's default, so an unset field does nothing.
		/// </summary>
		DoNothing = 0,
		EnableThenPlay = 1,
		IgnoreDisabledState = 2,
	}
}
