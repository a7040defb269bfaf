/*
 * A player skin's name, mesh, sex, age, and money and gold prices, with its cover image.
 */
using UnityEngine;

[System.Serializable]
public class SkinSetting {
	public string name;
	public string meshName;
	public string sex;
	public int age;
	public int price;
	public int gold;
	public Sprite coverImage;
}
