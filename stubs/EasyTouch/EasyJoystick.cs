// Stand-in for the EasyTouch on-screen joystick: nothing is drawn, so showing and hiding it change nothing.
using UnityEngine;

public class EasyJoystick : MonoBehaviour
{
	public void Enable(int nTouchID)
	{
	}

	public void Disable()
	{
	}
}
