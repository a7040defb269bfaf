/*
 * Fills the mission reward summary when enabled. The money reward from Global.GetMoneyReward and
 * Global.CURRENT_BONUS_MONEY are shown on separate lines and summed into the total money, and the
 * EXP reward, possibly doubled, is shown as the total experience. All widgets are reached through
 * fixed child paths, so a renamed panel makes a lookup return null and the method throw.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGameBonuses : MonoBehaviour
{
    public UIGameBonuses()
    {
    }
    private void Start()
    {
	}
    private void Update()
    {
	
	}
    private void OnEnable()
    {
        LoadInfo();
    }
    void LoadInfo()
    {
        int groupId = Global.CURRENT_MISSION_GROUP_ID;
        int missionId = Global.CURRENT_MISSION_ID;
        int vic = Global.GetMoneyReward(groupId, missionId);

        int bonus = Global.CURRENT_BONUS_MONEY;
        Transform victory = transform.FindChild("UI_Panel_Victory");
        Transform victoryAmount = victory.FindChild("UI_Panel_Amount");

        Transform bonusTrans = transform.FindChild("UI_Panel_Bonus");
        Transform bonusAmount = bonusTrans.FindChild("UI_Panel_Amount");

        Transform total = transform.FindChild("UI_Panel_Total");
        Transform totalMoney = total.FindChild("UI_Panel_Money_Amount");
        Transform totalExp = total.FindChild("UI_Panel_Exp_Amount");        

        Text nameText = victory.FindChild("UI_Text_Name").GetComponent<Text>();
        Text victoryAmountText = victoryAmount.FindChild("UI_Text_VictoryAmount").GetComponent<Text>();
        Text bonusAmountText = bonusAmount.FindChild("UI_Text_Bonus_Amount").GetComponent<Text>();

        Text totalMoneyText = totalMoney.FindChild("UI_Text_TotalMoney").GetComponent<Text>();
        Text totalExpText = totalExp.FindChild("UI_Text_TotalExp").GetComponent<Text>();

        // Whether objective 1's star is already collected for this mission decides the heading, so
        // a mission without that star reads as a first win.
        if (Global.IsCollectedObjectiveStar(groupId, missionId, 1))
        {
            nameText.text = "Victory";
        }
        else
        {
            nameText.text = "First Victory";
        }
       
        victoryAmountText.text = vic.ToString();
        bonusAmountText.text = bonus.ToString();

        // For example, a reward of 500 and a bonus of 120 show 620 here.
        totalMoneyText.text = (vic + bonus).ToString();

        //EXP
        int exp = Global.GetEXPReward(groupId, missionId);
        // EXP doubles only when the flag is on and at least one X2Exp supply remains, for example
        // 150 becomes 300; this method reads the supply count but does not use any up.
        if (Global.USE_X2_EXP && Global.GetSupplyAmount(Constants.SupplyType.X2Exp) > 0)
        {
            exp *= 2;
        }

        totalExpText.text = exp.ToString();
       
    }
}
