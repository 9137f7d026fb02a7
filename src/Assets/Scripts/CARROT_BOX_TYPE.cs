public enum CARROT_BOX_TYPE
{
	NO,
	GADGET,
	COIN,
	COINS
}
