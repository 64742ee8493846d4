// Stand-in for the stage gameplay: the falling wreck that destroys environment objects, and the friend's wreck to collect.
using System;

public class BulletFallingWreck
{
	public static event Action<Enemy> EventDestroyedEnvObj;

	/// <summary>Happening "environment object destroyed by a falling wreck": the object (an Enemy) is killed.</summary>
	public static void DestroyEnvObj(Enemy coEnvObj)
	{
		if (coEnvObj == null)
			return;

		coEnvObj.Kill();

		if (EventDestroyedEnvObj != null)
			EventDestroyedEnvObj(coEnvObj);
	}
}

public class FriendWreck
{
	public static event Action EventCollected;

	/// <summary>Happening "friend wreck collected".</summary>
	public static void Collect()
	{
		if (EventCollected != null)
			EventCollected();
	}
}
