/*
 * One money pack on sale: its amount, price and cover image, editable in the Inspector.
 */
using UnityEngine;

[System.Serializable]
public class MoneyPackSetting {
	public int amount;
	public float price;
	public Sprite coverImage;
}
