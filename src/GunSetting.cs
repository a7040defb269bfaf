/*
 * Holds one gun type's class, names, prefab and placement, plus arrays of stats, each with a
 * matching price array.
 */
using UnityEngine;

[System.Serializable]
public class GunSetting {
	public Constants.GunType gunType;
	public Constants.GunClass gunClass;
	public string gunName;
	public string name;
	/// <summary>
	/// Defaults to one bullet per shot when the data gives no value.
	/// </summary>
	public int bulletNumber = 1;
	public Transform gun;
	public Vector3 position;
	public Vector3 rotation;
	/// <summary>
	/// Defaults to unit scale, so leaving it unset keeps the prefab's size.
	/// </summary>
	public Vector3 scale = Vector3.one;

	public int[] magazineSize;
	public int[] damage;
	public float[] reloadTime;
	public int[] fireRate;
	public int[] accuracy;
	public int[] critical;

	public int[] magazineSizePrice;
	public int[] damagePrice;
	public int[] reloadTimePrice;
	public int[] fireRatePrice;
	public int[] accuracyPrice;
	public int[] criticalPrice;
}
