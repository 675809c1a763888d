/// <summary>
/// The social services, their log-in state and the save game, shared by every scene.
/// </summary>
public static class MyGlobalSettings
{
	public static NXFacebook m_facebook = null;
	public static NXTwitter m_twitter = null;
	public static bool m_faceBookIsLoggedIn = false;
	public static bool m_twitterIsLoggedIn = false;
	public static SaveGame m_saveGame = new SaveGame();
}
