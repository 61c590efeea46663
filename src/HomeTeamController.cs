using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Team page of the home screen: one HomeTeamCard per slot of the owner's main deck, in slot
/// order, and the leader's card (HomeCharacterController). Asks for the decks when nobody has yet,
/// then waits for them and the owned monsters.
/// </summary>
public class HomeTeamController : UIControllBase
{
	static HomeTeamController mInstance = null;
	public static HomeTeamController getInstance()
	{
		return mInstance;
	}

	protected override void awakeControll()
	{
		mInstance = this;
	}

	protected override void destroyControll()
	{
		if (mInstance == this)
		{
			mInstance = null;
		}
	}

	bool isInitialize;

	/// <summary>Once shown, each return to home shows the team anew (as the leader's card does).</summary>
	void OnEnable()
	{
		if (isInitialize)
		{
			StopCoroutine("ViewReflesh");
			StartCoroutine("ViewReflesh");
		}
	}

	public void InitViewReflesh()
	{
		isInitialize = true;
		if (ILoadJsonUserNlib<JsonData_GetDeckDataAll, DeckData>.GetInstance() == null)
		{
			gameObject.AddComponent<LoadJsons_GetDeckDataAll>();
		}
		StopCoroutine("ViewReflesh");
		StartCoroutine("ViewReflesh");
		if (HomeCharacterController.getInstance() != null)
		{
			HomeCharacterController.getInstance().InitViewReflesh();
		}
	}

	IEnumerator ViewReflesh()
	{
		while (ILoadJsonUserNlib<JsonData_GetDeckDataAll, DeckData>.GetInstance() == null
			|| ILoadJsonUserNlib<JsonData_GetDeckDataAll, DeckData>.GetInstance().isLoaded() == false
			|| MonsterManager.isProgressFinish() == false)
		{
			yield return null;
		}

		HomeTeamCard[] cards = GetComponentsInChildren<HomeTeamCard>(true);
		List<DeckData> decks = UtilityGame.GetUseDeckList();
		UserProfile profile = ParameterUserProfile.OwnerProfile;
		DeckData deck = decks.Find(c => c.deckId == profile.mainDeckId);
		if (deck == null && decks.Count > 0)
		{
			deck = decks[0];
		}

		MonsterJoin[] having = MonsterManager.JoinOfHaving().Where(c => c.trn != null).ToArray();
		for (int i = 0; i < cards.Length; i++)
		{
			int id = (deck != null && i < deck.deckDataList.Length) ? deck.deckDataList[i] : 0;
			MonsterJoin mj = System.Array.Find(having, c => c.trn.userInventoryId == id);
			if (id == 0 || mj == null)
			{
				cards[i].SetView(false);
				continue;
			}
			cards[i].SetView(true);
			cards[i].SetUnitData(mj);
			SetPicture(cards[i], mj);
		}
	}

	/// <summary>The card picture comes when its asset bundle has loaded.</summary>
	void SetPicture(HomeTeamCard card, MonsterJoin mj)
	{
		CardResManager res = SystemBase<CardResManager>.Instance;
		if (res == null)
		{
			return;
		}
		int idx = int.Parse(mj.mst.index);
		res.LoadAsyncAssetBundle(idx, () =>
		{
			string sprite;
			UIAtlas atlas = res.GetAtlas(idx, out sprite);
			card.SetUnitPicture(mj, atlas, sprite);
		});
	}
}
