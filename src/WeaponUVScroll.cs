/*
 * Scrolls a weapon renderer's textures through a MaterialPropertyBlock. Awake copies the colour
 * and textures from the renderer's material into the block. Each Update advances a time counter
 * scaled by the battle hit-slow rate, rebuilds the block with the stored values plus four wrapped
 * UV offsets, and applies it. SetPropertyBlock replaces the block that Update carries forward.
 */
using UnityEngine;

public class WeaponUVScroll : MonoBehaviour {
	public float timeCount;
	public bool isEnableHitSlow = true;
	public float scrollSpeedX = 1.0f;
	public float scrollSpeedY = 1.0f;
	public float scrollSpeedSubX = 1.0f;
	public float scrollSpeedSubY = 1.0f;

	private MaterialPropertyBlock mpb;
	private Renderer myRenderer;

	void Awake()
	{
		mpb = new MaterialPropertyBlock();
		myRenderer = gameObject.transform.GetComponentInChildren<Renderer>();

		// Reading .material creates a per-renderer copy of the material, unlike .sharedMaterials.
		Color Color			= myRenderer.material.GetColor("_Color");
		Texture MainTex	= myRenderer.material.GetTexture("_MainTex");
		Texture SubTex	= myRenderer.material.GetTexture("_SubTex");
		mpb.AddColor("_Color", Color);
		mpb.AddTexture("_MainTex", MainTex);
		if (SubTex != null) {
			mpb.AddTexture("_SubTex", SubTex);
		}
	}

	void Update () {
		// 0.05 applies when there is no battle system or hit slow is disabled.
		float scrollSpeed = 0.05f;
		if (SystemBase<BattleSystem>.Instance && isEnableHitSlow) {
			scrollSpeed = SystemBase<BattleSystem>.Instance.getHitSlowRate();
		}
		timeCount += Time.deltaTime * scrollSpeed;
		timeCount = (timeCount > 3.4028235e+37f)? 0.0f : timeCount;
		
		// Values are read back before Clear, which empties the block.
		Color Color		= (Color)mpb.GetVector ("_Color");
		Texture MainTex	= mpb.GetTexture ("_MainTex");
		Texture SubTex	= mpb.GetTexture ("_SubTex");
		mpb.Clear ();

		// For example, timeCount 2.5 at speed 0.5 gives 1.25, wrapped to 0.25.
		float offsetU1 = ((timeCount * scrollSpeedX) % 1);
		float offsetV1 = ((timeCount * scrollSpeedY) % 1);
		float offsetU2 = ((timeCount * scrollSpeedSubX) % 1);
		float offsetV2 = ((timeCount * scrollSpeedSubY) % 1);

		mpb.AddColor ("_Color", Color);
		// Unlike CharacterUVScroll, the main texture is added back with no null check.
		mpb.AddTexture ("_MainTex", MainTex);
		if (SubTex != null) {
			mpb.AddTexture ("_SubTex",  SubTex);
		}
		mpb.AddFloat ("_MainSpeed_U", offsetU1);
		mpb.AddFloat ("_MainSpeed_V", offsetV1);
		mpb.AddFloat ("_SubSpeed_U", offsetU2);
		mpb.AddFloat ("_SubSpeed_V", offsetV2);

		myRenderer.SetPropertyBlock (mpb);
	}

	public void SetPropertyBlock( MaterialPropertyBlock set_pb ) {
		// The next Update reads its colour and textures from this block.
		mpb = set_pb;
	}
}
