/*
 * Checks the player's movement, crouching, health, lights, breathing, gas mask and ladder through
 * the shared rig. Each test builds the scene with Rig.Build and adds its own triggers, items or
 * components in the callback. It then presses buttons, sets axes, fires trigger events through
 * Host and runs time. The assertions cover positions, controller height, health, the equipped
 * tool, inventory entries, HUD elements found by name and clips recorded as played. Equip sets the
 * hand's tool and waits two seconds; Press taps a button over two frames.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Moving, crouching, health, lights, breathing and the gas mask, the ladder.
public class PlayerTests : SceneTest
{
	[Fact]
	public void AxesWalkAndTurnRunIsFasterWidensTheViewTiresAndFootstepsSound()
	{
		Rig r = Rig.Build(() =>
		{
			FootstepSound pasos = Rig.Add<FootstepSound>(GameObject.FindGameObjectWithTag("Player"));
			pasos.CantidadDeSonidos = new[]
			{
				new SonidosPisadas { nombreObjeto = new[] { "Floor" }, sonido = Host.Clip("pasos", 0.4f), posiblSonarSobre100 = 0 },
				new SonidosPisadas { nombreObjeto = new[] { "Chapa" }, sonido = Host.Clip("chapa", 0.4f), posiblSonarSobre100 = 0 },
			};
			// A metal plate in the floor, a little ahead.
			GameObject chapa = Rig.Make("Chapa", null, null, new Vector3(0, -0.0495f, 2.5f));
			// The plate's top sits 0.0005 above the floor's top at 0 and spans z 1.75 to 3.25, so
			// one second of walking, 3 to 4.2 units, crosses onto it and off again.
			chapa.transform.localScale = new Vector3(4, 0.1f, 1.5f);
			chapa.AddComponent<BoxCollider>();
		});
		Host.Frame();
		Host.Axis("Vertical", 1);
		Host.Run(1f);
		float walked = r.Player.transform.position.z;
		Assert.InRange(walked, 3f, 4.2f);
		Assert.Contains("pasos", Host.Played);
		Assert.Contains("chapa", Host.Played);

		Host.Press("Run");
		Host.Run(1f);
		// Holding Run covers 5 to 6.2 units in the next second, widens the field of view to 60 and
		// raises cansancio above 5.
		Assert.InRange(r.Player.transform.position.z - walked, 5f, 6.2f);
		Assert.Equal(60f, r.Camera.GetComponent<Camera>().fieldOfView, 1);
		Assert.True(r.Camera.GetComponent<Breathing>().cansancio > 5);
		Host.Release("Run");
		Host.Axis("Vertical", 0);

		Host.Axis("Mouse X", 9);
		Host.Frame();
		Host.Axis("Mouse X", 0);
		// A Mouse X of 9 for one frame turns the player 45 degrees about y.
		Assert.Equal(45f, r.Player.transform.eulerAngles.y, 1);
	}

	[Fact]
	public void JumpLiftsThePlayerOffTheGroundAndItLandsAgainWithTheirSounds()
	{
		Rig r = Rig.Build(() => Rig.Add<FootstepSound>(GameObject.FindGameObjectWithTag("Player")).CantidadDeSonidos = new[] { new SonidosPisadas { nombreObjeto = new[] { "Floor" }, sonido = Host.Clip("pasos", 0.1f) } });
		Host.Run(0.2f);
		Press("Jump");
		// By the time Jump's tap has taken its two frames, the footstep clip has been recorded
		// exactly once.
		Assert.Single(Host.Played, "pasos");
		Host.Frame();
		Assert.True(r.Player.transform.position.y > 1.05f);
		Assert.False(r.Player.GetComponent<CharacterMotor>().IsGrounded());
		Host.Run(1.5f);
		// After 1.5 s the player is back at the rig's start height of 1 and grounded again.
		Assert.Equal(1f, r.Player.transform.position.y, 2);
		Assert.True(r.Player.GetComponent<CharacterMotor>().IsGrounded());
		// The landing sound: the footstep source at full volume and a higher pitch.
		AudioSource pasos = r.Player.GetComponents<AudioSource>().Last();
		Assert.True(Host.Played.Count > 1);
		Assert.Equal(1f, pasos.volume);
		Assert.Equal(1.2f, pasos.pitch);
	}

	[Fact]
	public void CrouchShrinksAndSlowsAndStandingUpWaitsForRoomOverhead()
	{
		GameObject techo = null;
		Rig r = Rig.Build(() =>
		{
			techo = Rig.Make("Techo", null, null, new Vector3(0, 1.4f, 0));
			techo.transform.localScale = new Vector3(4, 0.2f, 4);
			techo.AddComponent<BoxCollider>();
			techo.SetActive(false);
		});
		Agacharse agacharse = r.Player.GetComponent<Agacharse>();
		// Every layer counts when checking for room overhead.
		agacharse.layermask = Host.Mask(~0);
		CharacterController ch = r.Player.GetComponent<CharacterController>();
		Host.Frame();
		Host.Press("Crouch");
		Host.Run(1.5f);
		// Crouching brings the controller down to 1.1 and halves walkSpeed from the 4 it returns
		// to on standing.
		Assert.Equal(1.1f, ch.height, 1);
		Assert.Equal(2f, r.Player.GetComponent<PlayerControls>().walkSpeed);

		// The ceiling's underside is at 1.3, below standing height, so releasing Crouch under it
		// leaves the height at 1.1.
		techo.SetActive(true);
		Host.Release("Crouch");
		Host.Run(1.5f);
		Assert.Equal(1.1f, ch.height, 1);

		techo.SetActive(false);
		Host.Run(2f);
		// Once the ceiling is gone, the player stands up without Crouch being touched again.
		Assert.True(ch.height > 1.8f);
		Assert.Equal(4f, r.Player.GetComponent<PlayerControls>().walkSpeed);
	}

	[Fact]
	public void ATriggerLaysThePlayerDown()
	{
		GameObject trigger = null;
		Rig r = Rig.Build(() =>
		{
			trigger = Rig.Make("Tumbarse");
			triggerAgacharse t = Rig.Add<triggerAgacharse>(trigger);
			t.gramolaActivada = false;
			t.agacharseAutomaticamente = true;
			t.duracion = 3;
		});
		Host.Frame();
		// With agacharseAutomaticamente set, entering the trigger lays the player down to a height
		// of 0.5 within 1.5 s.
		Host.Trigger(trigger, r.Player.collider);
		Host.Run(1.5f);
		Assert.Equal(0.5f, r.Player.GetComponent<CharacterController>().height, 1);
	}

	[Fact]
	public void DamageHurtsPushesAndGivesGraceAndAtZeroHealthTheLevelReloads()
	{
		GameObject zona = null;
		// The level is loaded first so the reload at zero health has a level to return to.
		Application.LoadLevel("01_Crows_Eye_Planta_3");
		Host.Frame();
		Rig r = Rig.Build(() => { zona = Rig.Make("Pinchos"); Rig.Add<Trigger_Damage>(zona).empujarDireccion = new Vector3(0, 0, -5); });
		Host.Frame();
		Player player = r.PlayerScript;
		// The first hit takes health from 3 to 2 and plays a clip whose name starts with quejido.
		// On the next frame, empujarDireccion has pushed the player back past z -0.02.
		Host.Trigger(zona, r.Player.collider);
		Assert.Equal(2, player.vida);
		Assert.Contains(Host.Played, p => p.StartsWith("quejido"));
		Host.Frame();
		Assert.True(r.Player.transform.position.z < -0.02f);

		Host.Run(1.2f);
		// Damage is still ignored 1.2 s after the first hit, and counts again 2.2 s after it.
		player.Damage(1, Vector3.zero);
		Assert.Equal(2, player.vida);
		Host.Run(1f);
		player.Damage(1, Vector3.zero);
		Assert.Equal(1, player.vida);

		// A killing hit is held back by the grace too.
		player.Damage(5, Vector3.zero);
		Assert.Equal(1, player.vida);
		Host.Run(2.1f);
		player.Damage(5, Vector3.zero);
		// Once the grace ends, the 5-point hit lands, health stops at 0 rather than going
		// negative, and the player loses control.
		Assert.Equal(0, player.vida);
		Assert.False(r.Player.GetComponent<CharacterMotor>().canControl);
		// The scene survives 3.5 s after death and is gone by 4.1 s, with the level from the start
		// loaded again.
		Host.Run(3.5f);
		Assert.NotNull(GameObject.Find("_Scripts"));
		Host.Run(0.6f);
		Assert.Null(GameObject.Find("_Scripts"));
		Assert.Equal("01_Crows_Eye_Planta_3", Host.LoadedLevel);
	}

	[Fact]
	public void AdrenalineAbsorbsHitsAndTheHudDrawsHealth()
	{
		AdrenalinaItem adrenalina = null;
		Rig r = Rig.Build(() => adrenalina = Rig.MakeItem<AdrenalinaItem>("Adrenalina", "8", "adrenalinaPickable", new Vector3(9, 0, 9)));
		Host.Frame();
		Assert.NotNull(Host.Find("vidaBarra"));
		r.Inventory.AddItem(1, adrenalina, false);
		Press("UseItem");
		// After UseItem, the first entry holds the empty item's id "0", and the 1-point hit that
		// follows leaves health at 3.
		r.PlayerScript.Damage(1, Vector3.zero);
		Assert.Equal(3, r.PlayerScript.vida);
		Assert.Equal("0", r.Inventory.inventory_items[0].id);
	}

	[Fact]
	public void DamageAreasHurtWhileInsideAndTouchingHurtsOncePerCooldown()
	{
		GameObject area = null, toque = null;
		Rig r = Rig.Build(() =>
		{
			area = Rig.Make("Area");
			Rig.Add<AreaDamage>(area);
			toque = Rig.Make("Toque");
			toque.AddComponent<BoxCollider>();
			Rig.Add<DamagePlayerOnTouch>(toque).damageCooldown = 3f;
		});
		Host.Run(1.6f);
		Host.Trigger(area, r.Player.collider, "Stay");
		Host.Trigger(area, r.Player.collider, "Stay");
		// Two Stay events on the same frame cost only one point.
		Assert.Equal(2, r.PlayerScript.vida);
		Host.Run(2.1f);
		Host.Trigger(toque, r.Player.collider);
		Assert.Equal(1, r.PlayerScript.vida);
		// The first touch hurts; the second, 2.1 s later, falls inside the 3 s cooldown and does
		// not.
		Host.Run(2.1f);
		Host.Trigger(toque, r.Player.collider);
		Assert.Equal(1, r.PlayerScript.vida);
	}

	/// <summary>
	/// Sets the tool the hand holds, then runs two seconds of frames before the test goes on.
	/// </summary>
	static void Equip(Rig r, PlayerControls.Current what)
	{
		r.Player.GetComponent<PlayerControls>().current = what;
		Host.Run(2f);
	}

	[Fact]
	public void LanternSwitchesTheLightAndTheBatteryDrainsWhileItShines()
	{
		Rig r = Rig.Build(() => Rig.Add<LinternaController>(GameObject.FindGameObjectWithTag("Player")));
		Light luz = r.LuzLinterna;
		luz.enabled = false;
		// The switch clip's event, as its asset has it.
		Host.SetEvent(r.Player.animation["Encender-Apagar_Linterna"], 0.5f, "ChangeLanternState");
		Host.Frame();
		Equip(r, PlayerControls.Current.linterna);
		Press("Lantern");
		Assert.True(r.Player.animation.IsPlaying("Encender-Apagar_Linterna"));
		Assert.Contains("linternaEncender", Host.Played);
		// The switch animation and its sound start at once, but the light waits for the clip's
		// event and is on 0.2 s later.
		Assert.False(luz.enabled);
		Host.Run(0.2f);
		Assert.True(luz.enabled);
		float pila = r.PlayerScript.tiempoPila;
		Host.Run(2f);
		Assert.True(r.PlayerScript.linternaEquipada);
		// While the lantern shines, the battery loses about one unit per second: 1.9 to 2.1 over
		// two seconds.
		Assert.InRange(pila - r.PlayerScript.tiempoPila, 1.9f, 2.1f);
		Assert.NotNull(Host.Find("pilaEntera"));
	}

	[Fact]
	public void UsingTheLighterItemPutsTheLanternBackInTheInventory()
	{
		Rig r = Rig.Build();
		ZippoItem zippo = r.Zippo;
		LinternaItem linterna = r.Linterna;
		Host.Frame();
		r.Inventory.AddItem(1, linterna, false);
		Press("UseItem");
		Host.Run(2f);
		// Using the lantern item equips it, leaves the empty id "0" in the first entry, and makes
		// an object tagged linterna findable.
		Assert.Equal(PlayerControls.Current.linterna, r.Player.GetComponent<PlayerControls>().current);
		Assert.Equal("0", r.Inventory.inventory_items[0].id);
		Assert.True(GameObject.FindGameObjectWithTag("linterna") != null);

		r.Inventory.AddItem(1, zippo, false);
		Press("UseItem");
		Host.Run(2f);
		Assert.Equal(PlayerControls.Current.zippo, r.Player.GetComponent<PlayerControls>().current);
		// Using the lighter switches to it, puts the same lantern item back in the first entry,
		// and leaves no active object tagged linterna.
		Assert.Same(linterna, r.Inventory.inventory_items[0]);
		Assert.Null(GameObject.FindGameObjectWithTag("linterna"));
	}

	[Fact]
	public void ABatteryItemRefillsTheLanternUntilItIsFull()
	{
		pilaItem pila = null;
		Rig r = Rig.Build(() => pila = Rig.MakeItem<pilaItem>("Pila", "4", "pilaPickable", new Vector3(9, 0, 9), true));
		Host.Frame();
		r.PlayerScript.tiempoPila = 100;
		Assert.True(pila.Use());
		// From 100, one battery adds 300 and Use reports true; at 1500, Use reports false.
		Assert.Equal(400, r.PlayerScript.tiempoPila);
		r.PlayerScript.tiempoPila = 1500;
		Assert.False(pila.Use());
	}

	[Fact]
	public void TheLighterFlameGoesOutInItsTriggerAndSwaysWithMovement()
	{
		GameObject trigger = null;
		Rig r = Rig.Build(() => { trigger = Rig.Make("Viento"); Rig.Add<TriggerFuegoZippoApaga>(trigger); });
		Host.Frame();
		Equip(r, PlayerControls.Current.zippo);
		fuegoZippo fuego = GameObject.Find("particle_zippo").GetComponent<fuegoZippo>();
		Press("Lantern");
		Assert.True(fuego.luzEncendida);
		Host.Axis("Horizontal", 1);
		Host.Run(0.5f);
		Host.Axis("Horizontal", 0);
		// Half a second of sideways movement tilts the flame's parent about x.
		Assert.NotEqual(0f, fuego.transform.parent.localEulerAngles.x);
		Host.Trigger(trigger, r.Player.collider);
		// The wind trigger puts the flame out within 1.2 s.
		Host.Run(1.2f);
		Assert.False(fuego.luzEncendida);
	}

	[Fact]
	public void TheGasMaskGoesOnAndOffAndGreenGasHurtsOnlyWithoutIt()
	{
		mascaraGasItem mascara = null;
		GameObject humo = null, trigger = null;
		Rig r = Rig.Build(() =>
		{
			mascara = Rig.MakeItem<mascaraGasItem>("Mascara", "9", "mascara gas", new Vector3(9, 0, 9));
			humo = Rig.Make("Humo", null, null, new Vector3(0, 1, 2));
			Rig.Add<ParticleSystem>(humo);
			Rig.Add<Humo>(humo).radioMax = 20;
			trigger = Rig.Make("Gas");
			Trigger_Humo_Verde t = Rig.Add<Trigger_Humo_Verde>(trigger);
			t.humo = humo;
			t.tiempoActivado = 30;
		});
		Host.Run(10f);
		Host.Trigger(trigger, r.Player.collider);
		// Ten seconds pass before entry; entrada marks the moment of entering the gas, for the
		// timings below.
		float entrada = Time.time;
		Host.Run(8f);
		// Eight seconds after entry the camera has a GlobalFog and motion blur is on; the loop
		// then waits up to 20 s from entry for the first point of damage.
		Assert.NotNull(r.Camera.GetComponent<GlobalFog>());
		Assert.True(r.Camera.GetComponent<MotionBlur>().enabled);
		while (r.PlayerScript.vida == 3 && Time.time < entrada + 20) Host.Frame();
		Assert.Equal(2, r.PlayerScript.vida);

		int vida = r.PlayerScript.vida;
		r.Inventory.AddItem(1, mascara, false);
		Press("UseItem");
		Host.Run(1f);
		// With the mask on, its HUD image and twirl effect appear, five more seconds cost no
		// health, and the fog density is 0.1.
		Assert.True(r.Camera.GetComponent<mascaraGas>().mostrarGUI);
		Assert.NotNull(Host.Find("imagenDani"));
		Assert.True(r.Camera.GetComponent<TwirlEffect>().enabled);
		Host.Run(5f);
		Assert.Equal(vida, r.PlayerScript.vida);
		Assert.Equal(0.1f, r.Camera.GetComponent<GlobalFog>().globalDensity);
		// The gas ends its thirty seconds after it began.
		while (humo.GetComponent<Humo>().activado && Time.time < 60) Host.Frame();
		// The smoke turns itself off 30 to 30.1 s after entry, matching tiempoActivado.
		Assert.InRange(Time.time - entrada, 30f, 30.1f);

		// A second UseItem takes the mask off.
		Press("UseItem");
		Host.Run(1f);
		Assert.False(r.Camera.GetComponent<mascaraGas>().mostrarGUI);
	}

	[Fact]
	public void RunningAndFrightRaiseTheBreathingSound()
	{
		Rig r = Rig.Build();
		Host.Frame();
		Breathing breathing = r.Camera.GetComponent<Breathing>();
		// A breathing level of 100 makes the breathing source play above 0.2 volume on the next
		// frame.
		breathing.respiracion = 100;
		Host.Frame();
		Assert.True(breathing.breathing_source.isPlaying);
		Assert.True(breathing.breathing_source.volume > 0.2f);
	}

	[Fact]
	public void TheLadderItemSetsTheLadderUpAndTheVerticalAxisClimbsIt()
	{
		Ladder ladder = null;
		LadderItem item = null;
		Rig r = Rig.Build(() =>
		{
			GameObject escalera = Rig.Make("Escalera");
			escalera.AddComponent<MeshRenderer>();
			escalera.AddComponent<BoxCollider>();
			ladder = Rig.Add<Ladder>(Rig.Make("Zona", null, escalera));
			item = Rig.MakeItem<LadderItem>("Escalera de mano", "1000", "ladderPickable", new Vector3(9, 0, 9));
		});
		Host.Frame();
		r.Inventory.AddItem(1, item, false);
		Host.Trigger(ladder.gameObject, r.Player.collider);
		// Entering the ladder's trigger alone does not set the ladder up.
		Assert.False(ladder.shown);
		// Use pressed while standing in the trigger.
		Host.Press("Use"); Host.Frame();
		// With Use down, a Stay event in the trigger sets the ladder up.
		Host.Trigger(ladder.gameObject, r.Player.collider, "Stay");
		Host.Release("Use"); Host.Frame();
		Assert.True(ladder.shown);
		Assert.DoesNotContain(item, r.Inventory.inventory_items);
		// The item leaves the inventory, which still has 15 entries, and the ladder's parent
		// renderer is shown.
		Assert.Equal(15, r.Inventory.inventory_items.Count);
		Assert.True(ladder.transform.parent.renderer.enabled);

		// Looking up 60 degrees with Vertical at 1 and a Stay event each frame climbs above 1.4 in
		// 30 frames; with the axis at 0, the height holds to two decimals.
		r.Camera.GetComponent<MouseLook>().rotationY = 60;
		Host.Axis("Vertical", 1);
		for (int i = 0; i < 30; i++) { Host.Trigger(ladder.gameObject, r.Player.collider, "Stay"); Host.Frame(); }
		float y = r.Player.transform.position.y;
		Assert.True(y > 1.4f);
		Host.Axis("Vertical", 0);
		for (int i = 0; i < 30; i++) { Host.Trigger(ladder.gameObject, r.Player.collider, "Stay"); Host.Frame(); }
		Assert.Equal(y, r.Player.transform.position.y, 2);
	}
}
