/*
 * Stores what the card-acquisition screen should show. Each constructor takes one kind of data
 * (monster, weapon or item), a new flag and an action, and appends a callback that copies them
 * into the GetCard singleton. The copy happens only when that callback runs, not at construction,
 * so the singleton must exist by then. Each overload writes only its own data field and leaves the
 * other two as they were.
 */
using UnityEngine;
using System;

/// initialize loop
public class LLState_GetCard : LLState_Base<GetCard>
{
    public LLState_GetCard(MstMonster MonsterData, bool NewFlag, global::System.Action PushOK )
    {
        Debug.Log("LLState_GetCard : construct {0}, {1} --------------------------", MonsterData.name, NewFlag);
        // The += adds this setup to whatever the callback already holds instead of replacing it.
        this.callback += () =>
        {
            Debug.Log("LLState_GetCard : callback");
            LocationEntityBase<GetCard>.getInstance().mMonsterData = MonsterData;
            LocationEntityBase<GetCard>.getInstance().mNewFlag = NewFlag;
            LocationEntityBase<GetCard>.getInstance().mPushOK = PushOK;
        };
    }

    public LLState_GetCard(WeaponData WeaponData, bool NewFlag, global::System.Action PushOK)
    {
        Debug.Log("LLState_GetCard : construct {0}, {1} --------------------------", WeaponData.name, NewFlag);
        this.callback += () =>
        {
            Debug.Log("LLState_GetCard : callback");
            LocationEntityBase<GetCard>.getInstance().mWeaponData = WeaponData;
            LocationEntityBase<GetCard>.getInstance().mNewFlag = NewFlag;
            LocationEntityBase<GetCard>.getInstance().mPushOK = PushOK;
        };
    }

    public LLState_GetCard(ItemData ItemData, bool NewFlag, global::System.Action PushOK)
    {
        Debug.Log("LLState_GetCard : construct {0}, {1} --------------------------", ItemData.name, NewFlag);
        this.callback += () =>
        {
            Debug.Log("LLState_GetCard : callback");
            LocationEntityBase<GetCard>.getInstance().mItemData = ItemData;
            LocationEntityBase<GetCard>.getInstance().mNewFlag = NewFlag;
            LocationEntityBase<GetCard>.getInstance().mPushOK = PushOK;
        };
    }
}
