using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One button in the squadmate dialog grid. UISquadmateDialog assigns squadmateSetting and active,
/// then calls LoadButtonInfo, which draws the avatar, the lock or equipped badge, and a tint when
/// the button is active.
/// </summary>
public class UISquadmateButton : MonoBehaviour {

	[HideInInspector]
	public SquadSetting squadmateSetting;
	[HideInInspector]
	public bool active;
	
	private void Start () 
	{
	}
	
	private void Update () 
	{
	}

	public void LoadButtonInfo()
	{
		// get the control
		Image squadmateButton = transform.GetComponent<Image>();
		Image UI_Image_Avatar = transform.FindChild("UI_Image_Avatar").GetComponent<Image>();
		Transform UI_Image_Lock = transform.FindChild("UI_Image_Lock");
		Transform UI_Image_Equipped = transform.FindChild("UI_Image_Equipped");

		// set data
		UI_Image_Avatar.sprite = squadmateSetting.coverImage;
		// The colour is reset first so an earlier active tint does not stay once another button
		// becomes active; owned and locked active buttons get different tints.
		squadmateButton.color = Utils.ConvertStringToColor("#FFFFFFFF");
		
		if(Global.IsMySquadmate(squadmateSetting.gunType))
		{
			UI_Image_Lock.gameObject.SetActive(false);
			if(active)
			{
				squadmateButton.color = Utils.ConvertStringToColor("#94FF99FF");
			}
		
			if(Global.IsEquippedSquadmate(Global.GetSquadmateID(squadmateSetting.gunType)))
			{
				UI_Image_Equipped.gameObject.SetActive(true);
			}
			else
			{
				UI_Image_Equipped.gameObject.SetActive(false);
			}
		}
		else
		{
			UI_Image_Lock.gameObject.SetActive(true);
			if(active)
			{
				squadmateButton.color = Utils.ConvertStringToColor("#FF8587FF");
			}
		}
	}
	
	public void Show()
	{
		int squadmateId = Global.GetSquadmateID(squadmateSetting.gunType);
		// The receiving dialog uses this id as an index into settings.squad.
		transform.SendMessageUpwards("ShowSquadmateInfo", squadmateId);
	}
	
	private void UpdateSquadmateButton_Event(int activeSquadmateId)
	{
		int squadmateId = Global.GetSquadmateID(squadmateSetting.gunType);
		if(squadmateId == activeSquadmateId)
		{
			active = true;
		}
		else
		{
			active = false;
		}
		
		LoadButtonInfo();
	}
	
}
