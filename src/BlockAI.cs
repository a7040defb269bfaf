using UnityEngine;
using Pathfinding;

/// <summary>
/// The AI every unit carries: moves the unit along the path graph and runs its behaviour's steps.
/// </summary>
public class BlockAI : AIPath {
	[HideInInspector]
	public Constants.EnemyType type;
	[HideInInspector]
	public BehaviourSetting behaviour;
	[HideInInspector]
	public bool pauseAI;

	private Transform				drop;
	private bool					run;
	private bool					reached;
	private float					pauseEnd;

	// The first approach is answered like a Switch; the steps start after it.
	private int						step		= -1;
	private Constants.AIBehaviour	awaited		= Constants.AIBehaviour.Switch;
	private bool					waiting		= true;

	public void LoadAI(BehaviourSetting[] aiBehaviours) {
		foreach (BehaviourSetting setting in aiBehaviours) {
			if (setting.type == this.type)
				this.behaviour = setting;
		}
		Enable();
	}

	/// <summary>
	/// A soldier dropped from a carrier first goes down from the spawn node to its end.
	/// </summary>
	public void MoveBeforeLoadAI(Transform spawnNode, BehaviourSetting[] aiBehaviours) {
		this.drop = spawnNode.GetComponent<SpawnNode>().end;
		LoadAI(aiBehaviours);
	}

	public void Enable() {
		this.run = true;
	}

	public override void OnTargetReached() {
		this.reached = true;
	}

	/// <summary>
	/// Every message goes out from here, so the first waits for the unit's Start and an answer
	/// sent inside a step's own message lets the next step go only on a later frame.
	/// </summary>
	protected override void Update() {
		// A smoke bomb holds steps and movement for a while, then the AI goes on.
		if (this.pauseAI) {
			if (this.pauseEnd == 0f)
				this.pauseEnd = Time.time + Constants.Explosive_SmokeBomb_PauseAI_Time;
			if (Time.time < this.pauseEnd)
				return;
			this.pauseAI = false;
			this.pauseEnd = 0f;
		}

		if (this.run) {
			this.run = false;
			this.transform.SendMessage("Event_Run");
			if (!this.drop)
				SearchPath();
		}

		if (this.drop) {
			this.transform.position = Vector3.MoveTowards(this.transform.position, this.drop.position, this.speed * Time.deltaTime);
			if (this.transform.position == this.drop.position) {
				this.drop = null;
				SearchPath();
			}
			return;
		}

		base.Update();

		if (this.reached) {
			this.reached = false;
			this.transform.SendMessage("Event_TargetReached", this.target);
		}
		else if (!this.waiting) {
			// The steps go in order and round again; only Attack, LookUp and Warning take the
			// duration, the others drop it.
			this.step = (this.step + 1) % this.behaviour.steps.Length;
			this.awaited = this.behaviour.steps[this.step];
			this.waiting = true;
			this.transform.SendMessage("Event_" + this.awaited, this.behaviour.durations[this.step]);
		}
	}

	void Answer(Constants.AIBehaviour answered) {
		if (answered == this.awaited)
			this.waiting = false;
	}

	// A failed Switch or Exit moves on to the next step.
	void Event_SwitchDone()		{ Answer(Constants.AIBehaviour.Switch); }
	void Event_SwitchFailed()	{ Answer(Constants.AIBehaviour.Switch); }
	void Event_ExitFailed()		{ Answer(Constants.AIBehaviour.Exit); }
	void Event_AttackDone()		{ Answer(Constants.AIBehaviour.Attack); }
	void Event_CrouchDone()		{ Answer(Constants.AIBehaviour.Crouch); }
	void Event_StandUpDone()	{ Answer(Constants.AIBehaviour.StandUp); }
	void Event_LookUpDone()		{ Answer(Constants.AIBehaviour.LookUp); }
	void Event_ThrowDone()		{ Answer(Constants.AIBehaviour.Throw); }
	void Event_RecoverDone()	{ Answer(Constants.AIBehaviour.Recover); }
	void Event_ReloadDone()		{ Answer(Constants.AIBehaviour.Reload); }
	void Event_WarningDone()	{ Answer(Constants.AIBehaviour.Warning); }
	void Event_SpawnHumanDone()	{ Answer(Constants.AIBehaviour.SpawnHuman); }
}
