/*
 * Loads AttackMenusetting; its getApiName override just returns the base name.
 */
using UnityEngine;
using LitJson;

public class LoadJsons_AttackMenusetting : ILoadJsonUserDefault<AttackMenusetting>
{

    public override string getApiName ()
    {
        return base.getApiName ();
    }

}
