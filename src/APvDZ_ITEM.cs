// Store item ids: 0-4 coin packs, 11-17 hot deals (15-17 coins), 18-20 medal packs, 21 double coins
public enum APvDZ_ITEM
{
	DISCOUNT_PARTIAL = 11,
	DISCOUNT_COMPLETE,
	DISCOUNT_GROUP,
	DISCOUNT_PACK,
	DOUBLE = 21
}
