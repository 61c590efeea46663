/*
 * Applies per-frame wall color and visibility requests through a MaterialPropertyBlock. Each
 * Update first turns the one-frame mbVisible and mbTrans flags into renderer state, alpha and
 * render queue, then pushes _Color and _AddColor. Both passes reset their requests, so callers
 * must repeat them every frame to keep an effect.
 */
using UnityEngine;
using System.Collections.Generic;

public class WallColorAnim : MonoBehaviour {

	public static readonly int mRenderQueueOpa   = 2000;
	public static readonly int mRenderQueueTrans = 3001;
	private static readonly Color BASE_ADDCOLOR = new Color (0, 0, 0, 0);
	private bool   mbRewriteColor = false;
	private Color  mColor         = UnityEngine.Color.white;
	public bool   mbTrans        = false;
	public bool   mbVisible      = true;
	private Color  mAddColor      = BASE_ADDCOLOR;
	private Color  mRewriteColor  = UnityEngine.Color.white;

	private void Start()
	{
	}
	
	private void Update()
	{
		fromCameraWallThrough ();
		colorUpdate ();
	}

	private void paramClear()
	{
		mbVisible  = true;
		mbTrans    = false;
	}

	private void fromCameraWallThrough()
	{
		// A pending rewrite skips this pass, so mbVisible and mbTrans survive to the next frame; a
		// missing MeshCollider also returns before they are cleared.
		if (mbRewriteColor) {
			return;
		}
		if (renderer == null) {
			paramClear();
			return;
		}
		renderer.enabled = true;

		MeshCollider mc = GetComponent<MeshCollider> ();
		if (mc == null) {
			Debug.LogError("WallColorAnim : Mesh Collider is not found...");
			return;
		}

		mColor.a = 1.0f;
		int renderQueue = mRenderQueueOpa;
		if (!mbVisible) {
			renderer.enabled = false;
		}
		if(mbTrans) {
			StageGimmick g = transform.parent.GetComponent<StageGimmick>();
			if(g) {
				mColor.a = g.mInvisibleAlpha;
			}else {
				mColor.a = 0.3f;
			}
			renderQueue = mRenderQueueTrans;
		}

		renderer.material.renderQueue = renderQueue;
		paramClear ();
	}

	private void colorUpdate()
	{
		MaterialPropertyBlock mpb = new MaterialPropertyBlock (); 
		if (mbRewriteColor) {
			mpb.AddColor ("_Color", mRewriteColor);
		} else {
			mpb.AddColor ("_Color", mColor);
		}

		mpb.AddVector ("_AddColor", mAddColor);
		if (renderer != null) {
			renderer.SetPropertyBlock (mpb);
		}
		mAddColor = BASE_ADDCOLOR;
		mbRewriteColor = false;
	}

	public void addColorRequest( Color col )
	{
		mAddColor = col;
	}

	public void addColorEffectCall(float leaptime)
	{
		Dictionary<string ,GimmickColorSetting> gcg  = GimmickColorSetting.GetAll ();

		//本体
		string modelName = gameObject.name;
		if (modelName.Contains ("obj")) {
			return;
		}
			// Throws when the name has fewer than 12 characters or the prefix is not a settings
			// key. Example: colorR 200 with leaptime 0.5 gives an added red byte of 100, and Lerp
			// clamps leaptime to 0..1.
			modelName = modelName.Substring(0, 12);
			GimmickColorSetting gc = gcg [modelName];

		if(gc != null) {
			mAddColor =  new Color32 ((byte)Mathf.Lerp (0f, gc.colorR, leaptime), (byte)Mathf.Lerp (0f, gc.colorG, leaptime), (byte)Mathf.Lerp (0f, gc.colorB, leaptime), 0);
		}
	}

	public void rewriteColorRequest( Color col )
	{
		mRewriteColor  = col;
		if (col.a < 1) {
			renderer.material.renderQueue = mRenderQueueTrans;
		} else {
			renderer.material.renderQueue = mRenderQueueOpa;
		}
		mbRewriteColor = true;
	}
}
