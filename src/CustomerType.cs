/*
 * Eleven customer kinds, numbered implicitly from zero in the listed order.
 */
using UnityEngine;

public enum CustomerType
{
	Male_shopper,
	Male_lawyer,
	Male_undercover_agent,
	College_boy,
	Construction_worker,
	Female_shopper,
	Female_undercover_agent,
	College_girl,
	Nun,
	Sports_women,
	School_boy
};
