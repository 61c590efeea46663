/*
 * Scrolls an effect's main texture offset each physics step, at rate 1 or the battle hit-slow rate
 * when enabled; renderer.material gives this object its own material copy.
 */
using UnityEngine;

public class EffectUVScroll : MonoBehaviour {
	public float scrollSpeedX = 0.0f;
	public float scrollSpeedY = 0.0f;
	public float timeCount=0.0f;
	public bool  isEnableHitSlow = true;

	void FixedUpdate ()
	{
		float scrollSpeed = 1;
		if (SystemBase<BattleSystem>.Instance && isEnableHitSlow) {
			scrollSpeed = SystemBase<BattleSystem>.Instance.getHitSlowRate();
		}
		timeCount += Time.deltaTime * scrollSpeed;
		timeCount = (timeCount > 3.4028235e+37f)? 0.0f : timeCount;

		float offsetU = ((timeCount * scrollSpeedX) % 1);
		float offsetV = ((timeCount * scrollSpeedY) % 1);
		this.renderer.material.mainTextureOffset = new Vector2 (offsetU, offsetV);
	}
}
