/*
 * Spawns floating buff and debuff text above battle characters. SetupEffectText caches a hidden
 * child named followEffect as a template. createTextEffect clones that template under this object,
 * picks a sprite from the eEftText value, claims one of five stacking slots on the character, and
 * attaches a world-to-screen follower that tracks the character through the current battle camera.
 * A coroutine then waits out the delay, plays the in and out animations, destroys the clone and
 * frees the slot. SetupEffectText has to run first, otherwise createTextEffect creates nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EffectTextController : SystemBase<EffectTextController> {

    [SerializeField]
    const float DispHeight = 2.5f;  //表示の高さ


    class EffectData
    {
        public eTextEftType type = eTextEftType.UP;
        public string text = string.Empty;
    };

    /// <summary>
    /// バフ表記の波からパターンを定義,useNum番目に評するEFTを示す
    /// </summary>
    public enum eEftText
    {
        /// <summary>
        /// The numeric value of each member selects the sprite. createTextEffect formats it with
        /// two digits, so ATK_UP (1) uses skill_effect_txt_01 and PROTECT_BUFF (50) uses
        /// skill_effect_txt_50.
        /// </summary>
        INVALID = 0,
        ATK_UP ,
        ATK_DOWN,
        SPD_UP,
        SPD_DOWN,
        KNOCK_UP,
        KNOCKBACK_DOWN,
        BREAK_QUK,
        SLIP_DMG,
        SLOW,
        DMG_CUT,
        NO_EFT,
        EXTEND_1,
        EXTEND_2,
        EXTEND_3,
        EXTEND_0,
        TURN_CUT,
        HATE,
        TURN_ADD,
        FREEZE,
        AREA_UP,
        AREA_DOWN,
        KNOCK_DOWN,
        GHL_AST_UP,
        INV_AST_UP,
        LIFE_UP,
        LIFE_DOWN,
        VITALITY,
        CLEAR_DEBUFF,
        CLEAR_BUFF,
        SLIP_DAMAGE,
        REGENE_HEAL,
        INVALID_PIERCE,
        ARMOR_PIERCING,
        CRUCIFIXION,
        SKILL_SEAL,
        REVIVE,
        AVOID,
        PAIN,
        QUICK,
        EXTEND_UPHOLD,
        EXTEND_DOWNHOLD,
        WALLATK_RNGUP,
        WALLATK_RNGDOWN,
        EXTEND_M2,
        EXTEND_M3,
        DEBUFF_VITALITY,
        ENDURE,
        RCGAUGE_UP,
        RCGAUGE_DOWN,
        PROTECT_BUFF,
    }

    public enum eTextEftType
    {
        UP,
        DOWN,
    }

	/// <summary>
	/// Sets defaults for the serialized fields, which values saved on the component in the
	/// inspector replace when Unity deserializes it. The dictionary maps each direction to a label
	/// name.
	/// </summary>
	public EffectTextController(){
        dispTime = 1.4f;
	AddHeight = 0.15f;
        Dictionary<EffectTextController.eTextEftType, string> dict = new Dictionary<EffectTextController.eTextEftType, string>();
        dict.Add(eTextEftType.UP, "UP_Label");
        dict.Add(eTextEftType.DOWN, "Down_Label");
        mTextEftDict = dict;
	}

    void Awake()
    {
    }

	void Start ()
    {
    }
	
	void Update ()
    {
    }


    /// <summary>
    /// Source for every clone. SetupEffectText sets it once and keeps it inactive so the template
    /// itself never shows.
    /// </summary>
    GameObject mOriginalObject = null;

    /// <summary>
    /// 呼び出した時点で表示する為のオブジェクトを生成する
    /// </summary>
    public void SetupEffectText()
    {
        // Only the first call searches; later calls keep the cached template.
        if (mOriginalObject == null)
        {
            var originalObj = transform.FindChild("followEffect").gameObject;
            if (originalObj)
            {
                mOriginalObject = originalObj;
                // Deactivated so the template stays hidden; each clone is activated separately in
                // createTextEffect.
                originalObj.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Seconds the text stays up between the in and out animations, passed to TextEffectiveAction
    /// as alivetime.
    /// </summary>
    [SerializeField]
    float dispTime;

    /// <summary>
    /// Screen offset per stacking slot; slot i is raised by AddHeight * i.
    /// </summary>
    [SerializeField]
    float AddHeight;

    Dictionary<eTextEftType, string> mTextEftDict;


    /// <summary>
    /// エフェクトの表示生成
    /// </summary>
    /// <param name="chr"></param>
    /// <param name="effecttext"></param>
    /// <param name="delaytime"></param>
    /// <param name="dispheight"></param>
	public void createTextEffect(AppCharacter chr, eEftText effecttext, float delaytime = 0f, float dispheight = DispHeight)
    {
        // Null and dead characters get no text, so no slot is claimed for them.
        if (chr == null)
        {
            return;
        }

        if (chr.isDead())
        {
            return;
        }

        GameObject createObj = null;
        // Without a cached template, because SetupEffectText has not run or found no child, the
        // call does nothing.
        if (mOriginalObject)
        {
            // The clone is parented under this controller and named after the character.
            createObj = FactoryPrefab.Create(mOriginalObject, transform, chr.name);
            createObj.layer = mOriginalObject.layer;

            if (createObj)
            {
                createObj.SetActive(true);
                var sprite = createObj.transform.FindChild("text_announce").GetComponent<UISprite>();
                if (sprite)
                {
                    sprite.spriteName = string.Format("skill_effect_txt_{0:00}",(int)effecttext);

                    // 移動先の座標決定
                    float offsetHeight = 0f;
                    // Slots are the first five of the character's EffectTextDispUsePos flags, and
                    // the first free one wins. With slots 0 and 1 busy, slot 2 is taken and the
                    // text is raised by 0.15 * 2 = 0.3 at default settings.
                    int usePosNum = -1;
                    for (int i = 0; i < 5; i++)
                    {
                        if (!chr.EffectTextDispUsePos[i])
                        {
                            offsetHeight = AddHeight * i;
                            chr.EffectTextDispUsePos[i] = true;
                            usePosNum = i;
                            break;
                        }
                    }
                    // When all five slots are busy the text overlaps slot 0 with no extra offset.
                    if (usePosNum == -1)
                    {
                        usePosNum = 0;
                        chr.EffectTextDispUsePos[0] = true;
                    }

                    // dispheight lifts the anchor in world space above the character, while
                    // offsetHeight adds the slot offset. The camera is fetched through a delegate
                    // so whichever battle camera is current gets used.
                    createObj.gameObject.AddComponent<ACIWorldToScreen>()
                    .setTargetObject(chr.gameObject)
                    .setTargetCamera(() => SystemBase<BattleCameraSystem>.Instance.GetCurrentCamera())
                    .setOffsetPosition_3D(new Vector3(0.0f, dispheight, 0.0f))
                    .setOffsetPosition(new Vector3(0.0f, offsetHeight, 0.0f))
                    .setCamOffset(new Vector3(0.0f, 0.0f, 0))
                    .toActionOfIn();
                    // The coroutine runs on this controller and releases the slot it was given
                    // when it finishes.
                    StartCoroutine(TextEffectiveAction(sprite.gameObject, dispTime, chr, usePosNum, delaytime));
                }
            }
            else
            {
                Debug.LogError("missing : EffectTextContoller , CreatePrefabError!!");
            }
        }
    }


    /// <summary>
    /// エフェクトの動作
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="alivetime"></param>
    /// <param name="chr"></param>
    /// <param name="usePosNum"></param>
    /// <param name="delaytime"></param>
    IEnumerator TextEffectiveAction(GameObject obj, float alivetime, AppCharacter chr, int usePosNum, float delaytime = 0f)
    {
        // The sprite's parent is the clone made in createTextEffect; its Animator plays the
        // animations and it is the object destroyed at the end.
        GameObject parent = obj.transform.parent.gameObject;
        // Hidden during the optional delay so the text appears only after delaytime seconds.
        obj.SetActive(false);
        if (delaytime > 0f){
            yield return new WaitForSeconds(delaytime);
        }
        obj.SetActive(true);
        Animator anim = parent.GetComponent<Animator>();
        if(anim)
        {
            anim.Play("follow_effect_in");
        }
        // Total lifetime is delaytime + alivetime + 1 second, so with default settings and no
        // delay it is 0 + 1.4 + 1 = 2.4 seconds.
        yield return new WaitForSeconds(alivetime);
        if (anim)
        {
            anim.Play("follow_effect_out");
        }
        yield return new WaitForSeconds(1);
        Destroy(parent);
        // Freeing the flag lets a later text on this character reuse this height.
        chr.EffectTextDispUsePos[usePosNum] = false;
        yield break;
    }
}
