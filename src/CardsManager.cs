using System;
using UnityEngine;

/// <summary>
/// The collectable cards. The number of copies of card n (1..NUM_CARDS) is kept under the secure
/// key "CCard"+n, the key IDCloudManager syncs. Each card's bonus is set in the Inspector.
/// </summary>
public class CardsManager : TSingleton<CardsManager>
{
	public const int NUM_CARDS = 24;

	public enum ECardType
	{
		NONE = 0,
		STAR_DOUBLER,
		EXTRA_LASER,
		EXTRA_ENERGY_SHIELD,
		EXTRA_MEGA_BOMB,
		EXTRA_FIRERATE,
	}

	[Serializable]
	public class CardData
	{
		public int			_Nr;		// 1..NUM_CARDS
		public string		_Name;
		public ECardType	_Type;

		public string Key	{ get { return "CCard" + _Nr; } }

		public int NumCollected	{ get { return PlayerPrefsWrapper.GetIntSecure(Key, 0); } }
	}

	public static event Action<CardData>	EventCollectedCard;
	public static event Action<CardData>	EventNewCardFromCloud;
	public static event Action				EventStartShowingCollectedCard;
	public static event Action				EventShowingCollectedCardCompleted;

	public CardData[]	_Cards = DefaultCards();

	public bool HasCollectedAnyCard
	{
		get
		{
			for (int i = 1; i <= NUM_CARDS; ++i)
				if (PlayerPrefsWrapper.GetIntSecure("CCard" + i, 0) > 0) return true;
			return false;
		}
	}

	/// <summary>
	/// True once every card of the set is collected.
	/// </summary>
	public bool LastCardCollected
	{
		get
		{
			for (int i = 1; i <= NUM_CARDS; ++i)
				if (PlayerPrefsWrapper.GetIntSecure("CCard" + i, 0) == 0) return false;
			return true;
		}
	}

	public bool HasStarDoubler			{ get { return NumCollectedOfType(ECardType.STAR_DOUBLER) > 0; } }
	public int  NumExtraLasers			{ get { return NumCollectedOfType(ECardType.EXTRA_LASER); } }
	public int  NumExtraEnergyShields	{ get { return NumCollectedOfType(ECardType.EXTRA_ENERGY_SHIELD); } }
	public int  NumExtraMegaBombs		{ get { return NumCollectedOfType(ECardType.EXTRA_MEGA_BOMB); } }
	public int  NumExtraFirerates		{ get { return NumCollectedOfType(ECardType.EXTRA_FIRERATE); } }

	protected override void Awake()
	{
		base.Awake();
		if (this == singleton)
			IDCloudManager.EventCardFromCloud += EvCardFromCloud;
	}

	protected override void OnDestroy()
	{
		if (this == singleton)
			IDCloudManager.EventCardFromCloud -= EvCardFromCloud;
		base.OnDestroy();
	}

	public int GetNumCollectedCards(string strCardName)
	{
		CardData cCard = Array.Find(_Cards, c => c._Name == strCardName);
		return cCard != null ? cCard.NumCollected : 0;
	}

	/// <summary>
	/// Card nNr is collected in the stage: one more copy is kept, and its display starts (the gameplay
	/// ends it with ShowingCollectedCardCompleted).
	/// </summary>
	public void CollectCard(int nNr)
	{
		CardData cCard = Array.Find(_Cards, c => c._Nr == nNr);
		if (cCard == null)
			return;

		PlayerPrefsWrapper.SetIntSecure(cCard.Key, cCard.NumCollected + 1);

		if (EventCollectedCard != null)
			EventCollectedCard(cCard);
		if (EventStartShowingCollectedCard != null)
			EventStartShowingCollectedCard();
	}

	public void ShowingCollectedCardCompleted()
	{
		if (EventShowingCollectedCardCompleted != null)
			EventShowingCollectedCardCompleted();
	}

	public void Reset()
	{
		for (int i = 1; i <= NUM_CARDS; ++i)
			PlayerPrefsWrapper.DeleteKeySecure("CCard" + i);
	}

	/// <summary>
	/// Number of different collected cards of the type.
	/// </summary>
	private int NumCollectedOfType(ECardType eType)
	{
		int nNum = 0;
		foreach (CardData cCard in _Cards)
			if (cCard._Type == eType && cCard.NumCollected > 0) ++nNum;
		return nNum;
	}

	private void EvCardFromCloud(string strKey)
	{
		CardData cCard = Array.Find(_Cards, c => c.Key == strKey);
		if (cCard != null && EventNewCardFromCloud != null)
			EventNewCardFromCloud(cCard);
	}

	private static CardData[] DefaultCards()
	{
		CardData[] vCards = new CardData[NUM_CARDS];
		for (int i = 0; i < NUM_CARDS; ++i)
			vCards[i] = new CardData { _Nr = i + 1, _Name = "Card" + (i + 1).ToString("D2") };
		vCards[0]._Type = ECardType.STAR_DOUBLER;
		vCards[1]._Name = "Card02WingmanLeft";
		vCards[2]._Name = "Card03WingmanRight";
		vCards[3]._Type = ECardType.EXTRA_LASER;
		vCards[4]._Type = ECardType.EXTRA_ENERGY_SHIELD;
		vCards[5]._Type = ECardType.EXTRA_MEGA_BOMB;
		vCards[6]._Type = ECardType.EXTRA_FIRERATE;
		return vCards;
	}
}
