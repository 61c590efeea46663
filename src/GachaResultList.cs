/*
 * Builds and animates the grid of cards for a gacha result. CreateList destroys any previous cards
 * and makes one hidden card per result. It then starts a coroutine that unfreezes the GachaResult
 * panel, repositions the grid and freezes the panel again, setting CreateListFinish once the grid
 * reports done. Cards are then revealed one at a time through BeginAlphaTween or
 * BeginFlashAnimation, which call back into the GachaResult found at wake by a method name the
 * caller passes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GachaResultList : UIControllBase
{
    private GachaResult gachaResult = null;
    private UIEventTrigger back_btnMessage = null;
    private UIEventTrigger ok_btnMessage = null;
    private UICardControll[] getCard = null;
    private UIGrid offset_grid = null;
    private bool gridRepositionFinish = false;
    private bool createListFinish = false;
    private bool finishFlashAnimation = false;

    public bool CreateListFinish
    {
        get { return createListFinish; }
    }

    /// <summary>
    /// Call after awake, since offset_grid and gachaResult are set there. The array is sized to
    /// resultList, so any index later passed to the Begin methods must be below resultList.Count.
    /// </summary>
    public void CreateList(List<GachaResult.ResultData> resultList, Object prefabCard)
    {
        ClearItemAll();
        getCard = new UICardControll[resultList.Count];
        createListFinish = false;

        int index = 0;
        foreach (GachaResult.ResultData data in resultList) {
            getCard[index] = CreateCard(prefabCard);
            UIControllBase.SetParent(getCard[index].gameObject, offset_grid.gameObject);
            // Zero-padded names keep the grid's name sort in index order. Index 7 becomes
            // card_0007, which sorts before card_0010, whereas card_7 would sort after card_10.
            getCard[index].name = string.Format("card_{0:0000}", index);

            // A result is shown as the first non-null of monster, weapon or item. Monsters and
            // weapons get a level label from a trn record built from the result's fields; items
            // get no label. If all three are null, the card gets no join data.
            if (data.mstMonster != null) {
                getCard[index].LabelParam = UICardControll.LabelParamEnum.Level;
                MonsterJoin monsterJoin = new MonsterJoin() {
                    mst = data.mstMonster,
                    trn = new TrnMonster() {
                        mstId = data.mstMonster.index,
                        level = data.level,
                        awkCount = data.awakeCount,
                        awakeCount = data.awakeCount,
                        limitbreakCount = data.limitBreakCount,
                        exp = data.exp
                    }
                };
                getCard[index].monsterJoin = monsterJoin;
            } else if (data.mstWeapon != null) {
                getCard[index].LabelParam = UICardControll.LabelParamEnum.Level;
                EquipJoin equipJoin = new EquipJoin() {
                    mst = data.mstWeapon,
                    trn = new TrnEquip() {
                        mstId = data.mstWeapon.index,
                        level = data.level,
                        awkCount = data.awakeCount,
                        awakeCount = data.awakeCount,
                        limitbreakCount = data.limitBreakCount,
                        exp = data.exp
                    }
                };
                getCard[index].equipJoin = equipJoin;
            } else if (data.mstItem != null) {
                getCard[index].itemJoin = new ItemJoin() { mst = data.mstItem };
                getCard[index].LabelParam = UICardControll.LabelParamEnum.None;
            }

            getCard[index].gameObject.SetActive(false);
            index++;
        }
        refreshUIPanelStatic();
    }

    public void SetVisible(bool visible)
    {
        NGUITools.SetActive(base.gameObject, visible);
    }

    public void ClearItemAll()
    {
        if (offset_grid == null || offset_grid.transform.childCount == 0) {
            return;
        }

        List<GameObject> children = new List<GameObject>();
        for (int i = 0; i < offset_grid.transform.childCount; i++) {
            children.Add(offset_grid.transform.GetChild(i).gameObject);
        }
        // Destroy takes effect at the end of the frame, so the old cards stay grid children until
        // then. The coroutine started by CreateList waits a frame before repositioning.
        children.ForEach(obj => UnityEngine.Object.Destroy(obj));
    }

    public void refreshUIPanelStatic()
    {
        base.StartCoroutine(RepositionCoroutine());
    }

    public IEnumerator RepositionCoroutine()
    {
        // With widgetsAreStatic off, the panel picks up widget moves. It is set back on one frame
        // after the grid calls OnRepositionGrid, and the wait loop has no time limit.
        UIPanelStatic(false);
        yield return 0;
        UIReposition();
        yield return 0;
        while (!gridRepositionFinish) {
            yield return 0;
        }
        yield return 0;
        UIPanelStatic(true);
    }

    public void BeginAlphaTween(GameObject tgt, string callbackName, int index)
    {
        // Reveals the card, enables its Animator, fades its alpha to 1 over 0.5 seconds, then
        // invokes callbackName on gachaResult.
        getCard[index].gameObject.SetActive(true);
        Animator animator = getCard[index].GetComponent<Animator>();
        animator.enabled = true;
        TweenAlpha tween = TweenAlpha.Begin(getCard[index].gameObject, 0.5f, 1f);
        tween.onFinished.Add(new EventDelegate(gachaResult, callbackName));
    }

    public void BeginFlashAnimation(int index, string callbackName, bool isSkip)
    {
        // Skipping shortens the wait before the callback from 0.6 to 0.01 seconds. The sound and
        // card reveal happen at once either way.
        float wait_second;
        if (isSkip) {
            wait_second = 0.01f;
        } else {
            wait_second = 0.6f;
        }

        SystemBase<AudioManager2>.Instance.ReqSE("se_ItemGet", null);
        getCard[index].gameObject.SetActive(true);
        Animator animator = getCard[index].GetComponent<Animator>();
        animator.enabled = true;

        // SendMessage reaches every component on the GachaResult object that has a method of that
        // name.
        System.Action callback = () => {
            gachaResult.SendMessage(callbackName);
        };
        QueboxCollection.Que.Add(new QueEntity_Default(callback), wait_second, true);
    }

    private UICardControll CreateCard(Object prefabCard)
    {
        GameObject go_card = Object.Instantiate(prefabCard) as GameObject;
        // Matches the list's layer, which NGUI uses to pick the camera that draws a widget.
        go_card.layer = base.gameObject.layer;
        UICardControll card = go_card.AddComponent<UICardControll>();
        // Buttons inside the card are turned off so result cards don't react to taps.
        foreach (UIButton button in card.GetComponentsInChildren<UIButton>()) {
            button.enabled = false;
        }
        return card;
    }

    private void UIPanelStatic(bool value)
    {
        UIPanel panel = gachaResult.GetComponent<UIPanel>();
        panel.widgetsAreStatic = value;
    }

    private void UIReposition()
    {
        offset_grid.sorted = true;
        gridRepositionFinish = false;
        // The callback is set before repositionNow so the coroutine's wait loop is released when
        // the grid finishes.
        offset_grid.onReposition = OnRepositionGrid;
        offset_grid.repositionNow = true;
    }

    private void OnRepositionGrid()
    {
        gridRepositionFinish = true;
        createListFinish = true;
    }

    protected override void awakeControll()
    {
        // The scene's GachaResult receives the back and ok clicks and every card animation
        // callback.
        gachaResult = Object.FindObjectOfType<GachaResult>();
        finishFlashAnimation = false;

        Transform btn_back = this.getWidgetTransform<UIWidget>("btn_back");
        if (btn_back) {
            back_btnMessage = btn_back.gameObject.AddComponent<UIEventTrigger>();
            back_btnMessage = AddEventTrigger(btn_back.gameObject, gachaResult, "OnListBack", "onClick");
        }

        UIButton ok_btn = this.getWidgetContainer<UIButton>("ok_btn");
        if (ok_btn) {
            ok_btnMessage = ok_btn.gameObject.AddComponent<UIEventTrigger>();
            ok_btnMessage = AddEventTrigger(ok_btn.gameObject, gachaResult, "OnListOk", "onClick");
        }

        UIWidget bg = this.getWidget<UIWidget>("bg");
        if (bg) {
            // Lower NGUI depth draws first, so the wall at -10 lies beneath the bg at -1.
            bg.depth = -1;
        }

        UIWidget wall = this.getWidget<UIWidget>("wall");
        if (wall) {
            wall.depth = -10;
        }

        offset_grid = base.gameObject.GetComponentInChildren<UIGrid>();
        // Removes any children the grid already has at wake.
        ClearItemAll();
    }

    protected override void startControll()
    {
    }

    protected override void updateControll()
    {
    }

    protected override void destroyControll()
    {
    }
}
