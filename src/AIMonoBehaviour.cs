/*
 * Base class whose virtual Event_ handlers, by default, answer at once by sending a completion
 * message to the same GameObject with SendMessage. A subclass overrides a handler to do the real
 * work. Event_Run and Event_Exit send nothing.
 */
using UnityEngine;

public class AIMonoBehaviour : MonoBehaviour {

protected virtual void Event_Run(){}

protected virtual void Event_TargetReached(Transform targetPoint)
{
	// With RequireReceiver, Unity logs an error if no component on this GameObject has a method of
	// that name.
	transform.SendMessage("Event_SwitchDone", SendMessageOptions.RequireReceiver);
}

/// <summary>
/// The duration argument is ignored here, so the reply goes out in the same call.
/// </summary>
protected virtual void Event_Attack(float duration)
{
	transform.SendMessage("Event_AttackDone", SendMessageOptions.RequireReceiver);
}

protected virtual void Event_Crouch()
{
	transform.SendMessage("Event_CrouchDone", SendMessageOptions.RequireReceiver);
}

protected virtual void Event_Switch()
{
	transform.SendMessage("Event_SwitchDone", SendMessageOptions.RequireReceiver);
}

protected virtual void Event_StandUp()
{
	transform.SendMessage("Event_StandUpDone", SendMessageOptions.RequireReceiver);
}

protected virtual void Event_LookUp(float duration)
{
	transform.SendMessage("Event_LookUpDone", SendMessageOptions.RequireReceiver);
}

protected virtual void Event_Throw()
{
	transform.SendMessage("Event_ThrowDone", SendMessageOptions.RequireReceiver);
}

protected virtual void Event_Recover()
{
	transform.SendMessage("Event_RecoverDone", SendMessageOptions.RequireReceiver);
}

protected virtual void Event_Reload()
{
	transform.SendMessage("Event_ReloadDone", SendMessageOptions.RequireReceiver);
}

protected virtual void Event_Exit(){}

protected virtual void Event_SpawnHuman()
{
	transform.SendMessage("Event_SpawnHumanDone", SendMessageOptions.RequireReceiver);
}

protected virtual void Event_Warning(float duration)
{
	transform.SendMessage("Event_WarningDone", SendMessageOptions.RequireReceiver);
}


}
