/*
 * Scrolls a character renderer's textures through a MaterialPropertyBlock, so its shared materials
 * are left uninstanced. Awake copies body and edge colours, and a weapon colour and textures, from
 * materials whose names contain given substrings. Update advances a time counter scaled by the
 * battle hit-slow rate, rebuilds the block with those values plus four wrapped offsets, and
 * applies it. SetPropertyBlock swaps in a block whose values Update then carries forward.
 */
using UnityEngine;

public class CharacterUVScroll : MonoBehaviour {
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
		// Uses the first Renderer found on this object or its children.
		myRenderer = gameObject.transform.GetComponentInChildren<Renderer>();

		// Reading .sharedMaterials leaves the shared materials uninstanced.
		foreach(Material m in myRenderer.sharedMaterials) {
			if( m.name.Contains("body00") )
			{
				Color BodyColor = m.GetColor("_BodyColor");
				Color EdgeColor = m.GetColor("_EdgeColor");
				mpb.AddColor("_BodyColor", BodyColor);
				mpb.AddColor("_EdgeColor", EdgeColor);
			}
			else if( m.name.Contains("weapon00") )
			{
				Color Color = m.GetColor("_Color");
				Texture MainTex = m.GetTexture("_MainTex");
				Texture SubTex = m.GetTexture("_SubTex");
				mpb.AddColor("_Color", Color);
				mpb.AddTexture("_MainTex", MainTex);
				if ( SubTex ) { mpb.AddTexture("_SubTex", SubTex); }
			}
		}

	}

	void Update () {

		// 0.05 applies when there is no battle system or hit slow is disabled.
		float scrollSpeed = 0.05f;
		if (SystemBase<BattleSystem>.Instance && isEnableHitSlow) {
			scrollSpeed = SystemBase<BattleSystem>.Instance.getHitSlowRate();
		}
		timeCount += Time.deltaTime * scrollSpeed;
		// Resets the counter just below float max so it cannot grow unbounded.
		timeCount = (timeCount > 3.4028235e+37f)? 0.0f : timeCount;
		
		// Stored values are read back here because Clear below discards everything in the block.
		Color BodyColor	= (Color)mpb.GetVector ("_BodyColor");
		Color EdgeColor	= (Color)mpb.GetVector ("_EdgeColor");
		Color Color		= (Color)mpb.GetVector ("_Color");
		Texture MainTex	= mpb.GetTexture ("_MainTex");
		Texture SubTex	= mpb.GetTexture ("_SubTex");
		mpb.Clear ();

		// The remainder keeps offsets below 1, e.g. 2.5 * 0.5 = 1.25 gives 0.25; C# keeps the
		// dividend's sign, so negative speeds give values in (-1, 0].
		float offsetU1 = ((timeCount * scrollSpeedX) % 1);
		float offsetV1 = ((timeCount * scrollSpeedY) % 1);
		float offsetU2 = ((timeCount * scrollSpeedSubX) % 1);
		float offsetV2 = ((timeCount * scrollSpeedSubY) % 1);

		mpb.AddColor ("_BodyColor", BodyColor);
		mpb.AddColor ("_EdgeColor", EdgeColor);
		mpb.AddColor ("_Color", Color);
		if ( MainTex ) { mpb.AddTexture ("_MainTex", MainTex); }
		if ( SubTex  ) { mpb.AddTexture ("_SubTex",  SubTex); }
		mpb.AddFloat ("_MainSpeed_U", offsetU1);
		mpb.AddFloat ("_MainSpeed_V", offsetV1);
		mpb.AddFloat ("_SubSpeed_U", offsetU2);
		mpb.AddFloat ("_SubSpeed_V", offsetV2);

		myRenderer.SetPropertyBlock (mpb);
	}

	public void SetPropertyBlock( MaterialPropertyBlock set_pb ) {
		// The next Update reads its colours and textures from this block.
		mpb = set_pb;
	}
}
