// Stand-in for the stage gameplay: the kinds of primary weapon whose fire rate can change.
public enum eWeaponType
{
	SingleShot
}
