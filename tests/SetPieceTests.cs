/*
 * Runs the scripted events by firing Host.Trigger with the player's collider, or by sending the
 * named messages an animation would send. It then checks the player lock, the props, the camera
 * effects, the sounds and the level changes each event causes. Each test builds its scene in
 * Rig.Build, advances it with Host.Run, and checks state at chosen times. The length of each time
 * step therefore decides which phase of an event is being checked.
 */
using UnityEngine;
using Xunit;

// The set pieces, run from their triggers or their animations' messages.
public class SetPieceTests : SceneTest
{
	[Fact]
	public void TheCorridorPremonitionThrowsObjectsOpensLockersThenPutsThemBack()
	{
		GameObject trigger = null, silla = null, taquilla = null;
		Rig r = Rig.Build(() =>
		{
			silla = Rig.Make("Silla", null, null, new Vector3(2, 0.5f, 3));
			silla.AddComponent<Rigidbody>();
			taquilla = Rig.Make("Taquilla", "armarioPuerta", null, new Vector3(-2, 1, 3));
			Rig.Add<ArmarioPuerta>(taquilla);
			trigger = Rig.Make("Premonicion");
			TriggerPasilloLvl2 t = Rig.Add<TriggerPasilloLvl2>(trigger);
			t.objetos = new[] { silla };
			// With these settings, two seconds after the trigger the chair's z speed must exceed
			// 50 and the locker door must sit at 100 degrees of y, to one decimal.
			t.velocidadObjeto = new[] { new Vector3(0, 0, 5000) };
			t.tiempoEntreSaltos = new[] { 0.5f };
			t.puertaTaquilla = new[] { taquilla };
			t.velocidadPuertaTaquilla = new[] { 200f };
			t.tiempoEntreTaquillas = new[] { 0.2f };
			// A duration of 3 lines up with the later checks: ContrastEnhance is on at 3.5 s, and
			// by 8.5 s the chair and the locker are back where they started.
			t.tiempoDuracionEfecto = 3;
		});
		foreach (string effect in new[] { "BloomAndLensFlares", "ColorCorrectionCurves", "Bloom" }) ((Behaviour)r.Camera.GetComponent(effect)).enabled = true;
		Host.Frame();
		Host.Trigger(trigger, r.Player.collider);
		Host.Run(2f);
		Assert.True(silla.rigidbody.velocity.z > 50);
		Assert.Equal(100f, taquilla.transform.localEulerAngles.y, 1);
		Host.Run(1.5f);
		Assert.True(r.Camera.GetComponent<ContrastEnhance>().enabled);
		// The chair is moved by hand to z = 9, so the final position check shows the event itself
		// puts it back at z = 3.
		silla.transform.position = new Vector3(2, 0.5f, 9);
		Host.Run(5f);
		Assert.Equal(new Vector3(2, 0.5f, 3), silla.transform.position);
		Assert.Equal(Quaternion.identity.eulerAngles, taquilla.transform.localEulerAngles);
	}

	[Fact]
	public void KnockedOutDraggedTiedToAChairAndFreedByShakingTheMouse()
	{
		TriggerEventoGolpeCabeza golpe = null;
		GameObject silla = null, manos = null;
		TriggerGirarCamara atado = null;
		Rig r = Rig.Build(() =>
		{
			manos = Rig.Make("Manos_Protagonista_Animaciones");
			silla = Rig.Make("Silla", null, null, new Vector3(20, 1, 20));
			atado = Rig.Add<TriggerGirarCamara>(Rig.Make("Atado", null, silla));
			atado.target = silla;
			golpe = Rig.Add<TriggerEventoGolpeCabeza>(Rig.Make("Golpe"));
			Rig.Make("Arrastrador", null, golpe.gameObject);
			golpe.silla = silla;
			golpe.trigger2 = Rig.Make("Trigger2");
			golpe.triggerEliminar = Rig.Make("Eliminar");
			// The times are short enough for the runs below. By 0.5 s control and the inventory
			// are locked and the dark curtain is shown. By 1.5 s the hands are hidden and the
			// player is past z = 10. By 3.5 s the player is at the chair's x and z of 20 and
			// pitido has played.
			golpe.tiempoTotal = 4; golpe.tiempo1 = 3; golpe.tiempo2 = 2; golpe.tiempo3 = 1;
			golpe.posicionEmpiezaArrastrar = new Vector3(0, 1, 10);
			golpe.velocidadArrastrar = new Vector3(0, 0, 0.01f);
			golpe.posicionSilla = new Vector3(20, 1, 20);
		});
		Host.Frame();
		Host.Trigger(golpe.gameObject, r.Player.collider);
		Host.Run(0.5f);
		Assert.False(r.Player.GetComponent<CharacterMotor>().canControl);
		Assert.False(r.Scripts.GetComponent<Inventory>().canOpen);
		Assert.NotNull(Host.Find("cortinillaOscuro"));
		Host.Run(1f);
		Assert.False(manos.activeSelf);
		Assert.True(r.Player.transform.position.z > 10);
		Host.Run(2f);
		Assert.Equal(20f, r.Player.transform.position.x, 2);
		Assert.Equal(20f, r.Player.transform.position.z, 2);
		Assert.Contains("pitido", Host.Played);
		Host.Trigger(atado.gameObject, r.Player.collider);

		// Shaking Mouse X at 6 for 3.5 s inside the tied trigger breaks the rope: control, the
		// hands and the inventory return and cuerdaRomper plays.
		Host.Axis("Mouse X", 6);
		Host.Run(3.5f);
		Host.Axis("Mouse X", 0);
		Assert.True(r.Player.GetComponent<CharacterMotor>().canControl);
		Assert.True(manos.activeSelf);
		Assert.Contains("cuerdaRomper", Host.Played);
		Assert.True(r.Scripts.GetComponent<Inventory>().canOpen);
	}

	[Fact]
	public void TheDemoEndsItsSceneAndLoadsTheNextLevel()
	{
		GameObject trigger = null, edward = null;
		Rig r = Rig.Build(() =>
		{
			Rig.Make("Collider").AddComponent<BoxCollider>();
			Rig.Add<Light>(Rig.Make("LuzLight"));
			Rig.Make("Luz").AddComponent<MeshRenderer>().materials = new[] { new Material(Shader.Find("Diffuse")), new Material(Shader.Find("Self-Illumin")) };
			edward = Rig.Make("Edward", "monster_edward");
			edward.AddComponent<AudioSource>().clip = Host.Clip("rugido", 5);
			trigger = Rig.Make("Demo");
			Rig.Add<TriggerMonsterDemo>(trigger);
		});
		// The player's control mode is set to linterna before the two-second run that precedes the
		// trigger.
		r.Player.GetComponent<PlayerControls>().current = PlayerControls.Current.linterna;
		Host.Run(2f);
		Host.Trigger(trigger, r.Player.collider);
		// As soon as the trigger fires, control is taken, the Collider object is disabled and
		// Edward's roar starts. By 8.5 s LuzLight is off and finishDemo_sound has played, and two
		// seconds later level index 4 is loaded.
		Assert.False(r.Player.GetComponent<CharacterMotor>().canControl);
		Assert.False(GameObject.Find("Collider").collider.enabled);
		Assert.True(edward.audio.isPlaying);
		Host.Run(8.5f);
		Assert.False(GameObject.Find("LuzLight").light.enabled);
		Assert.Contains("finishDemo_sound", Host.Played);
		Host.Run(2f);
		Assert.Equal(4, Application.loadedLevel);
	}

	[Fact]
	public void TheRecorderVisionLeadsToTheFlashbackLevelThenToTheCredits()
	{
		GameObject grabadora = null, vision = null;
		Rig r = Rig.Build(() =>
		{
			grabadora = Rig.Make("Grabadora", "tapePickable", null, new Vector3(0, 1, 5));
			grabadora.AddComponent<BoxCollider>();
			grabadora.AddComponent<MeshRenderer>();
			Tape tape = Rig.Add<Tape>(grabadora);
			tape.tapeClipEn = Host.Clip("vision", 30);
			EventoVisionGrabadora e = Rig.Add<EventoVisionGrabadora>(grabadora);
			e.empezarEfecto = 1;
			e.tiempoFadeLocura = 1;
			vision = Rig.Make("Vision", null, null, new Vector3(0, 1, 2));
			EventoVision v = Rig.Add<EventoVision>(vision);
			v.grabadora = grabadora;
			v.Loop = new[] { Host.Clip("loop1", 2), Host.Clip("loop2", 2) };
			v.source = new AudioSource[2];
			v.SegundaParte = Host.Clip("segunda", 2);
		});
		foreach (string effect in new[] { "BloomAndLensFlares", "NoiseAndGrain", "ColorCorrectionCurves", "ContrastEnhance", "Bloom" }) ((Behaviour)r.Camera.GetComponent(effect)).enabled = true;
		Host.Frame();
		// The floor's collider enters the vision first and the player's second; loop1 is heard
		// within half a second of the player entering.
		Host.Trigger(vision, r.Floor.collider);
		Host.Trigger(vision, r.Player.collider);
		Host.Run(0.5f);
		Assert.Contains("loop1", Host.Played);
		// Picking up the recorder parents it to the camera. With both times at 1, Bloom intensity
		// passes 50 by 1.5 s, and by 4.1 s 10_Flashback is loaded with the player at x 7 and z
		// 4.8.
		Host.Trigger(grabadora, r.Player.collider);
		Assert.Same(r.Camera.transform, grabadora.transform.parent);
		Host.Run(1.5f);
		Assert.True(r.Camera.GetComponent<Bloom>().bloomIntensity > 50);
		Host.Run(2.6f);
		Assert.Equal("10_Flashback", Host.LoadedLevel);
		Assert.Equal(7f, r.Player.transform.position.x, 2);
		Assert.Equal(4.8f, r.Player.transform.position.z, 2);
		// After the flashback loads, _Scripts still exists and the quick inventory reports 0
		// slots.
		Assert.NotNull(GameObject.Find("_Scripts"));
		Assert.Equal(0, r.Scripts.GetComponent<inventarioRapido>().slots);

		// Six more seconds bring segunda. Four after that Creditos loads, with no Player-tagged
		// object left and no errors logged.
		Host.Run(6f);
		Assert.Contains("segunda", Host.Played);
		Host.Run(4f);
		Assert.Equal("Creditos", Host.LoadedLevel);
		Assert.Null(GameObject.FindGameObjectWithTag("Player"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TheTeaserScenesActOnTheirAnimationsMessages()
	{
		GameObject teaser = null, puerta = null, evelynn = null;
		Rig r = Rig.Build(() =>
		{
			teaser = Rig.Make("Teaser");
			puerta = Rig.Make("Puerta");
			evelynn = Rig.Make("Evelynn");
			evelynn.AddComponent<AudioSource>();
			evelynn.AddComponent<Animation>();
			GameObject lampara = Rig.Make("Lampara");
			lampara.AddComponent<MeshRenderer>();
			Teaser2 t = Rig.Add<Teaser2>(teaser);
			t.puerta = puerta;
			t.Camara = GameObject.FindGameObjectWithTag("MainCamera");
			t.evelynn = evelynn;
			t.bombilla = Rig.Make("Bombilla", null, lampara);
			t.bombilla.AddComponent<Light>();
			t.particulas = Rig.Make("Particulas");
			t.particulas.AddComponent<ParticleSystem>();
			Rig.Add<Teaser3>(teaser);
		});
		Host.Frame();
		// RequireReceiver makes Unity log an error when no script on Teaser has a method by that
		// name, so each send also checks that Teaser2 or Teaser3 handles it.
		teaser.SendMessage("ActivarRelampago", SendMessageOptions.RequireReceiver);
		Assert.True(r.Scripts.GetComponent<Truenos>().enabled);
		teaser.SendMessage("EvelynnHabla", Host.Clip("hola", 3), SendMessageOptions.RequireReceiver);
		teaser.SendMessage("EvelynnAnimacion", "", SendMessageOptions.RequireReceiver);
		teaser.SendMessage("Sonido", Host.Clip("kansas", 3), SendMessageOptions.RequireReceiver);
		Assert.True(evelynn.audio.isPlaying);
		Assert.True(evelynn.animation.IsPlaying("Evelynn - Idle 2"));
		Assert.Contains("kansas", Host.Played);
		teaser.SendMessage("AbrirPuerta", SendMessageOptions.RequireReceiver);
		Host.Run(1.5f);
		Assert.True(puerta.transform.localEulerAngles.y > 10);
		teaser.SendMessage("PararSonido", SendMessageOptions.RequireReceiver);
		// PararSonido must stop the first AudioSource on the teaser object.
		Assert.False(teaser.GetComponents<AudioSource>()[0].isPlaying);
	}
}
