/*
 * Holds one plant's attack and reload tuning; the parameterless constructor zeroes every count and
 * period.
 */
using UnityEngine;
public class PlantParameter {
	
	public int attackLoopCount;
	public int reloadLoopCount;
	public int ammoCount;
	public float ammoDispersion;
	/// <summary>
	/// Ten phase durations, left at 0 by both constructors.
	/// </summary>
	public float[] phaseLength = new float[10];
	public float attackLoopPeriod;
	
	public PlantParameter(int attackLoopCount, int reloadLoopCount, int ammoCount, float ammoDispersion, float attackLoopPeriod)
	{
		this.attackLoopCount = attackLoopCount;
		this.reloadLoopCount = reloadLoopCount;
		this.ammoCount = ammoCount;
		this.ammoDispersion = ammoDispersion;
		this.attackLoopPeriod = attackLoopPeriod;
	}
	public PlantParameter() : this(0, 0, 0, 0, 0) {}
}
