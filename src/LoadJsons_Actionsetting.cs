/*
 * Loads Actionsetting through ILoadJsonUserDefault, adding no behavior of its own.
 */
using UnityEngine;
using LitJson;

public class LoadJsons_Actionsetting : ILoadJsonUserDefault<Actionsetting>
{
    #region implemented abstract members of 
    #endregion
}
