/*
 * Walks the player through tutorial pages, each a child of UI_Panel_Tutorial indexed by step.
 * Enabling restarts at the first page unless the tutorial is already passed, and NextTutorialStep
 * advances and finishes once past the last child.
 */
using UnityEngine;
using UnityEngine.UI;
public class UITutorial : MonoBehaviour {
	private int step = 0;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	void OnEnable()
	{
		if(Global.IsPassedTutorial())
			return;
		step = 0;
		LoadTutorialInfo();
	}

	void LoadTutorialInfo()
	{
		Transform popupTransform = this.transform.FindChild("UI_Panel_Popup");
		Transform tutorialTransform = popupTransform.FindChild ("UI_Panel_Tutorial");
		tutorialTransform.GetChild(step).gameObject.SetActive(true);

	}
	public void NextTutorialStep()
	{
		Transform popupTransform = this.transform.FindChild("UI_Panel_Popup");
		Transform tutorialTransform = popupTransform.FindChild ("UI_Panel_Tutorial");
		step = step + 1;
		// With three pages, moving from step 2 to 3 reaches childCount, so the tutorial is marked
		// finished and this object is hidden instead of showing a page.
		if(step >= tutorialTransform.childCount)
		{
			FinishTutorial();
			return;
		}
		tutorialTransform.GetChild(step).gameObject.SetActive(true);

		// Hides every earlier page so that only the current one stays visible.
		for(int i=0;i<step;i++)
		{
			tutorialTransform.GetChild(i).gameObject.SetActive(false);
		}
	}

	void FinishTutorial()
	{
		Global.FinishTutorial();
		this.gameObject.SetActive(false);
	}
}
