/*
 * Declares no members; all behavior is inherited from SelectCardBase.
 */
using UnityEngine;

public class MonsterHenseiSelectCard : SelectCardBase
{
}
