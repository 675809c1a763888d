/*
 * Draws and runs a main menu screen with immediate-mode GUI: play, how-to and quit buttons, social
 * login icons with lights that show login state, profile pictures, a sound toggle and a loading
 * box. Start builds every button layout once from the screen size and the texture sizes. OnGUI
 * draws the buttons each frame and enqueues the id of any button released under the mouse. Update
 * calls TriggerButtonCallbacks on the base class, and OnClickedCallback only sets flags that
 * Update then acts on. An open tutorial screen, quit dialog or Facebook dialog blocks these
 * actions.
 */
using UnityEngine;
public class GUIMainMenu : NXButtonCallback
{
	public Material m_emptyMaterial;
	public Material m_loggedInLightMaterial;
	public Material m_buttonMaterial;
	public Material m_buttonPressedMaterial;
	public GUIStyle m_fontStyle;
	public Texture2D m_textureBlack;
	
	public Texture2D m_profileImageBackground;
	public Texture2D m_profileImageBackgroundBorder;
	
	public Texture2D m_socialIconsBackground;
	public Texture2D m_loadingBoxTexture;
	
	public Texture2D m_soundOnTexture;
	public Texture2D m_soundOffTexture;
	public Texture2D m_tutorialTexture;
	Rect m_soundButtonRect;
	
	public Texture2D m_facebookLogo;
	public Texture2D m_twitterLogo;
	public Texture2D m_googlePlusLogo;
	
	public GameObject m_quitRateDialog;
	/// <summary>
	/// Reference resolution for the layout scale factors; button sizes depend only on the ratio of
	/// the x and y factors, not on the absolute resolution.
	/// </summary>
	private Vector2 m_presetResolution = new Vector2(800, 600);
	private Vector3 m_guiScale;
	private Vector3 m_invGuiScale;
	
	/// <summary>
	/// One clickable area. id is what EnqueueButtonPress reports and must match a string in
	/// OnClickedCallback. rect is in GUI coordinates with a top-left origin. A disabled button is
	/// neither drawn nor clickable, but its background is still drawn.
	/// </summary>
	class Button
	{
		public Button(string buttonID)
		{
			id = buttonID;
		}
		public string id;
		public Rect rect;
		public NXButtonCallback callback;
		public Texture2D backgroundTexture;
		public Rect backgroundTextureRect;
		public string text = string.Empty;
		public bool enabled = true;
	}
	
	class Menu
	{
		public Button[] m_buttons;
	}
	Menu m_mainMenu;
	Menu m_socialMenu;
	
	Texture2D[] m_socialIconTextures;
	/// <summary>
	/// Lit indicators beside the social icons, index 0 for Facebook and 1 for Twitter; they are
	/// enabled only while that service is logged in.
	/// </summary>
	Menu m_isLoggedInButtons;
	
	/// <summary>
	/// Pending requests set by OnClickedCallback and consumed in Update.
	/// </summary>
	private bool m_doFaceBookLogin = false;
	private	bool m_doFaceBookInviteFriends = false;
	private	bool m_doTwitterLogin = false;
	
	private	bool m_doQuit = false;
	private bool m_showTutorialPressed = false;
	/// <summary>
	/// Frames left during which presses are discarded after the tutorial closes, so the click that
	/// closed it does not also press a menu button.
	/// </summary>
	private int m_numFramesAfterTutScreen = 0;
	
	/// <summary>
	/// -1 means idle; PLAY sets it to m_maxNumFramesToShowLoading and Update counts it down.
	/// </summary>
	private int m_doPlay = -1;
	private int m_maxNumFramesToShowLoading = 4000;

	void Awake()
	{
		m_doPlay = -1;
	}

	
	void Start()
	{
		if(m_buttonMaterial == null ||
			m_buttonPressedMaterial == null ||
			m_textureBlack == null ||
			m_facebookLogo == null ||
			m_emptyMaterial == null ||
			m_twitterLogo == null ||
			m_googlePlusLogo == null ||
			m_loggedInLightMaterial == null ||
			m_profileImageBackground == null ||
			m_profileImageBackgroundBorder == null ||
			m_socialIconsBackground == null ||
			m_loadingBoxTexture == null ||
			m_soundOnTexture == null ||
			m_soundOffTexture == null ||
			m_quitRateDialog == null ||
			m_tutorialTexture == null)
		{
			NXMsg.Show("GUIMainMenu.cs: not all objects were set in inspector");
		}
		
		PopupMessage.ClearAllMessages();
		
		computeGUIScale();
		m_mainMenu = createMainMenuButtons();
		computeSoundButtonRect();
		// This array must be filled before createSocialMenuButtons, since its length sets the
		// number of social buttons and index i picks each button's texture.
		m_socialIconTextures = new Texture2D[2];
		m_socialIconTextures[0] = m_facebookLogo;
		m_socialIconTextures[1] = m_twitterLogo;
		
		// createSocialMenuButtons fills this menu's buttons in place. Update and OnGUI index [0]
		// and [1], which relies on there being two icons.
		m_isLoggedInButtons = new Menu();
		m_socialMenu = createSocialMenuButtons(m_socialIconTextures, m_isLoggedInButtons);
		AdsMenu.ShowBannerAd(true);
	}
	
	
	void Update()
	{
		bool isAllowToDetectKeysAndButtons = true;
		
		if(m_showTutorialPressed)
		{
			// While the tutorial covers the screen, queued presses are dropped and nothing else in
			// Update runs.
			ClearEnqueuedPresses();
			if(Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown (KeyCode.Menu) || Globals.m_isMouseClickedUp)
			{
				m_showTutorialPressed = false;
				// Three following frames also ignore input, so the release that closed the
				// tutorial is not seen as a menu click.
				m_numFramesAfterTutScreen = 3;
			}
			return;
		}
		
		if(m_numFramesAfterTutScreen > 0)
		{
			isAllowToDetectKeysAndButtons = false;
			// Cleared before TriggerButtonCallbacks runs, so presses queued in these frames are
			// not handed on.
			ClearEnqueuedPresses();
			m_numFramesAfterTutScreen--;
		}
		TriggerButtonCallbacks();
		// Escape or Menu only closes the quit dialog. Because this runs before the activeSelf
		// check below, input is already allowed again later in the same frame.
		if(Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown (KeyCode.Menu))
		{
			if(m_quitRateDialog.activeSelf)
			{
				m_quitRateDialog.SetActive(false);
			}
		}
		
		if(MyGlobalSettings.m_facebook != null && MyGlobalSettings.m_facebook.GetIsFacebookDialogOpen())
		{
			isAllowToDetectKeysAndButtons = false;
		}
		
		if(m_quitRateDialog.activeSelf)
		{
			isAllowToDetectKeysAndButtons = false;
		}
		
		// If the login is blocked by a dialog, the flag stays set and is retried on a later frame.
		// It is dropped only when the login starts or there is no connection.
		if(m_doFaceBookLogin && 
			MyGlobalSettings.m_facebook != null &&
			MyGlobalSettings.m_faceBookIsLoggedIn == false && 
			InternetConnectionChecker.IsConnected() && 
			isAllowToDetectKeysAndButtons)
		{
			MyGlobalSettings.m_facebook.LoginUser();
			m_doFaceBookLogin = false;	
		}
		else if(m_doFaceBookLogin && InternetConnectionChecker.IsConnected() == false)
		{
			m_doFaceBookLogin = false;	
			PopupMessage.AddPopupMessage("No internet connection, connect and click again in 2 seconds", 2.0f); 
		}
		
		if(m_doTwitterLogin && MyGlobalSettings.m_twitter != null && MyGlobalSettings.m_twitterIsLoggedIn == false && InternetConnectionChecker.IsConnected() && isAllowToDetectKeysAndButtons)
		{
			Debug.Log("_____________ TW Login started!!!!");
			MyGlobalSettings.m_twitter.DoLogin();
			m_doTwitterLogin = false;	
		}
		else if(m_doTwitterLogin && InternetConnectionChecker.IsConnected() == false)
		{
			m_doTwitterLogin = false;	
			PopupMessage.AddPopupMessage("No internet connection, connect and click again in 2 seconds", 2.0f); 
		}
		
		// m_doQuit is never cleared, so once the rating dialog is closed, the next allowed frame
		// reaches Application.Quit with the counter at 4.
		if(m_doQuit && isAllowToDetectKeysAndButtons)
		{
			// rateMessageCounter climbs to 2: the first quit counts, the next one (in a later run,
			// as the counter is saved) shows the rating dialog. Setting it to 4 afterwards keeps the
			// dialog from showing again.
			if(MyGlobalSettings.m_saveGame.rateMessageCounter < 2)
			{
				MyGlobalSettings.m_saveGame.rateMessageCounter += 1;
			}
			
			if(MyGlobalSettings.m_saveGame.rateMessageCounter == 2)
			{
				MyGlobalSettings.m_saveGame.rateMessageCounter = 4;
				m_quitRateDialog.SetActive(true);
			}
			else
			{
				Application.Quit();
			}
		}
		
		// This toggle is checked directly against touches rather than through the button queue.
		if(NXHelpers.IsAnyUpTouchOnRect(m_soundButtonRect, Globals.m_screenHeight, true) && isAllowToDetectKeysAndButtons)
		{
			Globals.m_isSoundEnabled = !Globals.m_isSoundEnabled;
		}
		
		// The lights' enabled state mirrors the login flags every frame; a disabled light is not
		// drawn and cannot be clicked.
		m_isLoggedInButtons.m_buttons[0].enabled = MyGlobalSettings.m_faceBookIsLoggedIn;
		m_isLoggedInButtons.m_buttons[1].enabled = MyGlobalSettings.m_twitterIsLoggedIn;
		
		// Any blocking dialog cancels a pending play request rather than delaying it.
		if(m_doPlay >= 0 && !isAllowToDetectKeysAndButtons)
		{
			m_doPlay = -1;
		}
		
		if(m_doPlay >= 0)
		{
			m_doPlay--;
			// Trace: PLAY sets 4000. The first pass gives 3999 and the second 3998, neither below
			// 3998. The third gives 3997 and loads "race", leaving OnGUI frames in between to draw
			// the loading box.
			if(m_doPlay < m_maxNumFramesToShowLoading - 2)
			{
				AdsMenu.ShowBannerAd(false);
				Application.LoadLevel("race");
			}
		}
	}
	
	
	void OnGUI()
	{
		GUI.depth = 0;
		if(m_showTutorialPressed)
		{
			// The tutorial image replaces the whole menu; buttons are not drawn, so they cannot
			// enqueue presses.
			GUI.DrawTexture(new Rect(0, 0, Globals.m_screenWidth, Globals.m_screenHeight), m_tutorialTexture);
			return;
		}
		
		Graphics.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), m_textureBlack);
		
		// Set again here, so the Facebook light reflects the login state even before the next
		// Update.
		m_isLoggedInButtons.m_buttons[0].enabled = MyGlobalSettings.m_faceBookIsLoggedIn;
		
		// Draw order: social icons, then their lights, then the main buttons. The lights use one
		// material for both normal and pressed states and draw no label.
		issueCallbacksAndDrawMenuButtonsUsingTextures(m_socialMenu, this.m_socialIconTextures, Globals.m_isMouseClickedUp, Globals.m_isMousePressed);
		issueCallbacksAndDrawMenuButtons(m_isLoggedInButtons, m_loggedInLightMaterial, m_loggedInLightMaterial, null, Globals.m_isMouseClickedUp, Globals.m_isMousePressed);
		issueCallbacksAndDrawMenuButtons(m_mainMenu, m_buttonMaterial, m_buttonPressedMaterial, m_fontStyle, Globals.m_isMouseClickedUp, Globals.m_isMousePressed);
		
		drawSocialInfo();
		drawAndDetectSoundButtons();
		
		if(m_doPlay >= 0)
		{
			// Shown for as long as m_doPlay is counting down, until the scene load replaces this
			// screen.
			Rect loadingBox = NXMath.generateSymmetricRect(0.50f, 0.15f, 0.50f);
			GUI.DrawTexture(loadingBox, m_loadingBoxTexture);
			GUI.Label(loadingBox, "Loading...", m_fontStyle);
		}
	}

	void drawAndDetectSoundButtons()
	{
		if(Globals.m_isSoundEnabled)
		{
			GUI.DrawTexture(m_soundButtonRect, m_soundOnTexture);
		}
		else
		{
			GUI.DrawTexture(m_soundButtonRect, m_soundOffTexture);
		}
	}
	
	/// <summary>
	/// Builds a bottom status line such as "FB: name, TW: name" for the logged-in services. It then
	/// stacks each logged-in profile picture down the right edge, Facebook first, with yOffset
	/// moving the next picture below the previous one.
	/// </summary>
	void drawSocialInfo()
	{
		string socialMediaLine = string.Empty;
		
		if(MyGlobalSettings.m_facebook != null)
		{
			FacebookUserInfo userInfo = MyGlobalSettings.m_facebook.GetUserInfo();
			if(MyGlobalSettings.m_faceBookIsLoggedIn && userInfo != null && userInfo.name.Length > 0)
			{
				socialMediaLine = socialMediaLine + "FB: " + userInfo.name;
			}
		}
		
		if(MyGlobalSettings.m_twitter != null)
		{
			TwitterUserInfo userInfo = MyGlobalSettings.m_twitter.GetUserInfo();
			if(MyGlobalSettings.m_twitterIsLoggedIn && userInfo != null && userInfo.name.Length > 0)
			{
				// The comma separator is added only when a Facebook entry came first.
				if(socialMediaLine.Length < 1)
				{
					socialMediaLine = socialMediaLine + "TW: " + userInfo.name;
				}
				else
				{
					socialMediaLine = socialMediaLine + ", TW: " + userInfo.name;
				}
			}
		}
		
		if(socialMediaLine.Length > 0)
		{
			// The label spans the full width and the bottom 10% of the screen.
			GUI.Label(new Rect(0, Screen.height * 0.90f, Screen.width, Screen.height * (1.0f - 0.90f)), 
						socialMediaLine, 
						m_fontStyle);
		}

		// Half a percent of screen width, used as the unit for every margin below.
		float borderSpace = Screen.width * 0.005f;
	
		float yOffset = borderSpace;
		if(MyGlobalSettings.m_faceBookIsLoggedIn)
		{
			Texture2D t = MyGlobalSettings.m_facebook.GetProfileImage();
			if(t != null)
			{
				// Here height holds the on-screen horizontal size and width the vertical size,
				// which keeps the image's aspect ratio. Example: screen 800x600 with a 100x300
				// image gives height 80 and width 240.
				float height = Screen.width * 0.10f;
				
				float width = (height / t.width) * t.height;
				
				float maxHeight = 0.2857142857f;
				
				// The vertical size is capped at about 28.6% of screen height. In the example, the
				// cap is 171.4, so r is about 0.714, giving height 57.1 and width 171.4.
				if(width > Screen.height * maxHeight)
				{
					float r = (Screen.height * maxHeight) / width;
					height = height * r;
					width = width * r;
				}
				
				// The backing panel reaches 15 margins to the left of the picture and one margin
				// above and below it.
				GUI.DrawTexture(new Rect(Screen.width - height - borderSpace * 15, yOffset - borderSpace, height + borderSpace*15, width+borderSpace * 2), m_profileImageBackground);
				GUI.DrawTexture(new Rect(Screen.width - height - borderSpace, yOffset, height, width), t);
				
				float zw = 0.1f; // zoom width
				// The frame is drawn over the picture, 10% larger on every side.
				GUI.DrawTexture(new Rect(Screen.width - height - borderSpace - height * zw, yOffset  - zw * width, height + height * zw * 2.0f, width + width * zw * 2.0f), m_profileImageBackgroundBorder);
				
				// Moves the next picture down by this picture's vertical size plus two margins.
				yOffset += width + borderSpace*2;
			}
		}
		
		if(MyGlobalSettings.m_twitterIsLoggedIn)
		{
			Texture2D t = MyGlobalSettings.m_twitter.GetProfileImage();
			if(t != null)
			{
				float height = Screen.width * 0.10f;
				float width = (height / t.width) * t.height;
				
				float maxHeight = 0.2857142857f;
				if(width > Screen.height * maxHeight)
				{
					float r = (Screen.height * maxHeight) / width;
					height = height * r;
					width = width * r;
				}
				
				GUI.DrawTexture(new Rect(Screen.width - height - borderSpace * 15, yOffset - borderSpace, height + borderSpace*15, width + borderSpace * 2), m_profileImageBackground);
				GUI.DrawTexture(new Rect(Screen.width - height - borderSpace, yOffset, height, width), t);
				float zw = 0.1f; // zoom width
				GUI.DrawTexture(new Rect(Screen.width - height - borderSpace - height * zw, yOffset - zw * width , height + height * zw * 2.0f, width + width * zw * 2.0f), m_profileImageBackgroundBorder);
				
				yOffset = yOffset + width + borderSpace;
			}
		}
	}
	
	/// <summary>
	/// Per-axis scale of the screen against 800x600, with its reciprocal. Example: 1600x900 gives
	/// (2, 1.5, 1) and (0.5, 0.667, 1).
	/// </summary>
	void computeGUIScale()
	{	
		m_guiScale = Vector3.one;
		m_guiScale.x = Screen.width / m_presetResolution.x;
		m_guiScale.y = Screen.height / m_presetResolution.y;
		m_guiScale.z = 1.0f;

		m_invGuiScale = NXMath.Div(Vector3.one, m_guiScale);
		
	}
	
	/// <summary>
	/// Three buttons whose labels double as their ids, centred vertically at 1/4, 2/4 and 3/4 of
	/// screen height, so renaming a label changes the id OnClickedCallback must match.
	/// </summary>
	Menu createMainMenuButtons()
	{
		Menu menu = new Menu();
		menu.m_buttons = new Button[3];
		
		Vector3 guiScale = Vector3.one;
		guiScale.x = Screen.width / m_presetResolution.x;
		guiScale.y = Screen.height / m_presetResolution.y;
		guiScale.z = 1.0f;
		
		float ratio = guiScale.x / guiScale.y;
		// w scales with aspect ratio only; h squashes the height further.
		float w = 0.7f * ratio;
		float h = 0.8f;
		float xOff = 0.85f;
		
		string[] texts = {"PLAY", "HOW TO", "QUIT"};
		float yOffset = Screen.height/(float)(menu.m_buttons.Length + 1);
		float yPos = yOffset; 
		for(int i = 0; i < menu.m_buttons.Length; i++)
		{
			float buttonWidth = m_buttonMaterial.mainTexture.width;
			float buttonHeight = m_buttonMaterial.mainTexture.height;
			// Example: screen 800x600 with a 256x128 texture gives w 0.7 and h 0.8. The first rect
			// has x 268.32, y 105.2, width 179.2 and height 71.68.
			Rect r = new Rect(Screen.width/2.0f * xOff - (buttonWidth * 0.5f) * w * h, yPos - buttonHeight * 0.5f * w, buttonWidth * w, buttonHeight * w * h);
			yPos += yOffset;
			
			menu.m_buttons[i] = new Button(texts[i]);
			menu.m_buttons[i].rect = r;
			menu.m_buttons[i].text = texts[i];
			menu.m_buttons[i].callback = this;
			
		}
		return menu;
	}
	
	/// <summary>
	/// Builds one icon button per texture plus a matching disabled light button in
	/// lightButtonDummyMenu, placed just to the right of the icon. Buttons are spaced evenly down
	/// the screen, at 1/3 and 2/3 of the height for two textures.
	/// </summary>
	Menu createSocialMenuButtons(Texture2D[] textures, Menu lightButtonDummyMenu)
	{
		Menu menu = new Menu();
		menu.m_buttons = new Button[textures.Length];
		lightButtonDummyMenu.m_buttons = new Button[textures.Length];
		
		Vector3 guiScale = Vector3.one;
		guiScale.x = Screen.width / m_presetResolution.x;
		guiScale.y = Screen.height / m_presetResolution.y;
		guiScale.z = 1.0f;
		
		float ratio = guiScale.x / guiScale.y;
		float w = 0.5f * ratio;
		
		float yOffset = Screen.height/(float)(menu.m_buttons.Length + 1);
		float yPos = yOffset; 

		// Only the first textures.Length ids are used, so more than three textures would index
		// past this array.
		string[] texts = {"FB", "TW", "G"};
		for(int i = 0; i < menu.m_buttons.Length; i++)
		{
			float buttonWidth = textures[i].width;
			float buttonHeight = textures[i].height;
			
			Rect rect = new Rect(Screen.width * 0.01f, yPos - buttonHeight * 0.5f * w, buttonWidth * w, buttonHeight * w );
			Rect rectLightButton = new Rect(Screen.width * 0.02f + buttonWidth * w, yPos - buttonHeight * 0.5f * w, buttonWidth * w, buttonHeight * w );
			yPos += yOffset;
			
			float backgroundVizTweaker = 0.15f;
			float backgroundWidth = 0.8f;
			
			menu.m_buttons[i] = new Button(texts[i]);
			menu.m_buttons[i].rect = rect;
			menu.m_buttons[i].callback = this;
			menu.m_buttons[i].backgroundTexture = m_socialIconsBackground;
			// Background starts at the left screen edge, is 1.8 times the icon's width, and
			// extends 15% of the icon's height above and below it.
			menu.m_buttons[i].backgroundTextureRect = new Rect(0, rect.y - rect.height * backgroundVizTweaker, 
																rect.width + rect.width * backgroundWidth, rect.height + 
																	rect.height * backgroundVizTweaker *2);
			
			
			lightButtonDummyMenu.m_buttons[i] = new Button(texts[i]);
			lightButtonDummyMenu.m_buttons[i].rect = rectLightButton;
			// The lights report the same ids as their icons, so clicking a visible light acts like
			// clicking its icon.
			lightButtonDummyMenu.m_buttons[i].callback = this;
			lightButtonDummyMenu.m_buttons[i].enabled = false;
		}
		return menu;
	}
	
	/// <summary>
	/// Draws every button background in a first loop and the buttons in a second loop, so no
	/// background covers a button. A release over an enabled button enqueues its id on that
	/// button's callback.
	/// </summary>
	static void issueCallbacksAndDrawMenuButtons(Menu menu, Material buttonMaterial, Material buttonPressedMaterial, GUIStyle fontLabelStyle, bool isMouseClicked, bool isMousePressed)
	{
		GUI.depth = 10;
		for(int i = 0; i < menu.m_buttons.Length; i++)
		{
			Button b = menu.m_buttons[i];
			if(menu.m_buttons[i].backgroundTexture != null )
			{
				Graphics.DrawTexture(b.backgroundTextureRect, b.backgroundTexture, new Rect(0, 0, -1, 1), 0, 0, 0, 0);
			}
		}

		for(int i = 0; i < menu.m_buttons.Length; i++)
		{
			Button b = menu.m_buttons[i];
			if(b.enabled== false) continue;
			// Input.mousePosition has a bottom-left origin while GUI rects use top-left, hence the
			// flipped y.
			bool isMouseOnButton = b.rect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
			bool isButtonUpTouch = isMouseOnButton && isMouseClicked;
			bool isButtonDownTouch = isMouseOnButton && isMousePressed;
			
			// The pressed material shows while the mouse is held and on the release frame itself.
			if(isButtonDownTouch || isButtonUpTouch)
			{
				Graphics.DrawTexture(b.rect, buttonMaterial.mainTexture, buttonPressedMaterial);
				if(isButtonUpTouch)
				{
					b.callback.EnqueueButtonPress(b.id);
				}
			}
			else
			{
				Graphics.DrawTexture(b.rect, buttonMaterial.mainTexture, buttonMaterial);
			}

			// A null style draws the button without a label, as for the login lights.
			if(fontLabelStyle != null)
			{
				GUI.Label(b.rect, b.text, fontLabelStyle);
			}
		}
		GUI.depth = 0;
	}
	
	/// <summary>
	/// Same as issueCallbacksAndDrawMenuButtons, but each button is drawn with textures[i], with no
	/// pressed look and no label. The texture array must line up index for index with the menu's
	/// buttons.
	/// </summary>
	static void issueCallbacksAndDrawMenuButtonsUsingTextures(Menu menu, Texture2D [] textures, bool isMouseClicked, bool isMousePressed)
	{
		for(int i = 0; i < menu.m_buttons.Length; i++)
		{
			Button b = menu.m_buttons[i];
			if(menu.m_buttons[i].backgroundTexture != null)
			{
				Graphics.DrawTexture(b.backgroundTextureRect, b.backgroundTexture, new Rect(0, 0, -1, 1), 0, 0, 0, 0);
			}
		}
		
		for(int i = 0; i < menu.m_buttons.Length; i++)
		{
			Button b = menu.m_buttons[i];
			if(b.enabled== false) continue;
			bool isMouseOnButton = menu.m_buttons[i].rect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
			bool isButtonUpTouch = isMouseOnButton && isMouseClicked;
			
			Graphics.DrawTexture(b.rect, textures[i]);
			if(isButtonUpTouch)
			{
				b.callback.EnqueueButtonPress(b.id);
			}
			
		}
	}
	
	/// <summary>
	/// Maps a button id to its pending flag; Update does the actual work, and unknown ids are
	/// ignored.
	/// </summary>
	public override void OnClickedCallback(string buttonID) 
	{
		if(buttonID == "FB")
		{
			m_doFaceBookLogin = true;
		}
		if(buttonID == "TW")
		{
			m_doTwitterLogin = true;
		}
		if(buttonID == "PLAY")
		{
			m_doPlay = m_maxNumFramesToShowLoading;
		}
		if(buttonID == "QUIT")
		{
			m_doQuit = true;
		}
		if(buttonID == "HOW TO")
		{
			m_showTutorialPressed = true;
		}
	}

	/// <summary>
	/// Places the sound toggle at the right edge, centred at 2/3 of screen height, sized from the
	/// sound-on texture scaled by 0.4 times the aspect ratio.
	/// </summary>
	void computeSoundButtonRect()
	{
		Vector3 guiScale = Vector3.one;
		guiScale.x = Screen.width / m_presetResolution.x;
		guiScale.y = Screen.height / m_presetResolution.y;
		guiScale.z = 1.0f;
		
		float ratio = guiScale.x / guiScale.y;
		float w = 0.4f * ratio;
		
		float yOffset = Screen.height/3.0f;
		float yPos = yOffset*2; 
		
		float buttonWidth = m_soundOnTexture.width;
		float buttonHeight = m_soundOnTexture.height;
		
		// The 1.1 factor leaves a gap of a tenth of the button's width between the button and the
		// right screen edge.
		m_soundButtonRect = new Rect(Screen.width - buttonWidth * 1.1f * w, yPos - buttonHeight * 0.5f * w, buttonWidth * w, buttonHeight * w );
		yPos += yOffset;
	}
}
