using UnityEngine;
using System.Collections;

/// <summary>
/// A held explosive (grenade or smoke bomb). A throw sends a copy to the target point, which
/// explodes after Exposive_DelayExplosionTime and sends Event_HitBomb to each target unit in its
/// radius.
/// </summary>
public class ExplosiveWeaponController : MonoBehaviour {
	public Constants.ExplosiveType explosiveType;
	[HideInInspector] public int Amount;
	[HideInInspector] public float speed = 1f;
	[HideInInspector] public int damage;
	[HideInInspector] public float radius;
	[HideInInspector] public Constants.DamageTarget target;

	/// <summary>
	/// The player's explosive: amount, radius, throw speed and damage from the saved data.
	/// </summary>
	public void Configuration() {
		Amount = Global.GetSupplyAmount(Global.GetBombType(explosiveType));
		radius = Global.GetBombThrowRadius(explosiveType);
		speed = Global.GetBombThrowSpeed(explosiveType);
		damage = Mathf.RoundToInt(Global.GetPlayerGrenadeDamage());
		target = Constants.DamageTarget.Enemy;
	}

	/// <summary>
	/// An enemy's explosive never runs out; its damage is set by the thrower.
	/// </summary>
	public void Configuration_Enemy(Constants.DamageTarget target) {
		Amount = Constants.UNLIMITED_AMOUNT;
		radius = Global.GetBombThrowRadius(explosiveType);
		speed = Global.GetBombThrowSpeed(explosiveType);
		this.target = target;
	}

	public float GetDelayThrowTime() {
		return Constants.Explosive_DelayThrowTime / speed;
	}

	public void ThrowCenter(float distance) {
		Ray ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0f));
		ThrowTarget(ray.GetPoint(distance));
	}

	public void ThrowTarget(Vector3 point) {
		if(Amount <= 0) return;
		if(Amount != Constants.UNLIMITED_AMOUNT) Amount--;
		Transform thrown = Instantiate(transform, transform.position, transform.rotation) as Transform;
		thrown.gameObject.SetActive(true);
		ExplosiveWeaponController script = thrown.GetComponent<ExplosiveWeaponController>();
		script.StartCoroutine(script.Fly(point));
	}

	IEnumerator Fly(Vector3 point) {
		// An arc at Explosive_ThrowAngle whose height is a quarter of the distance (tan 45 / 4).
		Vector3 start = transform.position;
		float height = Vector3.Distance(start, point) * Mathf.Tan(Constants.Explosive_ThrowAngle * Mathf.Deg2Rad) / 4f;
		float flight = 1f / speed;
		float time = 0f;
		while(time < flight) {
			yield return null;
			time += Time.deltaTime;
			float k = Mathf.Min(time / flight, 1f);
			transform.position = start + (point - start) * k + Vector3.up * (4f * height * k * (1f - k));
		}
		yield return new WaitForSeconds(Constants.Exposive_DelayExplosionTime - flight);
		Explode();
		Destroy(gameObject);
	}

	void Explode() {
		ArrayList roots = new ArrayList();
		foreach(Collider other in Physics.OverlapSphere(transform.position, radius)) {
			Transform root = Bullet.TargetRoot(other, target);
			if(root == null || roots.Contains(root)) continue;
			roots.Add(root);
			Hashtable message = new Hashtable();
			message.Add("explosiveType", explosiveType);
			message.Add("damage", damage);
			message.Add("distance", Vector3.Distance(transform.position, root.position));
			root.SendMessage("Event_HitBomb", message, SendMessageOptions.DontRequireReceiver);
		}
	}
}
