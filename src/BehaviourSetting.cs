/// <summary>
/// One enemy type's AI steps, run in order and round again; durations[i] belongs to steps[i].
/// </summary>
[System.Serializable]
public class BehaviourSetting {
	public Constants.EnemyType type;
	public Constants.AIBehaviour[] steps;
	public float[] durations;
}
