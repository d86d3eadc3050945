/*
 * Covers the pause menu and its options, on-screen text lines, the debug tools and god mode, the
 * scene checker with its object editor, the Messenger event hub, and small colour, tag and level
 * helpers. Most tests build a scene, run one frame so components start, then press keys or click
 * named GUI items. They check engine settings, component flags, or what Host recorded as drawn,
 * logged or requested.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The pause menu, on-screen text, debug and god mode, scene checks and editor,
// events and helpers.
public class MenuAndToolTests : SceneTest
{
	[Fact]
	public void PauseStopsTimeAndSoundAndContinueResumes()
	{
		Rig r = Rig.Build();
		Host.Frame();
		Press("Pause");
		// Pausing sets timeScale to 0, pauses the audio listener, blurs the camera and stops the
		// player's mouse look.
		Assert.Equal(0f, Time.timeScale);
		Assert.True(AudioListener.pause);
		Assert.True(r.Camera.GetComponent<BlurEffect>().enabled);
		Assert.False(r.Player.GetComponent<MouseLook>().enabled);
		float t = Time.time;
		Host.Run(1f);
		// Time.time does not advance through a second of Host.Run while paused.
		Assert.Equal(t, Time.time);
		// Continue undoes each of these.
		Click("btnContinuar");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(AudioListener.pause);
		Assert.False(r.Camera.GetComponent<BlurEffect>().enabled);
		Assert.True(r.Player.GetComponent<MouseLook>().enabled);
	}

	[Fact]
	public void OptionsSetVolumeQualityStatsAndControlsAndPauseStepsBack()
	{
		Rig r = Rig.Build();
		Host.Frame();
		Press("Pause");
		Click("btnOpciones");
		Host.GUIItem slider = Host.Drawn.First(i => i.Kind == "Slider");
		// A click a quarter of the way along the first slider sets the master volume to 0.25; two
		// frames let the GUI apply it.
		Host.Click(slider.X + slider.W * 0.25f, slider.Y + 5);
		Host.Frame();
		Host.Frame();
		Assert.Equal(0.25f, AudioListener.volume, 2);

		Host.GUIItem toolbar = Host.Find("texturasToolbar");
		// A click at 3/8 of the toolbar's width hits the centre of the second of four equal tabs;
		// 5/8 and 7/8 hit the third and fourth.
		Host.Click(toolbar.X + toolbar.W * 3 / 8, toolbar.Y + 10); Host.Frame();
		Assert.Contains("Anti Aliasing: 0x", Shown);
		Click("mas");
		// mas raises anti-aliasing from 0 to 2, with anisotropic filtering left off.
		Assert.Equal(2, QualitySettings.antiAliasing);
		Assert.Equal(AnisotropicFiltering.Disable, QualitySettings.anisotropicFiltering);
		Host.GUIItem brightness = Host.Drawn.Where(i => i.Kind == "Slider").ElementAt(1);
		// The middle of the second slider gives an exposure of 2.
		Host.Click(brightness.X + brightness.W / 2, brightness.Y + 5); Host.Frame(); Host.Frame();
		Assert.Equal(2f, r.Camera.GetComponent<Tonemapping>().exposureAdjustment, 1);
		Host.GUIItem sensitivity = Host.Drawn.Where(i => i.Kind == "Slider").Last();
		// At 55% along the last slider, sensitivity becomes 4 on both the player's horizontal look
		// and the camera's vertical look.
		Host.Click(sensitivity.X + sensitivity.W * 0.55f, sensitivity.Y + 5); Host.Frame(); Host.Frame();
		Assert.Equal(4f, r.Player.GetComponent<MouseLook>().sensitivityX);
		Assert.Equal(4f, r.Camera.GetComponent<MouseLook>().sensitivityY);

		Host.Click(toolbar.X + toolbar.W * 5 / 8, toolbar.Y + 10); Host.Frame();
		// On the third tab, desactivado turns the frame-rate label on.
		Click("desactivado");
		Host.Frame();
		Assert.Contains(Host.Drawn, i => i.Style == "labelFps");
		Host.Click(toolbar.X + toolbar.W * 7 / 8, toolbar.Y + 10); Host.Frame();
		Assert.Contains("Unity player version 4.6.9f1", Shown);

		// Pause inside the options steps back to the main pause page rather than closing the menu.
		Press("Pause");
		Assert.NotNull(Host.Find("btnContinuar"));
		Click("showControls");
		Assert.NotNull(Host.Find("controles_en"));
		Click("backButton");
		Assert.NotNull(Host.Find("btnContinuar"));
	}

	[Fact]
	public void QuitAsksFirstAndNoGoesBack()
	{
		Rig r = Rig.Build();
		Host.Frame();
		Press("Pause");
		Click("btnSalir");
		Assert.Contains("Are you sure you want to exit the game?", Shown);
		Click("noTex");
		// No leaves the game running and returns to the main pause page.
		Assert.False(Host.QuitRequested);
		Assert.NotNull(Host.Find("btnContinuar"));
		Click("btnSalir");
		Click("yesTex");
		Assert.True(Host.QuitRequested);
	}

	[Fact]
	public void PauseDoesNothingWhileItIsLocked()
	{
		Rig r = Rig.Build();
		Host.Frame();
		r.Scripts.GetComponent<PauseMenu>().canPause = false;
		Press("Pause");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(r.Scripts.GetComponent<PauseMenu>().paused);
	}

	[Fact]
	public void PickupLinesStackAndFadeInfoLinesFadeAndTheCursorShowsOnlyInMenus()
	{
		Rig r = Rig.Build(() => Rig.Add<CustomCursor>(GameObject.FindGameObjectWithTag("scripts")));
		Host.Frame();
		Assert.Null(Host.Find("cursorImage"));
		foreach (string line in new[] { "uno", "dos" })
		{
			ShowText text = r.Camera.AddComponent<ShowText>();
			text.title = line;
			text.timeAppear = Time.time;
			Host.Frame();
		}
		Host.Frame();
		Host.GUIItem uno = Host.Find("uno"), dos = Host.Find("dos");
		// Each new line is drawn above the older one, so the earlier line has the larger Y.
		Assert.True(uno.Y > dos.Y);
		Assert.Equal(1f, dos.Color.a);
		Host.Run(4.5f);
		// At 4.5 seconds the newer line is partly faded; by 10.5 seconds every ShowText has been
		// removed.
		Assert.InRange(Host.Find("dos").Color.a, 0.1f, 0.9f);
		Host.Run(6f);
		Assert.Empty(r.Camera.GetComponents<ShowText>());

		ShowInfo info = r.Camera.GetComponent<ShowInfo>();
		info.title = "Necesitas una llave para abrir esta puerta";
		info.timeAppear = Time.time;
		Host.Run(1f);
		// The info line is drawn in English, fully visible at one second and transparent by six.
		Assert.Equal(1f, Host.Find("You need a key to open this door").Color.a);
		Host.Run(5f);
		Assert.Equal(0f, Host.Find("You need a key to open this door").Color.a);

		Press("Inventory");
		Host.Mouse(300, 200);
		Host.Frame();
		// The cursor image appears only once a menu is open, and it is drawn at the mouse
		// position.
		Host.GUIItem cursor = Host.Find("cursorImage");
		Assert.Equal(300f, cursor.X);
		Assert.NotNull(Host.Find("normal"));
	}

	[Fact]
	public void DebugBuildsLetUseAndGSwitchGodModeToFlyAndGetTheLightsAndBattery()
	{
		Rig r = Rig.Build(() =>
		{
			Rig.Add<Init>(Rig.Make("Init"));
			GodMode god = GameObject.FindGameObjectWithTag("scripts").GetComponent<GodMode>();
			god.linterna = Rig.MakeItem<LinternaItem>("Linterna prefab", "2", "Untagged", new Vector3(0, -60, 0)).gameObject;
			god.zippo = Rig.MakeItem<ZippoItem>("Zippo prefab", "1", "Untagged", new Vector3(0, -60, 0)).gameObject;
		});
		Host.Frame();
		Host.Frame();
		Assert.True(CustomDebug.Instance.debugMode);
		GodMode godMode = r.Scripts.GetComponent<GodMode>();
		r.Scripts.GetComponent<Truenos>().enabled = true;
		// g is tapped while Use is held down.
		Host.Press("Use");
		Host.Tap("g");
		Host.Frame();
		Host.Release("Use");
		Host.Frame();
		Assert.True(godMode.enabledMode);
		// God mode switches off the player's collider and motor, and the Truenos component.
		Assert.False(r.Player.collider.enabled);
		Assert.False(r.Player.GetComponent<CharacterMotor>().enabled);
		Assert.False(r.Scripts.GetComponent<Truenos>().enabled);

		Host.Press("Jump");
		Host.Run(0.5f);
		Host.Release("Jump");
		// Holding Jump for half a second lifts the player to about y 5.
		Assert.InRange(r.Player.transform.position.y, 4.5f, 5.5f);
		Press("h");
		// h puts the linterna and zippo prefabs' ids in the first two slots and sets the battery
		// time to 1200.
		Assert.Equal(new[] { "2", "1" }, r.Inventory.inventory_items.Take(2).Select(i => i.id));
		Assert.Equal(1200f, r.PlayerScript.tiempoPila);

		Press("1");
		// Key 1 makes the ambient light white; key 2 turns on wireframe rendering.
		Assert.Equal(Color.white, RenderSettings.ambientLight);
		WireframeSeen seen = r.Camera.AddComponent<WireframeSeen>();
		Press("2");
		Assert.True(seen.wireframe);
	}

	// Sees whether the camera renders in wireframe: its OnPreRender comes after the debug camera's.
	class WireframeSeen : MonoBehaviour
	{
		/// <summary>
		/// Takes the value of GL.wireframe just before this camera renders.
		/// </summary>
		public bool wireframe;
		void OnPreRender() { wireframe = GL.wireframe; }
	}

	[Fact]
	public void ReleaseBuildsKeepGodModeOff()
	{
		// Host.DebugBuild outlives this test, so finally restores it even when an assert fails.
		Host.DebugBuild = false;
		try
		{
			Rig r = Rig.Build(() => Rig.Add<Init>(Rig.Make("Init")));
			Host.Frame();
			Host.Frame();
			Host.Press("Use");
			Host.Tap("g");
			Host.Frame();
			Assert.False(r.Scripts.GetComponent<GodMode>().enabledMode);
		}
		finally { Host.DebugBuild = true; }
	}

	[Fact]
	public void SceneChecksLogWhatIsWrongAndTheEditorMovesTurnsRestoresAndSaves()
	{
		GameObject caja = null;
		Rig r = Rig.Build(() =>
		{
			DebugEscena d = GameObject.FindGameObjectWithTag("scripts").GetComponent<DebugEscena>();
			d.RigidbodyCollision = true;
			d.prefabMalTamano = DebugEscena.prefabMalTamanoD.No_Uniforme;
			d.Editar = true;
			d.buscarFaltaMaterial = true;
			GameObject suelta = Rig.Make("Suelta");
			suelta.AddComponent<RigidbodyCollision>();
			caja = Rig.Make("Caja", null, null, InReach);
			caja.AddComponent<BoxCollider>();
			caja.AddComponent<MeshRenderer>();
			caja.AddComponent<Rigidbody>();
			caja.transform.localScale = new Vector3(1, 2, 1);
		});
		// The checker logs during the build, so these messages exist before the first frame;
		// nothing is logged against Floor.
		Assert.Contains(Host.Log, l => l.Contains("Suelta tiene RigidbodyCollision, pero no tiene collider"));
		Assert.Contains(Host.Log, l => l.Contains("Caja no tiene una escala 1,1,1 y no es uniforme"));
		Assert.DoesNotContain(Host.Log, l => l.Contains("Floor no tiene"));
		Assert.Contains("Log: El objeto Caja no tiene material!", Host.Log);
		Host.Frame();
		Press("b");
		Assert.Contains("Log: Seleccionado objeto: Caja", Host.Log);
		Host.Press("v");
		Host.Axis("Mouse X", 5);
		Host.Frame();
		Host.Axis("Mouse X", 0);
		Host.Release("v");
		Host.Frame();
		// Holding v with Mouse X at 5 for one frame moves the box to x 0.5; mouse look is back
		// once v is released.
		Assert.Equal(0.5f, caja.transform.position.x, 2);
		Assert.True(r.Camera.GetComponent<MouseLook>().enabled);
		Host.Press("c");
		Host.Axis("Mouse X", 30);
		Host.Frame();
		Host.Axis("Mouse X", 0);
		Host.Release("c");
		// Holding c with Mouse X at 30 turns the box by -30 degrees, to 330.
		Assert.Equal(330f, caja.transform.eulerAngles.y, 1);
		Press("x");
		string prefs = File.ReadAllText(Path.Combine(Host.DataPath, "PlayerPrefs.txt"));
		// x writes the position to PlayerPrefs.txt in the data folder, under the object's name and
		// instance id.
		Assert.Contains("Caja " + caja.GetInstanceID() + ".x=0.5", prefs);
		Press("z");
		// z puts the box back where it was built, with no rotation.
		Assert.Equal(InReach, caja.transform.position);
		Assert.Equal(0f, caja.transform.eulerAngles.y);
	}

	[Fact]
	public void ListenersHearBroadcastsWithTheirPayloadUntilALevelLoads()
	{
		Rig r = Rig.Build();
		GameObject heard = null;
		int calls = 0;
		Messenger.AddListener<GameObject>("openDoor", g => heard = g);
		Messenger.AddListener("fleeComplete", () => calls++);
		Messenger.Broadcast("openDoor", r.Player);
		Messenger.Broadcast("fleeComplete");
		Assert.Same(r.Player, heard);
		Assert.Equal(1, calls);
		// Broadcasting an event nobody listens to throws, and so does broadcasting openDoor
		// without the GameObject its listener expects.
		Assert.Throws<Messenger.BroadcastException>(() => Messenger.Broadcast("nobody"));
		Assert.Throws<Messenger.BroadcastException>(() => Messenger.Broadcast("openDoor"));

		Application.LoadLevel("Creditos");
		Host.Frame();
		// After a level load the helper object exists and the earlier listeners are gone, so
		// fleeComplete now throws.
		Assert.NotNull(GameObject.Find("MessengerHelper"));
		Assert.Throws<Messenger.BroadcastException>(() => Messenger.Broadcast("fleeComplete"));
	}

	[Fact]
	public void ColoursSurviveHexAndBackAndTheNamesMatchTheLevels()
	{
		Color32 color = new Color32(10, 200, 33, 255);
		// Each channel becomes two uppercase hex digits in RGBA order: 10, 200, 33 and 255 give
		// 0A, C8, 21 and FF.
		Assert.Equal("0AC821FF", Utilities.ColorToHex(color));
		Assert.Equal((Color)color, Utilities.HexToColor(Utilities.ColorToHex(color)));
		Assert.Equal(new Color(1, 1, 1, 1), Utilities.HexToColor("FFFFFF00"));
		Assert.Equal("scripts", Tags.gameController);
		Assert.Equal("00_Menu", Levels.MENU);
	}
}
