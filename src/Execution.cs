using UnityEngine;

/// <summary>
/// An execution panel of the monster menus (strengthening, evolution, sale); MonsterMenuRoot keeps up to
/// three of them.
/// </summary>
public class Execution : UIControllBase
{
}
