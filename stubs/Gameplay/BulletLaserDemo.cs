// Stand-in for the stage gameplay: the laser beam preview shown on the ship in the equip dialog.
using UnityEngine;

public class BulletLaserDemo : MonoBehaviour
{
	public void TurnOn()
	{
		gameObject.SetActive(true);
	}

	public void TurnOff()
	{
		gameObject.SetActive(false);
	}
}
