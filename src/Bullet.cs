using UnityEngine;
using System.Collections;

/// <summary>
/// One round in flight. It hurts the unit it enters when that unit is its target; a launcher round
/// explodes instead and hurts every target unit within its radius. Either way the round is gone.
/// </summary>
public class Bullet : MonoBehaviour {
	[HideInInspector] public Constants.DamageTarget target;
	[HideInInspector] public int damage;
	[HideInInspector] public float criticalRate;
	[HideInInspector] public int fromLayer;
	[HideInInspector] public Vector3 fromPosition;
	[HideInInspector] public Constants.GunClass gunClass;
	[HideInInspector] public float damageRadius;
	private bool spent = false;

	void OnTriggerEnter(Collider other) {
		// A round that enters several colliders in one step counts only the first.
		if(spent) return;
		spent = true;
		if(damageRadius > 0f) {
			Explode();
		}
		else {
			Transform root = TargetRoot(other, target);
			if(root != null) Hit(root, other);
		}
		Destroy(gameObject);
	}

	/// <summary>
	/// The unit a collider belongs to when that unit is of the given target, else null.
	/// </summary>
	public static Transform TargetRoot(Collider other, Constants.DamageTarget target) {
		EnemyCollider enemy = other.GetComponent<EnemyCollider>();
		if(enemy != null) {
			int layer = other.gameObject.layer;
			if((target == Constants.DamageTarget.Enemy && layer == (int)Constants.ObjectLayers.Enemy)
				|| (target == Constants.DamageTarget.Squad && layer == (int)Constants.ObjectLayers.Squad))
				return enemy.root;
			return null;
		}
		PlayerCollider player = other.GetComponent<PlayerCollider>();
		if(player != null && target == Constants.DamageTarget.Player) return player.root;
		return null;
	}

	void Hit(Transform root, Collider other) {
		int hitDamage = damage;
		// A critical hit, rolled from the critical rate in percent, adds a share of the damage
		// within the critical range.
		bool critical = UnityEngine.Random.Range(0f, 100f) < criticalRate;
		if(critical) {
			hitDamage += Mathf.RoundToInt(damage * UnityEngine.Random.Range(Constants.Gun_DamageCriticalRange.x, Constants.Gun_DamageCriticalRange.y));
		}
		EnemyCollider enemy = other.GetComponent<EnemyCollider>();
		Hashtable message = new Hashtable();
		message.Add("bodyPart", enemy != null ? enemy.part : Constants.EnemyPart.Body);
		message.Add("gunnerLayer", fromLayer);
		message.Add("critical", critical);
		message.Add("collisionAngle", Vector3.Angle(root.forward, transform.forward));
		message.Add("damage", hitDamage);
		message.Add("hitPoint", transform.position);
		root.SendMessage("Event_HitBullet", message, SendMessageOptions.DontRequireReceiver);
	}

	void Explode() {
		ArrayList roots = new ArrayList();
		foreach(Collider other in Physics.OverlapSphere(transform.position, damageRadius)) {
			Transform root = TargetRoot(other, target);
			if(root == null || roots.Contains(root)) continue;
			roots.Add(root);
			Hashtable message = new Hashtable();
			message.Add("damage", damage);
			message.Add("distance", Vector3.Distance(transform.position, root.position));
			root.SendMessage("Event_HitRPG", message, SendMessageOptions.DontRequireReceiver);
		}
	}
}
