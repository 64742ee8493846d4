using System;
using UnityEngine;

public static partial class Levels
{
	// The persistent achievements object and the news panel's avatars (built with the system objects).
	public static void BuildAchievementsAndNews()
	{
		// The thresholds are the script's own values, as the Inspector keeps them.
		Keep("AchievementsManager").AddComponent<AchievementsManager>();

		// The news panel of the screen fade shows the sender's and the stage boss's pictures on its avatar parts.
		foreach (GameObject go in EngineHost.AllGameObjects)
		{
			DialogNews news = go.GetComponent<DialogNews>();
			if (news == null)
				continue;
			foreach (GameObject avatar in new GameObject[] { news._NewsAvatar, news._NewsBossAvatar, news._ExtraPlaneAvatar })
			{
				if (avatar.GetComponent<Renderer>() == null)
					avatar.AddComponent<MeshRenderer>();
			}
		}
	}

	// The options screen of the main menu level, and the debug console that no screen opens.
	public static void BuildOptions()
	{
		DialogOptionsConsole options = Make("DialogOptionsConsole").AddComponent<DialogOptionsConsole>();
		Transform root = options.transform;
		// Up/Down belong to the options themselves (sliders, credits); Left/Right move between them.
		options._ButtonsMover = Make("ButtonsMover", root).AddComponent<TButtonsMover>();
		options._ButtonsMover._Horizontal = true;

		// The gamepad hints: the confirm hint is shown by the options that act on A; the row is lined up.
		GameObject confirm = Text(root, "BtnConfirm", "(A) CONFIRM").gameObject;
		GameObject back = Text(root, "BtnBack", "(B) BACK").gameObject;
		AlignConsoleButtons align = Make("Hints", root).AddComponent<AlignConsoleButtons>();
		align._Buttons = new Transform[] { confirm.transform, back.transform };

		options._BtnCloud = Option<BtnSelectOptionCloud>(root, "Btn_Options_Cloud", "CLOUD SAVE", b =>
		{
			b._BtnConfirm = confirm;
			b._EnabledSlider = StringsSlider(b.transform, "ON", "OFF");
		});

		string[] astrLanguages = new string[Enum.GetValues(typeof(LocalizationManager.ELanguageID)).Length];
		foreach (LocalizationManager.ELanguageID eLanguage in Enum.GetValues(typeof(LocalizationManager.ELanguageID)))
			astrLanguages[(int)eLanguage - (int)LocalizationManager.ELanguageID.ENGLISH] = eLanguage.ToString();
		Option<BtnSelectOptionLanguage>(root, "Btn_Options_Language", "LANGUAGE", b =>
		{
			b._BtnConfirm = confirm;
			b._ItemSlider = StringsSlider(b.transform, astrLanguages);
		});

		Option<BtnSelectOptionSfx>(root, "Btn_Options_Sfx", "SOUND EFFECTS", b =>
		{
			b._BtnConfirm = confirm;
			b._VolumeSlider = VolumeSlider(b.transform);
		});
		Option<BtnSelectOptionMusic>(root, "Btn_Options_Music", "MUSIC", b =>
		{
			b._BtnConfirm = confirm;
			b._VolumeSlider = VolumeSlider(b.transform);
		});
		Option<BtnSelectOptionRestore>(root, "Btn_Options_Restore_IAP", "RESTORE PURCHASES", b =>
		{
			b._BtnConfirm = confirm;
			b._AlignButtons = align;
		});
		Option<BtnSelectOptionCredits>(root, "Btn_Options_Credits", "CREDITS", b =>
		{
			b._BtnConfirm = confirm;
			b._CreditsSctroller = Credits(b.transform);
		});
		Option<BtnSelectOptionReset>(root, "Btn_Options_Reset_Progress", "RESET PROGRESS", b =>
		{
			b._BtnConfirm = confirm;
			b._AlignButtons = align;
		});

		BuildDebugConsole();
	}

	private static VerticalSliderStringsConsole StringsSlider(Transform parent, params string[] astrStrings)
	{
		VerticalSliderStringsConsole slider = Make("Slider", parent).AddComponent<VerticalSliderStringsConsole>();
		slider._Strings = astrStrings;
		slider._Text = Text(slider.transform, "Value", string.Empty);
		return slider;
	}

	private static VerticalSliderConsole VolumeSlider(Transform parent)
	{
		VerticalSliderConsole slider = Make("Slider", parent).AddComponent<VerticalSliderConsole>();
		slider._TextValue = Text(slider.transform, "Value", string.Empty);
		return slider;
	}

	// The credits: lines on a scroll that starts below the view and wraps once it has passed above it.
	private static CreditsScroller Credits(Transform parent)
	{
		CreditsScroller credits = Make("Credits", parent).AddComponent<CreditsScroller>();
		credits._Fade = Make("Fade", credits.transform).AddComponent<DialogFadeInOut>();
		credits._Scroll = Make("Scroll", credits._Fade.transform);
		credits._Scroll.transform.localPosition = new Vector3(0.0f, -4.0f, 0.0f);
		credits._StartShowingPos = credits._Scroll.transform.localPosition;
		credits._ScrollSpeed = 0.5f;
		string[] astrLines = { "CREDITS", "GAME DESIGN", "PROGRAMMING", "ART", "MUSIC AND SOUND", "TESTING", "THANK YOU FOR PLAYING" };
		for (int i = 0; i < astrLines.Length; ++i)
			Text(credits._Scroll.transform, "Line" + i, astrLines[i]).transform.localPosition = new Vector3(0.0f, -i, 0.0f);
		credits._MaxPosY = astrLines.Length + 4.0f;
		return credits;
	}

	// The debug console: built like the other dialogs (it registers and hides itself), but no screen opens it;
	// its stage, star and purchase shortcuts are not in the scene, so nothing can reach them.
	private static void BuildDebugConsole()
	{
		DialogDebugConsole console = Make("DialogDebugConsole").AddComponent<DialogDebugConsole>();
		Camera camera = console.gameObject.AddComponent<Camera>();
		camera.orthographic = true;
		console._SliderQuality = DebugSlider(console.transform, camera, "QUALITY", 2.0f);
		console._SliderResolutionScale = DebugSlider(console.transform, camera, "RESOLUTION", 1.0f);
		console._SliderPostpro = DebugSlider(console.transform, camera, "POSTPRO", 0.0f);
		console._SliderAntiAliasing = DebugSlider(console.transform, camera, "ANTIALIASING", -1.0f);
		Text(Make("BtnResume", console.transform).AddComponent<TDialogComponent>().transform, "Text", "(A) RESUME");
	}

	private static SliderHorizontal DebugSlider(Transform parent, Camera camera, string strLabel, float fPosY)
	{
		SliderHorizontal slider = Make("Slider" + strLabel, parent).AddComponent<SliderHorizontal>();
		slider.transform.localPosition = new Vector3(0.0f, fPosY, 0.0f);
		slider._Camera = camera;
		slider._Width = 4.0f;
		slider._Height = 0.5f;
		slider._Handle = Make("Handle", slider.transform).transform;
		Text(slider.transform, "Label", strLabel);
		return slider;
	}
}
