/// <summary>
/// Four profile image sizes numbered 0 to 3; default value is large.
/// </summary>
public enum FacebookProfileImageSize 
{
	large = 0,
	normal = 1,
	small = 2,
	square = 3
}
