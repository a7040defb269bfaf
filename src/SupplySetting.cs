/*
 * A supply's type, shown name, money and gold prices, and cover image.
 */
using UnityEngine;

[System.Serializable]
public class SupplySetting {
	public Constants.SupplyType supplyType;
	public string type;
	public int price;
	public int gold;
	public Sprite coverImage;
}
