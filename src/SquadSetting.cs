/*
 * One squadmate's gun, name, text, cover, unlock level and costs, upgrade costs, prefab and AI
 * behaviour, editable in the Inspector.
 */
using UnityEngine;

[System.Serializable]
public class SquadSetting {
	public Constants.GunType gunType;
	public string squadmateName;
	public string description;
	public Sprite coverImage;
	public Constants.Levels unlockLevel;
	public int unlockPrice;
	public int unlockGold;
	public int upgradePrice;
	public int upgradeGold;
	public Transform prefab;
	public BehaviourSetting AIBehaviour;
}
