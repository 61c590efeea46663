/*
 * Shows how many cards the player holds beyond the inventory limit, recomputed each time the
 * object is enabled.
 */
using UnityEngine;

/// <summary>
/// カード選択上限値表示
/// </summary>
public class QuestCardLimit : MonoBehaviour
{
    private UILabel mLimitNum;
    
    
    void Awake()
    {
        Transform tObj01 = transform.Find("window/card_limit_num");
        mLimitNum = tObj01.gameObject.GetComponent<UILabel>();
    }

    void OnEnable()
    {
        UserProfile userProfile = ParameterUserProfile.OwnerProfile;
        int limitNum = userProfile.maxInventory;
        int totalCard = JsonData_TrnMonster.GetAll().Count;
        // A limit of 100 with 105 cards shows 5; at or under the limit the label keeps its old
        // text.
        if (limitNum < totalCard)
        {
            mLimitNum.text = (totalCard - limitNum).ToString();
        }
    }
    
    void Update()
    {
        
    }
}
