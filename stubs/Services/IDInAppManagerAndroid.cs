// Stand-in for the Android flavour of the in-app billing service (same behaviour as IDInAppManager).
public class IDInAppManagerAndroid : IDInAppManager
{
}
