using UnityEngine;
using System.Collections;

/// <summary>
/// Game-over screen: shows score and high score, handles share, like and rate taps, and restarts
/// the race after two taps off the buttons.
/// </summary>
public class CollisionScreen : MonoBehaviour
{
	const float m_constTimeBetweenLikeButtonPressed = 3.0f;
	const float m_constTimeBetweenShareButtonPress = 3.0f;
	public GUITexture m_backgroundBlackTexture;

	public GUIText m_textRestartQuit;
	public GUIText m_textHighScore;
	public GUIText m_textYourScore;
	public GUIText m_textShareYourScore;
	public GUITexture m_shareYourScoreBackgroundTexture;
	public GUITexture m_facebookGUITexture;
	public GUITexture m_twitterGUITexture;
	public Texture m_likeButtonTexture;
	public Texture m_iCrashALotButtonTexture;
	public Camera m_camera;  
	
	float m_colorChangeTime = 0.0f;
	float m_timeInColScreen = 0.0f;
	int numTaps = 0;
	string m_facebookAppId = "YOUR_FACEBOOK_APP_ID";


	Color m_highScoreTextOriginalColor;
	bool m_blinkHighScore = false;
	
	Vector3 m_facebookIconOriginalPosition;
	Vector3 m_twitterIconOriginalPosition;

	bool m_isMouseHoveringOnAnyButtons = false;

	bool m_shareButtonPressed = false;
	bool m_rateButtonPressed = false;
	bool m_likeButtonPressed = false;

	float m_timeFromShareButtonPressed =-1.0f;
	float m_timeFromLikeButtonPressed = -1.0f;
	float m_timeFromRateButtonPressed = -1.0f;
	float m_timerForBetweenShareButtonPressed = -1.0f;

	/// <summary>
	/// Static, so it counts across scene loads. It is reset to -5 after an ad, so the first ad
	/// shows on the fifth screen and then on every tenth.
	/// </summary>
	static int m_numDeaths = 0;

	/// <summary>
	/// SetHighScoreToGameLogicAndGUI turns the blink back on only when the current score beats the
	/// saved one.
	/// </summary>
	void OnEnable()
	{
		m_blinkHighScore = false;
	}

	private void Awake()
	{
		m_numDeaths ++;
		if(m_numDeaths >= 5)
		{
			AdsMenu.ShowFullscreenAd(true);
			m_numDeaths = -5;
		}
        AdsMenu.ShowBannerAd(true);
	}

	// Use this for initialization
	void Start () {

		// Error checks
		if(m_backgroundBlackTexture == null || m_textRestartQuit == null || m_textHighScore == null || m_textYourScore == null ||
		   m_textShareYourScore==null || m_shareYourScoreBackgroundTexture==null || m_facebookGUITexture==null || m_twitterGUITexture==null || m_camera==null ||
		   m_likeButtonTexture==null || m_iCrashALotButtonTexture==null )
			NXMsg.Show("Error: CollisionScreen.cs: inspector variables not set");

		// Fix icon positions
		m_facebookIconOriginalPosition = m_facebookGUITexture.transform.localPosition;
		m_twitterIconOriginalPosition = m_twitterGUITexture.transform.localPosition;
		// Both icons are set to z 100 because GUI elements are layered by z.
		m_facebookIconOriginalPosition.z = 100.0f;
		m_twitterIconOriginalPosition.z = 100.0f;
		m_facebookGUITexture.transform.localPosition = m_facebookIconOriginalPosition;
		m_twitterGUITexture.transform.localPosition = m_twitterIconOriginalPosition;

		// Turn off all the screen so we can easily turn back on.
		// We don't want to turn off the background as we want that to look good.
		m_textRestartQuit.gameObject.SetActive(true);
		m_textHighScore.gameObject.SetActive(true);
		m_textYourScore.gameObject.SetActive(true);
		m_textRestartQuit.enabled = true;
		m_textHighScore.enabled = true;
		m_textYourScore.enabled = true;
		// The share text and card stay hidden until the first Update, which enables them every
		// frame.
		m_textShareYourScore.enabled = false;
		m_shareYourScoreBackgroundTexture.enabled = false;

		m_facebookGUITexture.enabled = false;
		m_twitterGUITexture.enabled = false;


		// Set the high score
		SetHighScoreToGameLogicAndGUI();
		
		// set score
		m_textYourScore.text = "Your score: " + Globals.GameScene.m_gameScoreBeforeCollision.ToString("n2");

		// Other init
		m_highScoreTextOriginalColor = m_textHighScore.color;

	}
	

	/// <summary>
	/// Button flags read here are set by OnGUI after the previous Update and cleared at the end of
	/// this method, so each press is handled once.
	/// </summary>
	void Update () {

		// Go through the various options
		// Set text
		m_textShareYourScore.enabled = true;

		// Show icons if logged in
		m_shareYourScoreBackgroundTexture.enabled = true;
		m_facebookGUITexture.enabled = MyGlobalSettings.m_faceBookIsLoggedIn;
		m_twitterGUITexture.enabled = MyGlobalSettings.m_twitterIsLoggedIn;

		// Update time
		m_timeInColScreen += Globals.GameScene.m_deltaTimeAnimation;
		m_colorChangeTime += Globals.GameScene.m_deltaTimeAnimation;

		// Set the score again just in case.
		m_textYourScore.text = "Your score: " + Globals.GameScene.m_gameScoreBeforeCollision.ToString("n2");

		// Set high score
		SetHighScoreToGameLogicAndGUI();

		// Blink high score if wanted
		if(m_blinkHighScore == true)
		{
		// Blink cycle: 0.2 s light grey, 0.2 s original color, then restart, for a 0.4 s period.
		float timeTransition = 0.2f;
		if(m_colorChangeTime < timeTransition)
        {
        	m_textHighScore.color = new Color(0.90f,0.90f,0.90f);
		}
		else if(m_colorChangeTime >= timeTransition && m_colorChangeTime < (2.0f*timeTransition))
		{
			m_textHighScore.color = m_highScoreTextOriginalColor;
		}
		else
			m_colorChangeTime = 0.0f;
		}

		// Fix share your score text
		if(m_blinkHighScore == true)
		{
			m_textShareYourScore.text = "Click to share high score!";
		}
		else
		{
			m_textShareYourScore.text = "Click to share your score!";
		}


		// Update timer
		if (m_timerForBetweenShareButtonPressed>=0.0f)
		{
			m_timerForBetweenShareButtonPressed-=Globals.GameScene.m_deltaTimeAnimation;
		}

		// Do share your button
		if(m_shareButtonPressed==true && m_timeFromShareButtonPressed<= 0.0f && m_timerForBetweenShareButtonPressed<0.0f)
		{
			StartCoroutine(shareButtonPressed());
		}

        // The press flag lasts one frame per tap, so each tap while offline gives one popup.
        if(m_likeButtonPressed == true && !InternetConnectionChecker.IsConnected()) 
        {
			PopupMessage.AddPopupMessage("No internet connection, connect and click again in 2 seconds",2.0f);
		}
        if(m_rateButtonPressed == true && !InternetConnectionChecker.IsConnected())
        {
			PopupMessage.AddPopupMessage("No internet connection, connect and click again in 2 seconds",2.0f);
		}

		// Like button
		if(m_likeButtonPressed==true && InternetConnectionChecker.IsConnected())
		{
			Debug.Log("___ Like button pressed...");
			// do the like
			if(MyGlobalSettings.m_facebook!=null)
			{
				// login and like. If you are logged in only like
				if(MyGlobalSettings.m_faceBookIsLoggedIn == false)
				{
					Debug.Log("___ Login & like");
					MyGlobalSettings.m_facebook.LoginUserAndLike(m_facebookAppId);
					Debug.Log("___ Login & like leaving");
				}
				else
				{
					Debug.Log("___ like only");
					MyGlobalSettings.m_facebook.Like(m_facebookAppId);
				}
			}
		}
		// Rate button
		if(m_rateButtonPressed==true && InternetConnectionChecker.IsConnected())
		{
			Debug.Log("___ Rate button pressed...");
			// our app id
			string url = "https://play.google.com/store/apps/details?id=com.valrovikgames.crashonator";
			Application.OpenURL(url);

			// Recording the rate press hides the rate button in OnGUI and drops its presses from
			// then on.
			if(MyGlobalSettings.m_saveGame != null)
				MyGlobalSettings.m_saveGame.wasRateButtonPressed = true;
		}
		// Update timers
		if(m_timeFromShareButtonPressed>= 0.0f)
		{
			m_timeFromShareButtonPressed -= Time.deltaTime;
		}
		if(m_timeFromLikeButtonPressed>= 0.0f)
		{
			m_timeFromLikeButtonPressed -= Time.deltaTime;
		}
		if(m_timeFromRateButtonPressed>= 0.0f)
		{
			m_timeFromRateButtonPressed -= Time.deltaTime;
		}

		// Do close upon tap. 
		bool doExit = true;

		// Taps do not count toward a restart while a Facebook dialog is open.
		if(MyGlobalSettings.m_facebook!=null && MyGlobalSettings.m_facebook.GetIsFacebookDialogOpen()==true)
		   doExit = false;

		// Taps over any button are excluded through the hover flag from the previous OnGUI. Taps
		// are never timed, so any two counted taps restart the race.
		if(Input.GetMouseButtonUp(0) && m_isMouseHoveringOnAnyButtons==false && doExit == true)
		{
			numTaps ++;
			Debug.Log("tap");
		}
		if(numTaps >=2)
		{
			numTaps = 0;
			LoadNewLevel();
		}
		
		// Turn off button presses
		m_shareButtonPressed = false;
		m_likeButtonPressed = false;
		m_rateButtonPressed = false;
		m_isMouseHoveringOnAnyButtons = false;
	}

	/// <summary>
	/// OnGUI runs after Update and may run several times per frame, so it only raises flags; the
	/// next Update acts on them.
	/// </summary>
	void OnGUI()
	{
		// Calcualte necesary rects

		// this is the card in the right
		Rect shareYourScoreRect = m_shareYourScoreBackgroundTexture.GetScreenRect(m_camera);
        if(NXHelpers.IsAnyUpTouchOnRect(shareYourScoreRect, Screen.height, false))
		{
			m_shareButtonPressed = true;
		}
		
		// Like button
		float scale = 0.7f;
		float buttonWidth = scale*m_likeButtonTexture.width;
		float buttonHeight = scale*m_likeButtonTexture.height;
		Rect likeButtonRect = new Rect(0.0f,0.0f,buttonWidth,buttonHeight);
		GUI.DrawTexture(likeButtonRect, m_likeButtonTexture);

		// I crash a lot
		buttonWidth = scale*m_iCrashALotButtonTexture.width;
		buttonHeight = scale*m_iCrashALotButtonTexture.height;
		Rect iCrashALotButtonRect = new Rect(Screen.width - buttonWidth,0.0f,buttonWidth,buttonHeight);
		// The rate button is no longer drawn once the saved game records a rate press.
		bool drawIcrashALot = true;
		if(MyGlobalSettings.m_saveGame != null && MyGlobalSettings.m_saveGame.wasRateButtonPressed==true)
		{
			drawIcrashALot = false;
		}
		if(drawIcrashALot==true)
		{
			GUI.DrawTexture(iCrashALotButtonRect, m_iCrashALotButtonTexture);
		}
		
		// Set flags
		// Mouse hover
        if(NXHelpers.IsTouchInRect(likeButtonRect, Screen.height, true) || NXHelpers.IsTouchInRect(iCrashALotButtonRect, Screen.height, true) ||
			NXHelpers.IsTouchInRect(shareYourScoreRect, Screen.height, false))
		{
			m_isMouseHoveringOnAnyButtons = true;
		}        
		// Button presses
        if(NXHelpers.IsAnyUpTouchOnRect(likeButtonRect, Screen.height, true) && m_timeFromLikeButtonPressed < 0.0f)
		{
			m_likeButtonPressed = true;
		}
        if(NXHelpers.IsAnyUpTouchOnRect(iCrashALotButtonRect, Screen.height, true) && m_timeFromRateButtonPressed < 0.0f)
		{
			m_rateButtonPressed = true;
		}
		// A tap where the hidden rate button would be is discarded.
		if(drawIcrashALot==false)
		{
			// volidate
			m_rateButtonPressed = false;
		}
		// Set popup timers
		if(m_likeButtonPressed==true)
		{
			m_timeFromLikeButtonPressed = m_constTimeBetweenLikeButtonPressed;
		}
		if(m_rateButtonPressed==true)
		{
			m_timeFromRateButtonPressed = m_constTimeBetweenLikeButtonPressed;
		}
	}

	/// <summary>
	/// Leaving the screen requests the next interstitial and hides the banner.
	/// </summary>
	void OnDestroy()
	{
		AdsMenu.ShowFullscreenAd(false);
		AdsMenu.ShowBannerAd(false);
	}

	/// <summary>
	/// Stores the current score as the high score when it beats the saved one, then shows the saved
	/// value. With no save game the text keeps its previous value.
	/// </summary>
	void SetHighScoreToGameLogicAndGUI()
	{

		// Set score if its valid
		if(MyGlobalSettings.m_saveGame != null )
		{
			// Check if your current score is higher than the high score
			if(Globals.GameScene.m_gameScoreBeforeCollision > MyGlobalSettings.m_saveGame.highScore)
			{
				MyGlobalSettings.m_saveGame.highScore = Globals.GameScene.m_gameScoreBeforeCollision;
				m_blinkHighScore = true;
			}
			m_textHighScore.text = "High Score: " + MyGlobalSettings.m_saveGame.highScore.ToString("n2");
		}	
	}

	
	/// <summary>
	/// Globals are reset before the race scene loads, so the new race does not start with the last
	/// run's values.
	/// </summary>
	void LoadNewLevel()
	{
		Debug.Log("__ Load level");

		Globals.ResetGlobalsForGameplay();
		Application.LoadLevel("race");
		Debug.Log("__ Load level done");
	}
	
	/// <summary>
	/// Both cooldowns are set before any waiting, so taps during the waits below start no second
	/// share.
	/// </summary>
	IEnumerator shareButtonPressed()
	{
		m_timerForBetweenShareButtonPressed = m_constTimeBetweenShareButtonPress-1.0f;

		Debug.Log("starting share...");
		m_timeFromShareButtonPressed = m_constTimeBetweenShareButtonPress;
		
		// must be connected to internet.
		if(InternetConnectionChecker.IsConnected()==false)
		{
			// check
			InternetConnectionChecker.ForceRecheck();
			// wait a bit
			yield return new WaitForSeconds(2.0f);
		}
		
		// If not connceted dont do the function
		if(InternetConnectionChecker.IsConnected()==false)
		{
			Debug.Log("shareButtonPressed: yield break not connected...");
			PopupMessage.AddPopupMessage("No internet connection, connect and click again :)",2.0f);
				
			yield break;
		}
		Debug.Log("starting share 2...");
		
		// high score version
		if(m_blinkHighScore == true )
		{
			// Post to facebook
			//   If your account is logged in
            
			if(MyGlobalSettings.m_facebook!=null)
			{
				// Post to facebook
				
				Debug.Log("shareButtonPressed: yield break not connected...");
				if(MyGlobalSettings.m_faceBookIsLoggedIn == true)
					MyGlobalSettings.m_facebook.PostHighScore(Globals.GameScene.m_gameScoreBeforeCollision);
				// Else ask to log in and only if you successfully log in will you complete the post
				else
					MyGlobalSettings.m_facebook.LoginAndPostHighScore(Globals.GameScene.m_gameScoreBeforeCollision);
				
				// wait a little bit of time so that we dont spam the app too much
				yield return new WaitForSeconds(2.0f);
			} // end if work with facebook at all
			
			// Do things for twitter
			{
				// A Twitter login is offered only when neither Twitter nor Facebook is logged in;
				// with only Facebook logged in, nothing goes to Twitter.
				if(MyGlobalSettings.m_twitter!=null)
				{
					// If your account is logged in, just post
					if(MyGlobalSettings.m_twitterIsLoggedIn == true)
						MyGlobalSettings.m_twitter.PostHighScore(Globals.GameScene.m_gameScoreBeforeCollision);
					// Else ask to log in and post
					else if(MyGlobalSettings.m_faceBookIsLoggedIn == false)
						MyGlobalSettings.m_twitter.LoginAndPostHighScore(Globals.GameScene.m_gameScoreBeforeCollision);
				}
				
			}

		}
		// if no high score then its a normal score post
		else
		{
			if(MyGlobalSettings.m_facebook!=null)
			{
				// Post to facebook
				//   If your account is logged in
				if(MyGlobalSettings.m_faceBookIsLoggedIn == true)
					MyGlobalSettings.m_facebook.PostScore(Globals.GameScene.m_gameScoreBeforeCollision);
				// Else ask to log in and only if you successfully log in will you complete the post
				else
					MyGlobalSettings.m_facebook.LoginAndPostScore(Globals.GameScene.m_gameScoreBeforeCollision);
			
				// wait a little bit of time so that we dont spam the app too much
				yield return new WaitForSeconds(2.0f);
			} // end do facebook
			
			// twitter
			{
				// Post to twitter
				if(MyGlobalSettings.m_twitter!=null)
				{
					// If your account is logged in, just post
					if(MyGlobalSettings.m_twitterIsLoggedIn == true)
						MyGlobalSettings.m_twitter.PostScore(Globals.GameScene.m_gameScoreBeforeCollision);
					// Else ask to log in and post
					else if(MyGlobalSettings.m_faceBookIsLoggedIn==false)
						MyGlobalSettings.m_twitter.LoginAndPostScore(Globals.GameScene.m_gameScoreBeforeCollision);
				}
			}

		}

	}
}
