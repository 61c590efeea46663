using UnityEngine;

/// <summary>
/// One effect instance made by EffectControlSystem: the effect prefab placed on its target,
/// registered under its owner's name. "Infinite" effects stay until they are removed; the others
/// ("Joint" …) end after their play time. Time follows the battle's hit slow unless EnableHitSlow is off.
/// </summary>
public class AppParticleController : BattleEffect
{
	/// <summary>Effects loop until removed</summary>
	public const string TYPE_INFINITE = "Infinite";
	/// <summary>Play time of an effect that is not Infinite (seconds at speed 1)</summary>
	public const float PLAY_TIME = 2.0f;

	/// <summary>Play speed</summary>
	public float Speed = 1.0f;
	/// <summary>Play type ("Infinite", "Joint" …)</summary>
	public string mTypeName;
	/// <summary>Time played so far</summary>
	public float mTime;

	public static AppParticleController View(GameObject owner, string name, string typename)
	{
		return View(owner, owner, name, typename, Vector3.zero, Vector3.zero);
	}

	public static AppParticleController View(GameObject owner, GameObject target, string name, string typename)
	{
		return View(owner, target, name, typename, Vector3.zero, Vector3.zero);
	}

	public static AppParticleController View(GameObject owner, string name, string typename, Vector3 ofsPosition, Vector3 ofsRotation)
	{
		return View(owner, owner, name, typename, ofsPosition, ofsRotation);
	}

	/// <summary>Makes the effect name under target (offset by ofsPosition/ofsRotation) and registers it for owner.</summary>
	public static AppParticleController View(GameObject owner, GameObject target, string name, string typename, Vector3 ofsPosition, Vector3 ofsRotation)
	{
		GameObject prefab = FactoryPrefab.Load<GameObject>("Effect/" + name);
		GameObject obj = prefab != null ? (GameObject)Object.Instantiate(prefab) : new GameObject();
		obj.name = name;
		if (target != null)
		{
			obj.transform.parent = target.transform;
			obj.transform.localPosition = ofsPosition;
			obj.transform.localRotation = Quaternion.Euler(ofsRotation);
		}
		else
		{
			obj.transform.position = ofsPosition;
			obj.transform.rotation = Quaternion.Euler(ofsRotation);
		}
		AppParticleController eft = obj.GetComponent<AppParticleController>();
		if (eft == null) eft = obj.AddComponent<AppParticleController>();
		eft.mTypeName = typename;
		SystemBase<EffectControlSystem>.Instance.AddEft(owner != null ? owner.name : string.Empty, name, eft);
		return eft;
	}

	void Update()
	{
		float rate = (EnableHitSlow && SystemBase<BattleSystem>.Instance != null) ? SystemBase<BattleSystem>.Instance.getHitSlowRate() : 1.0f;
		mTime += Time.deltaTime * Speed * rate;
		if (mTypeName != TYPE_INFINITE && mTime >= PLAY_TIME)
		{
			Destroy(gameObject);
		}
	}

	/// <summary>Removing the controller (EffectControlSystem.RemoveEft) removes the effect object too.</summary>
	void OnDestroy()
	{
		if (gameObject != null) Destroy(gameObject);
	}
}
