// Stand-in for the Android TV flavour of the Play Games service (same behaviour as IDGameCenterWrapper).
public class IDGameCenterWrapperAndroidTv : IDGameCenterWrapper
{
}
