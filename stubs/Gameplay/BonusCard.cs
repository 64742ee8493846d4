// Stand-in for the stage gameplay: a collectable card lying in the stage, and the display that shows it once picked up.
using UnityEngine;

public class BonusCard : MonoBehaviour
{
	/// <summary>Happening "card picked up": card nNr (1..CardsManager.NUM_CARDS) is collected and its display starts.</summary>
	public void Collect(int nNr)
	{
		TSingleton<CardsManager>.singleton.CollectCard(nNr);

		Destroy(gameObject);
	}

	/// <summary>Happening "collected card shown": the card's display ends.</summary>
	public static void EndShowing()
	{
		TSingleton<CardsManager>.singleton.ShowingCollectedCardCompleted();
	}
}
