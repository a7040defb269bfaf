/*
 * Fills one bonus-objective row each time it is enabled. It looks up the objective numbered
 * objectiveNo for the current mission group and mission through Global, then writes the
 * objective's name, bonus value and reward sprite into child widgets found by fixed names. The
 * star color, the passed overlay and the target text color are chosen from whether the objective's
 * star is collected and whether the objective is passed.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGameBonusTarget : MonoBehaviour
{
    /// <summary>
    /// Objective number used with the current group and mission ids in every Global lookup, so each
    /// row instance shows a different objective.
    /// </summary>
    public int objectiveNo;
    public UIGameBonusTarget()
    {
    }
    private void Start()
    {
	}
    private void Update()
    {
	
	}
    /// <summary>
    /// Reloading on every enable keeps the row in step with the current group and mission ids,
    /// which are read fresh each time.
    /// </summary>
    private void OnEnable()
    {
        LoadInfo();
    }
    void LoadInfo()
    {
        int groupId = Global.CURRENT_MISSION_GROUP_ID;
        int missionId = Global.CURRENT_MISSION_ID;

        MissionObjectiveSetting obj = Global.GetObjective(groupId, missionId, objectiveNo);
        Sprite sp = obj.GetBonusAvatar();

        // Each lookup is by exact child name, so renaming a child in the hierarchy makes FindChild
        // return null and the GetComponent call throws.
        Image star = transform.FindChild("UI_Image_Star").GetComponent<Image>();
        Image passed = transform.FindChild("UI_Panel_Passed").GetComponent<Image>();
        Image bonus = transform.FindChild("UI_Image_Reward").GetComponent<Image>();

        Text amountText = transform.FindChild("UI_Text_Amount").GetComponent<Text>();
        Text targetText = transform.FindChild("UI_Text_Target").GetComponent<Text>();
        targetText.text = obj.GetName();

        if (Global.IsCollectedObjectiveStar(groupId, missionId, objectiveNo))
        {
            star.color = Utils.ConvertStringToColor("#FBFF00FF");
        }
        else
        {
            star.color = Utils.ConvertStringToColor("#979696FF");
        }
        amountText.text = obj.bonusValue.ToString();
               

        // Without a sprite from the objective, the Image keeps whatever sprite it already had.
        if (sp)
        {
            bonus.sprite = sp;
        }

        // A passed row shows the overlay, tinted by whether the objective's own star is collected,
        // and a row that is not passed hides it.
        if (obj.IsPassed())
        {
            if (obj.IsCollectedStar())
            {
                passed.color = Utils.ConvertStringToColor("#1DFF0035");
            }
            else
            {
                passed.color = Utils.ConvertStringToColor("#306C9FFF");
            }
            passed.gameObject.SetActive(true);
            targetText.color = Utils.ConvertStringToColor("#FFFFFFFF");
            star.color = Utils.ConvertStringToColor("#FBFF00FF");
        }
        else
        {
            passed.gameObject.SetActive(false);
            targetText.color = Utils.ConvertStringToColor("#FF0000DF");
            star.color = Utils.ConvertStringToColor("#979696FF");
        }
    }
}
