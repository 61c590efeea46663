/*
 * Scrolls four UV offsets on a gimmick's material each frame, at rate 0.05 or the battle hit-slow
 * rate when enabled.
 */
using UnityEngine;

public class GimmickUVScroll : MonoBehaviour {
	public float timeCount;
	public bool isEnableHitSlow = true;
	public float scrollSpeedX = 1.0f;
	public float scrollSpeedY = 1.0f;
	public float scrollSpeedSubX = 1.0f;
	public float scrollSpeedSubY = 1.0f;
	private Renderer myRenderer;

	void Awake()
	{
		// Uses the first Renderer found on this object or its children.
		myRenderer = gameObject.transform.GetComponentInChildren<Renderer>();
	}

	void Update () {
		float scrollSpeed = 0.05f;
		if (SystemBase<BattleSystem>.Instance && isEnableHitSlow) {
			scrollSpeed = SystemBase<BattleSystem>.Instance.getHitSlowRate();
		}
		timeCount += Time.deltaTime * scrollSpeed;
		// Resets the counter just below float max; the remainder below keeps each offset under 1
		// for non-negative speeds.
		timeCount = (timeCount > 3.4028235e+37f)? 0.0f : timeCount;
		
		float offsetU1 = ((timeCount * scrollSpeedX) % 1);
		float offsetV1 = ((timeCount * scrollSpeedY) % 1);
		float offsetU2 = ((timeCount * scrollSpeedSubX) % 1);
		float offsetV2 = ((timeCount * scrollSpeedSubY) % 1);

		// Writing sharedMaterial changes the one material asset, so every renderer using it
		// scrolls in step.
		myRenderer.sharedMaterial.SetFloat( "_MainSpeed_U", offsetU1 );
		myRenderer.sharedMaterial.SetFloat( "_MainSpeed_V", offsetV1 );
		myRenderer.sharedMaterial.SetFloat( "_SubSpeed_U", offsetU2 );
		myRenderer.sharedMaterial.SetFloat( "_SubSpeed_V", offsetV2 );
	}
}
