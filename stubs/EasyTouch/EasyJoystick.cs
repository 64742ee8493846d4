// Stand-in for the EasyTouch on-screen joystick: it only keeps whether it is shown and for which touch.
using UnityEngine;

public class EasyJoystick : MonoBehaviour
{
	public bool	IsShown { get; private set; }
	public int	TouchID { get; private set; }

	public void Enable(int nTouchID)
	{
		IsShown = true;
		TouchID = nTouchID;
	}

	public void Disable()
	{
		IsShown = false;
	}
}
