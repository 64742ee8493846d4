// Stand-in for the social id service: the id under which the game server knows the local player.
public class IDSocial : TSingleton<IDSocial>
{
	/// <summary>The Play Games id of the local player; empty before the first sign-in.</summary>
	public string ID()
	{
		if (!IDGameCenterWrapper.IsSingletonCreated || IDGameCenterWrapper.singleton.PlayerId == null)
			return string.Empty;

		return IDGameCenterWrapper.singleton.PlayerId;
	}
}
