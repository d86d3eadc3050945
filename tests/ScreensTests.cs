/*
 * Drives the title screens and level changes through Host's simulated frames, clicks and key
 * presses, then checks which level Host reports as loaded and what text is shown. Most tests build
 * a camera with Camera, attach the screen's script and advance time with Host.Run or Host.Frame.
 * Each timed switch is bounded by one assertion just before it and one just after. The level-door
 * and corridor tests instead build a player scene with Rig.Build and step frames until the loaded
 * level is no longer Video_Splash.
 */
using UnityEngine;
using Xunit;

// Splash, menus, credits, loading and level change, intro corridor.
public class ScreensTests : SceneTest
{
	/// <summary>
	/// Scripts are added by their short type name through the string overload of AddComponent, so
	/// every listed type takes the same path, and each new component is handed to Rig.Fill. Order
	/// matters: later scripts are added after the earlier ones already exist on the camera.
	/// </summary>
	static GameObject Camera(params System.Type[] scripts)
	{
		GameObject camera = Rig.Make("Main Camera", "MainCamera");
		camera.AddComponent<Camera>();
		foreach (System.Type t in scripts) Rig.Fill(camera.AddComponent(t.Name));
		return camera;
	}

	[Fact]
	public void SplashPlaysTheMovieThenLoadsTheMenuAfterSevenSeconds()
	{
		MovieTexture movie = Host.Movie("splash");
		Camera().AddComponent<videoSplashScreen>().VideoSplash = movie;
		// At 6.5 s the level is still Video_Splash and the movie is playing; one more second
		// reaches 00_Menu, which places the switch between 6.5 and 7.5 s.
		Host.Run(6.5f);
		Assert.True(Host.IsPlaying(movie));
		Assert.Equal("Video_Splash", Host.LoadedLevel);
		Host.Run(1f);
		Assert.Equal("00_Menu", Host.LoadedLevel);
	}

	[Fact]
	public void SplashSkipsOnEscapeAndTheFinalVideoGoesToLevelOneAfterTenSeconds()
	{
		Camera().AddComponent<videoSplashScreen>().VideoSplash = Host.Movie("splash");
		// One frame runs before Escape so the splash script has updated at least once when the key
		// arrives.
		Host.Frame();
		Press("escape");
		Assert.Equal("00_Menu", Host.LoadedLevel);

		Camera().AddComponent<videoFinal>().VideoFinal = Host.Movie("final");
		// Nothing changes by 9.5 s, and after Creditos is loaded a fresh camera is made, so the
		// later check of level index 1 at 10.2 s is a change caused by the final video's timer.
		Host.Run(9.5f);
		Assert.Equal("00_Menu", Host.LoadedLevel);
		Application.LoadLevel("Creditos");
		Host.Frame();
		Camera().AddComponent<videoFinal>().VideoFinal = Host.Movie("final");
		Host.Run(10.2f);
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void MenuFadesInThenStartFadesOutAndLoadsTheCorridorWithTheChosenLanguages()
	{
		// Animation and CameraFade are listed before MenuPrincipal so both are already on the
		// camera when the menu script is added and filled.
		GameObject camera = Camera(typeof(Animation), typeof(CameraFade), typeof(MenuPrincipal));
		CameraFade fade = camera.GetComponent<CameraFade>();
		Host.Frame();
		// The overlay is fully opaque after the first frame and at alpha 0 to three decimals six
		// seconds later, so the fade-in ends within that time.
		Assert.Equal(1f, fade.currentScreenOverlayColor.a);
		Host.Run(6f);
		Assert.Equal(0f, fade.currentScreenOverlayColor.a, 3);
		Assert.Contains("Voices: English", Shown);

		// The coordinates hit the two pickers on Host's screen; choosing Spanish in both renames
		// the labels, and after start, 1 is stored under both lang and subtitles.
		Host.Click(730, 620); Host.Frame();        // opens the voices picker
		Host.Click(730, 592); Host.Frame();        // Spanish
		Host.Click(1100, 620); Host.Frame();       // opens the text picker
		Host.Click(1100, 592); Host.Frame();       // Spanish
		Assert.Contains("Voces: Spanish", Shown);
		Assert.Contains("Textos: Spanish", Shown);

		Click("start");
		// One second after start the overlay is solid black but Video_Splash is still loaded; the
		// corridor level only follows by 2.1 s.
		Host.Run(1f);
		Assert.Equal(Color.black, fade.currentScreenOverlayColor);
		Assert.Equal("Video_Splash", Host.LoadedLevel);
		Host.Run(1.1f);
		Assert.Equal("0_Pasillo_Oscuro", Host.LoadedLevel);
		Assert.Equal(1, PlayerPrefs.GetInt("lang", 0));
		Assert.Equal(1, PlayerPrefs.GetInt("subtitles", 0));
	}

	[Fact]
	public void MenuSpaceStopsTheIntroCameraMoveAndItsOtherButtonsLoadCreditsOrQuit()
	{
		GameObject camera = Camera(typeof(Animation), typeof(CameraFade), typeof(MenuPrincipal));
		// cameraPosition is where Space must leave the camera: the intro animation stops and the
		// transform is exactly (3, 2, 1).
		camera.GetComponent<MenuPrincipal>().cameraPosition = new Vector3(3, 2, 1);
		camera.animation.Play("intro");
		Host.Frame();
		Press("space");
		Assert.False(camera.animation.IsPlaying("intro"));
		Assert.Equal(new Vector3(3, 2, 1), camera.transform.position);

		// Salir only sets Host's quit flag and does not end the run, so Creditos can still be
		// clicked afterwards.
		Click("salir");
		Assert.True(Host.QuitRequested);
		Click("creditos");
		Assert.Equal("Creditos", Host.LoadedLevel);
	}

	[Fact]
	public void SimpleMenuPlaysLevelOneOrQuits()
	{
		Camera(typeof(Menu));
		Host.Frame();
		Click("Salir");
		Assert.True(Host.QuitRequested);
		// In this simpler menu Jugar loads 00_Menu and locks the cursor.
		Click("Jugar");
		Assert.Equal("00_Menu", Host.LoadedLevel);
		Assert.True(Screen.lockCursor);
	}

	[Fact]
	public void CreditsScrollTheTextUpAndGoBackToTheMenuOnPauseOrAfterSeventySeconds()
	{
		Camera(typeof(Creditos));
		Host.Frame();
		Host.GUIItem text = Host.Drawn.Find(i => i.Style == "creditosText");
		Assert.Contains("Credits", text.Text);
		// The credits text must rise by more than 90 in y over two seconds, read from Host.Drawn
		// before and after.
		float y = text.Y;
		Host.Run(2f);
		Assert.True(Host.Drawn.Find(i => i.Style == "creditosText").Y < y - 90);
		Press("Pause");
		Assert.Equal("00_Menu", Host.LoadedLevel);

		Camera(typeof(Creditos));
		// 69.5 s and 70.2 s bound the timer. Creditos is loaded again before the last run, so the
		// final 00_Menu check reflects a change made by that timer and not the earlier Pause.
		Host.Run(69.5f);
		Assert.Equal("00_Menu", Host.LoadedLevel);
		Application.LoadLevel("Creditos");
		Host.Frame();
		Camera(typeof(Creditos));
		Host.Run(70.2f);
		Assert.Equal("00_Menu", Host.LoadedLevel);
	}

	[Fact]
	public void LoadingScreenLoadsTheCorridorAndLevelLoaderLoadsItsLevel()
	{
		Camera(typeof(LoadingScene));
		Host.Frame();
		Assert.Equal("0_Pasillo_Oscuro", Host.LoadedLevel);
		Camera(typeof(LevelLoader)).GetComponent<LevelLoader>().LoadLevel("10_Flashback");
		Host.Frame();
		Assert.Equal("10_Flashback", Host.LoadedLevel);
	}

	static ChangeLevel LevelDoor(Rig r)
	{
		// The door is tagged puertaNivel at InReach and set to room 7, the same room the key in
		// the next test carries.
		GameObject door = Rig.Make("Puerta nivel", "puertaNivel", null, InReach);
		door.AddComponent<BoxCollider>();
		ChangeLevel change = Rig.Add<ChangeLevel>(door);
		change.room = 7;
		return change;
	}

	[Fact]
	public void LevelDoorTakesTheRoomKeyFadesShowsTheLoadingScreenAndLoadsTheNextFloor()
	{
		ChangeLevel door = null;
		keyItem key = null;
		Rig r = Rig.Build(() => { door = LevelDoor(null); key = Rig.MakeItem<keyItem>("Llave", "300", "keyPickable", new Vector3(5, 0, 5)); key.room = 7; });
		Host.Frame();
		// The key is added with quantity 1. After Use it is no longer in the list, and the list
		// length is 15.
		r.Inventory.AddItem(1, key, false);
		Press("Use");
		Assert.DoesNotContain(key, r.Inventory.inventory_items);
		Assert.Equal(15, r.Inventory.inventory_items.Count);
		Host.Run(1.1f);
		Assert.DoesNotContain("You need the key to go to the next floor", Shown);
		Assert.Equal(Color.black, r.Camera.GetComponent<CameraFade>().currentScreenOverlayColor);
		while (Host.LoadedLevel == "Video_Splash" && Time.time < 5) Host.Frame();
		// The loop above waits for the level to change or for five seconds to pass. By then a
		// LoadingScreen object must exist and the second floor must be loaded.
		Assert.NotNull(Host.Find("LoadingScreen"));
		Assert.Equal("02_Crows_Eye_Planta_2", Host.LoadedLevel);
	}

	[Fact]
	public void LevelDoorWithoutTheKeyStaysShutAndSaysSo()
	{
		ChangeLevel door = null;
		Rig r = Rig.Build(() => door = LevelDoor(null));
		Host.Frame();
		// With no key held, Use leaves the door locked, keeps Video_Splash loaded and shows the
		// message.
		Press("Use");
		Host.Run(2f);
		Assert.True(door.locked);
		Assert.Equal("Video_Splash", Host.LoadedLevel);
		Assert.Contains("You need the key to go to the next floor", Shown);
	}

	[Fact]
	public void IntroCorridorLocksThePlayerPushesItOnShowsTheControlsAndLetsTheNextLevelInAtTheDoor()
	{
		GameObject door = null;
		Rig r = Rig.Build(() =>
		{
			// A near door: the push reaches it before the next level is ready, and waits there.
			door = Rig.Make("Puerta", null, null, new Vector3(0, 1, 10));
			// A thin box two units wide at z = 10, with a collider, lies on the player's path
			// along z.
			door.transform.localScale = new Vector3(2, 2, 0.2f);
			door.AddComponent<BoxCollider>();
			PasilloOscuro pasillo = Rig.Add<PasilloOscuro>(GameObject.FindGameObjectWithTag("Player"));
			pasillo.puerta = door;
			pasillo.puertaIzquierda = Rig.Make("Izquierda");
			pasillo.puertaDerecha = Rig.Make("Derecha");
			pasillo.curva = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 0.1f));
		});
		// Each effect is looked up by its short type name and enabled before the first frame.
		foreach (System.Type effect in new[] { typeof(Bloom), typeof(BloomAndLensFlares), typeof(NoiseAndGrain), typeof(ColorCorrectionCurves), typeof(ContrastEnhance) })
			((Behaviour)r.Camera.GetComponent(effect.Name)).enabled = true;
		Host.Frame();
		// On the first frame the player can neither move nor pause. After one second the player
		// has passed z = 3 and no controls image exists yet.
		Assert.False(r.Player.GetComponent<CharacterMotor>().canControl);
		Assert.False(r.Scripts.GetComponent<PauseMenu>().canPause);
		Host.Run(1f);
		Assert.True(r.Player.transform.position.z > 3);
		Assert.Null(Host.Find("controles_en"));
		while (Host.LoadedLevel == "Video_Splash" && Time.time < 4) Host.Frame();
		// The frame that lets the level in still drew the controls.
		Assert.NotNull(Host.Find("controles_en"));
		Assert.Equal("01_Crows_Eye_Planta_3", Host.LoadedLevel);
		// The level switch must land between 2 and 2.2 s of game time.
		Assert.InRange(Time.time, 2f, 2.2f);
	}
}
