/// <summary>
/// Holds the app's package name as a compile-time string constant.
/// </summary>
public class PackageInfo {
	
	public const string PACKAGE_NAME= "com.sytatec.brickblock";
}
