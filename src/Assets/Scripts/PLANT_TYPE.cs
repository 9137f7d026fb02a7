// Value = index in Prefabs.plantPrefabs
public enum PLANT_TYPE
{
	NONE,
	PEAS,
	PUMPKIN,
	TOMATO,
	CUCUMBER,
	PEPPER,
	CORN,
	SUNFLOWER = 8,
	EGGPLANT
}
