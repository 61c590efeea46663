using UnityEngine;

/// <summary>
/// Slot of a card grid that holds one card: the monster, equipment or item it stands for and the card
/// control that draws it. Setting a join hands it on to the card, which redraws itself.
/// </summary>
public class CardObjBase : ItemObjBase
{
	private MonsterJoin _monsterJoin;
	private EquipJoin _equipJoin;
	private ItemJoin _itemJoin;
	private UICardControll _uiCardControll;

	public UICardControll uiCardControll
	{
		get { return _uiCardControll; }
		set
		{
			_uiCardControll = value;
			if (_uiCardControll != null)
			{
				UIControllBase.SetParent(_uiCardControll.gameObject, gameObject);
				if (_monsterJoin != null) _uiCardControll.monsterJoin = _monsterJoin;
				if (_equipJoin != null) _uiCardControll.equipJoin = _equipJoin;
				if (_itemJoin != null) _uiCardControll.itemJoin = _itemJoin;
			}
		}
	}

	public MonsterJoin monsterJoin
	{
		get { return _monsterJoin; }
		set { _monsterJoin = value; if (_uiCardControll != null) _uiCardControll.monsterJoin = value; }
	}

	public EquipJoin equipJoin
	{
		get { return _equipJoin; }
		set { _equipJoin = value; if (_uiCardControll != null) _uiCardControll.equipJoin = value; }
	}

	public ItemJoin itemJoin
	{
		get { return _itemJoin; }
		set { _itemJoin = value; if (_uiCardControll != null) _uiCardControll.itemJoin = value; }
	}
}
