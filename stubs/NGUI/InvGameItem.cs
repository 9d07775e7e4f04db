// Stand-in for NGUI's inventory example: one item made from a template, with its quality and level.
public class InvGameItem
{
	// Twelve grades, worst first.
	public enum Quality { Broken, Poor, Worn, Plain, Sound, Good, Fine, Superior, Excellent, Masterwork, Rare, Legendary }

	public int id;
	public InvBaseItem baseItem;
	public Quality quality;
	public int itemLevel;

	public InvGameItem(int id, InvBaseItem baseItem)
	{
		this.id = id;
		this.baseItem = baseItem;
	}
}
