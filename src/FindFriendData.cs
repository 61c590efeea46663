/*
 * Carries a found friend's combat stats and up to two weapons. The raw weapon JSON is stored
 * through setters that turn the JSON null marker or an empty string into null. Each weaponset
 * property builds a WeaponSetting from that JSON on first read and caches it.
 */
using UnityEngine;
using System;
using LitJson;

[System.Serializable]
public class FindFriendData : UserProfileBase
{
    #region player data            
    public int hitpoint {
        get;
        set;
    }
    public int attack {
        get;
        set;
    }
    public int addAttack {
        get;
        set;
    }
    public int addRecovery {
        get;
        set;
    }
    public int addSpeed {
        get;
        set;
    }
    public int speed {
        get;
        set;
    }

	JsonData _weapon;
    public JsonData weapon
    {
        get
        {
            return _weapon;
        }
        set
        {
            // A value whose text equals LoaderSetting_Method.JSON_NULL_PARAM or is empty counts as
            // no weapon, so weaponset stays null.
            if (value.ToString() == LoaderSetting_Method.JSON_NULL_PARAM || value.ToString() == string.Empty)
            {
                _weapon = null;
            }
            else
            {
                _weapon = value;
            }
        }
    }

    WeaponSetting mWeaponType;
    public WeaponSetting weaponset
    {
        get 
        {
            // Built once and cached: assigning weapon again later does not rebuild it. Setting
            // weaponset to null makes the next read rebuild from the current JSON.
            if (mWeaponType == null && _weapon != null)
            {
                mWeaponType = new WeaponSetting(_weapon);
            }

            return mWeaponType;
        }
        set
        {
            mWeaponType = value;
        }
    }

    JsonData _weapon2;
    public JsonData weapon2
    {
        get
        {
            return _weapon2;
        }
        set
        {
            if (value.ToString() == LoaderSetting_Method.JSON_NULL_PARAM || value.ToString() == string.Empty)
            {
                _weapon2 = null;
            }
            else
            {
                _weapon2 = value;
            }
        }
    }

    WeaponSetting mWeaponType2;
    public WeaponSetting weaponset2
    {
        get 
        {
            // Same lazy, cached construction as weaponset, reading weapon2 instead.
            if (mWeaponType2 == null && _weapon2 != null)
            {
                mWeaponType2 = new WeaponSetting(_weapon2);
            }

            return mWeaponType2;
        }
        set
        {
            mWeaponType2 = value;
        }
    }
    #endregion
}
