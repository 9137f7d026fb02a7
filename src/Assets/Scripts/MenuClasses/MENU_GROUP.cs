public enum MENU_GROUP
{
	MAIN
}
