/*
 * Drives trigger components in a scene built by Rig.Build. Each test creates the triggers and
 * their targets inside the build callback, runs one frame so they start, and enters them with
 * Host.Trigger using the player's collider. It then advances time with Host.Run and checks the
 * effect before and after each delay or duration. Times within a test add up, so each check falls
 * at the sum of the Host.Run calls before it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Message, breathing, push and slow-down triggers; show, hide, move and dissolve
// triggers; light, fog and camera triggers; music.
public class EventTests : SceneTest
{
	/// <summary>
	/// Makes a named object with a box collider set as a trigger on layer 2, then adds the
	/// component under test, so Host.Trigger has a collider to enter.
	/// </summary>
	static T Trigger<T>(string name = "Trigger") where T : Component
	{
		GameObject go = Rig.Make(name);
		go.layer = 2;
		go.AddComponent<BoxCollider>().isTrigger = true;
		return Rig.Add<T>(go);
	}

	[Fact]
	public void AMessageTriggerShowsItsLinesOneAfterAnother()
	{
		// Only the build callback creates the trigger, so it is captured here for use after the
		// build.
		TriggerMessage t = null;
		Rig r = Rig.Build(() => { t = Trigger<TriggerMessage>(); t.message = new[] { "Hola", "Adios" }; });
		Host.Frame();
		Host.Trigger(t.gameObject, r.Player.collider);
		Host.Run(1f);
		Assert.Contains("Hola", Shown);
		// The trigger's collider is already off after this first firing.
		Assert.False(t.collider.enabled);
		// At 6.5 seconds in total, the second line has replaced the first rather than being added
		// beside it.
		Host.Run(5.5f);
		Assert.Contains("Adios", Shown);
		Assert.DoesNotContain("Hola", Shown);
	}

	[Fact]
	public void ThoughtBreathingPushAndSlowDownTriggersActOnThePlayer()
	{
		TriggerBreathing respirar = null;
		TriggerEmpujar empujar = null;
		TriggerBloquearDesplazamiento frenar = null;
		Pensamiento pensamiento = null;
		Rig r = Rig.Build(() =>
		{
			respirar = Trigger<TriggerBreathing>("Respirar");
			respirar.duracion = 1;
			empujar = Trigger<TriggerEmpujar>("Empujar");
			empujar.direccion = new Vector3(6, 0, 0);
			frenar = Trigger<TriggerBloquearDesplazamiento>("Frenar");
			frenar.tiempoActivado = 2;
			pensamiento = Rig.Add<Pensamiento>(Rig.Make("Pensar"));
			pensamiento.pensamiento = "Tengo frio";
		});
		Host.Frame();
		// The thought is sent twice, yet the camera still holds a single ShowText after the next
		// frame, so a repeat does not stack.
		pensamiento.gameObject.SendMessage("mostrarPensamiento", SendMessageOptions.RequireReceiver);
		pensamiento.gameObject.SendMessage("mostrarPensamiento", SendMessageOptions.RequireReceiver);
		Host.Frame();
		Assert.Single(r.Camera.GetComponents<ShowText>());
		Assert.Contains("Tengo frio", Shown);

		Host.Trigger(respirar.gameObject, r.Player.collider);
		Host.Run(1f);
		// With duracion 1, one second of breathing must push the camera's respiracion past 25.
		Assert.True(r.Camera.GetComponent<Breathing>().respiracion > 25);

		Host.Trigger(empujar.gameObject, r.Player.collider);
		// Pushed along +x by (6, 0, 0), the player must be past x 0.3 within 0.3 seconds.
		Host.Run(0.3f);
		Assert.True(r.Player.transform.position.x > 0.3f);

		Host.Trigger(frenar.gameObject, r.Player.collider);
		Host.Run(0.5f);
		CharacterMotor motor = r.Player.GetComponent<CharacterMotor>();
		// Half a second into the two-second slow-down, velocidadTotal sits between 0.4 and 0.6; at
		// 2.5 seconds it is back to exactly 1.
		Assert.InRange(motor.movement.velocidadTotal, 0.4f, 0.6f);
		Host.Run(2f);
		Assert.Equal(1f, motor.movement.velocidadTotal);
	}

	[Fact]
	public void ShowHideAndMoveTriggersActAfterTheirDelay()
	{
		GameObject aparece = null, desaparece = null, oculto = null, movil = null, rueda = null;
		TriggerAparecerDesaparecer a = null, d = null;
		TriggerOcultarDesocultar o = null;
		TriggerDesplazarYDesaparecer m = null, mr = null;
		Rig r = Rig.Build(() =>
		{
			aparece = Rig.Make("Aparece");
			aparece.SetActive(false);
			a = Trigger<TriggerAparecerDesaparecer>("A");
			a.accion = TriggerAparecerDesaparecer.Accion.Aparecer;
			a.objeto = aparece;
			desaparece = Rig.Make("Desaparece");
			d = Trigger<TriggerAparecerDesaparecer>("D");
			d.accion = TriggerAparecerDesaparecer.Accion.Desaparecer;
			d.objeto = desaparece;
			d.delay = 1;
			oculto = Rig.Make("Oculto");
			oculto.AddComponent<MeshRenderer>();
			o = Trigger<TriggerOcultarDesocultar>("O");
			o.objetos = new[] { oculto };
			o.accion = TriggerOcultarDesocultar.Accion.Desaparecer;
			movil = Rig.Make("Movil");
			m = Trigger<TriggerDesplazarYDesaparecer>("M");
			m.objetoAfectado = movil;
			m.velocidad = new Vector3(0, 0, 4);
			m.desplazarDistancia = 2;
			m.destruirAlAcabar = true;
			m.curvaVelocidad = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 1));
			rueda = Rig.Make("Rueda");
			mr = Trigger<TriggerDesplazarYDesaparecer>("MR");
			mr.objetoAfectado = rueda;
			mr.velocidad = new Vector3(0, 0, 4);
			mr.desplazarDistancia = 1;
			mr.reutilizable = true;
			mr.delay = 0.5f;
		});
		Host.Frame();
		// All four triggers are entered in the same frame, so their delays count from the same
		// moment.
		foreach (Component t in new Component[] { a, d, o, m }) Host.Trigger(t.gameObject, r.Player.collider);
		Host.Run(0.3f);
		// With no delay the hidden object is shown at once, while d, with delay 1, has still left
		// its object active at 0.3 seconds.
		Assert.True(aparece.activeSelf);
		Assert.True(desaparece.activeSelf);
		Assert.False(oculto.renderer.enabled);
		// At 4 units per second on a flat curve, 0.3 seconds gives about 1.2, so anything past 0.8
		// shows the move has started.
		Assert.True(movil.transform.position.z > 0.8f);
		Host.Run(1f);
		Assert.False(desaparece.activeSelf);
		// Two units at 4 per second take about half a second, so by 1.3 seconds the mover has
		// stopped at z 2 (to one decimal) and been deactivated.
		Assert.False(movil.activeSelf);
		Assert.Equal(2f, movil.transform.position.z, 1);

		// With its default speed curve, a reusable one moves after its delay each time it is entered.
		Host.Trigger(mr.gameObject, r.Player.collider);
		// At 0.4 seconds the 0.5-second delay has not yet passed, so the wheel is still at z 0.
		Host.Run(0.4f);
		Assert.Equal(0f, rueda.transform.position.z);
		Host.Run(1.1f);
		float z = rueda.transform.position.z;
		// By 1.5 seconds it has covered its desplazarDistancia of 1, with up to 0.1 of overshoot
		// allowed.
		Assert.InRange(z, 1f, 1.1f);
		Host.Trigger(mr.gameObject, r.Player.collider);
		Host.Run(0.4f);
		Assert.Equal(z, rueda.transform.position.z);
		Host.Run(0.6f);
		// Moving on past z shows that reutilizable lets the trigger run again from where it
		// stopped.
		Assert.True(rueda.transform.position.z > z + 0.1f);
	}

	[Fact]
	public void DissolveAndRebuildTriggersDriveTheSliceAndFallingTriggersDropTheirObject()
	{
		GameObject disolver = null, integrar = null, caer = null;
		TriggerEfectoDesintegrar des = null;
		TriggerEfectoIntegrar integ = null;
		onTriggerCae cae = null;
		Rig r = Rig.Build(() =>
		{
			disolver = Rig.Make("Fantasma");
			disolver.AddComponent<MeshRenderer>();
			des = Trigger<TriggerEfectoDesintegrar>("Des");
			des.objeto = disolver;
			integrar = Rig.Make("Sombra");
			integrar.AddComponent<MeshRenderer>();
			integ = Trigger<TriggerEfectoIntegrar>("Int");
			integ.objeto = integrar;
			caer = Rig.Make("Lampara");
			caer.AddComponent<Rigidbody>().isKinematic = true;
			cae = Trigger<onTriggerCae>("Cae");
			// The falling trigger sits under the kinematic body it releases.
			cae.transform.parent = caer.transform;
		});
		Host.Frame();
		foreach (Component t in new Component[] { des, integ, cae }) Host.Trigger(t.gameObject, r.Player.collider);
		Host.Run(0.5f);
		// Half a second in, the dissolve's _SliceAmount is near 0.5 and the rebuild's is below
		// 0.7, each read back from its renderer's material.
		Assert.InRange((float)Host.MaterialValue(disolver.renderer.material, "_SliceAmount"), 0.4f, 0.6f);
		Assert.True((float)Host.MaterialValue(integrar.renderer.material, "_SliceAmount") < 0.7f);
		// Entering the trigger turns the parent's rigidbody from kinematic to gravity-driven.
		Assert.False(caer.rigidbody.isKinematic);
		Assert.True(caer.rigidbody.useGravity);
		Host.Run(0.7f);
		Assert.False(disolver.activeSelf);
	}

	[Fact]
	public void LightFogAndFlashTriggersChangeTheSceneThenSettle()
	{
		GameObject luz = null, foco = null;
		TriggerLuzParpadea parpadeo = null;
		TriggerFogAmbiente niebla = null;
		TriggerFlash flash = null;
		Rig r = Rig.Build(() =>
		{
			luz = Rig.Make("Luz");
			Rig.Add<Light>(luz);
			foco = Rig.Make("Foco");
			foco.AddComponent<MeshRenderer>();
			parpadeo = Trigger<TriggerLuzParpadea>("Parpadeo");
			parpadeo.luz = luz;
			parpadeo.objetoCambiarMaterial = foco;
			// Both flicker curves are flat, at 0.2 and 0.3, so the light's intensity must end
			// inside that range whatever time the curves are sampled at.
			parpadeo.curvaMin = new AnimationCurve(new Keyframe(0, 0.2f), new Keyframe(1, 0.2f));
			parpadeo.curvaMax = new AnimationCurve(new Keyframe(0, 0.3f), new Keyframe(1, 0.3f));
			niebla = Trigger<TriggerFogAmbiente>("Niebla");
			niebla.colorFog = Color.red;
			niebla.fogDensity = 0.2f;
			niebla.delay = 0;
			flash = Trigger<TriggerFlash>("Flash");
			flash.efecto = TriggerFlash.Efecto.Transporte;
			flash.posicionNueva = new Vector3(10, 1, 10);
		});
		// GetComponent by name returns a plain Component, so the cast to Behaviour is what exposes
		// enabled. The three effects are switched on before the first frame.
		foreach (string effect in new[] { "BloomAndLensFlares", "ColorCorrectionCurves", "Bloom" }) ((Behaviour)r.Camera.GetComponent(effect)).enabled = true;
		Host.Frame();
		foreach (Component t in new Component[] { parpadeo, niebla, flash }) Host.Trigger(t.gameObject, r.Player.collider);
		Host.Run(0.4f);
		Assert.True(r.Camera.GetComponent<BloomAndLensFlares>().bloomIntensity2 > 5);
		Host.Run(0.8f);
		Assert.InRange(luz.light.intensity, 0.2f, 0.3f);
		// The flicker trigger also swaps the lamp mesh's shader.
		Assert.Equal("Self-Illumin/Diffuse", foco.renderer.material.shader.name);
		// With delay 0, fog is already thickening toward 0.2 by 1.2 seconds, and the Transporte
		// flash has put the player exactly on posicionNueva.
		Assert.True(RenderSettings.fogDensity > 0.05f);
		Assert.Equal(new Vector3(10, 1, 10), r.Player.transform.position);
		Host.Run(3f);
		// By 4.2 seconds, fog has reached 0.2 while bloom and the fade overlay have returned to
		// zero.
		Assert.Equal(0.2f, RenderSettings.fogDensity, 3);
		Assert.Equal(0f, r.Camera.GetComponent<BloomAndLensFlares>().bloomIntensity2, 2);
		Assert.Equal(0f, r.Camera.GetComponent<CameraFade>().currentScreenOverlayColor.a, 2);
	}

	[Fact]
	public void ACameraTriggerTurnsThePlayerToItsTargetThenGivesTheViewBack()
	{
		TriggerGirarCamara girar = null;
		Rig r = Rig.Build(() =>
		{
			girar = Trigger<TriggerGirarCamara>("Girar");
			girar.target = Rig.Make("Objetivo", null, null, new Vector3(5, 1, 0));
			girar.rotationY = 30;
			girar.tiempo = 2;
			girar.bloquearSaltar = true;
		});
		Host.Frame();
		Host.Trigger(girar.gameObject, r.Player.collider);
		Host.Run(1f);
		// With bloquearSaltar set, jumping stays off during the two-second turn.
		Assert.False(r.Player.GetComponent<CharacterMotor>().jumping.enabled);
		Host.Run(1.5f);
		// The test expects the player turned toward the target at +x, a yaw of 80 to 95 degrees.
		// The camera has pitched past 10, and control and jumping are given back.
		Assert.InRange(r.Player.transform.eulerAngles.y, 80f, 95f);
		Assert.True(r.Camera.GetComponent<MouseLook>().rotationY > 10);
		Assert.Equal(1f, r.Camera.GetComponent<MouseLook>().controlCamara);
		Assert.True(r.Player.GetComponent<CharacterMotor>().jumping.enabled);
	}

	[Fact]
	public void TheLevelMusicFadesInAndAnEventSoundLowersItUntilTheStopTriggerFadesIt()
	{
		TriggerMusic musica = null, evento = null;
		TriggerMusicParar parar = null;
		Application.LoadLevel("01_Crows_Eye_Planta_3");
		Host.Frame();
		Rig r = Rig.Build(() =>
		{
			musica = Trigger<TriggerMusic>("Musica");
			evento = Trigger<TriggerMusic>("Evento");
			evento.audioVar.opcion = TriggerMusic_audioVariables.Opcion.Evento;
			evento.evento = Host.Clip("grito", 3);
			evento.delay = 1;
			evento.terremoto.activar = true;
			parar = Trigger<TriggerMusicParar>("Parar");
			parar.triggerMusic = evento.gameObject;
		});
		// The level clip is set after the build but before the first frame.
		r.Player.GetComponent<Music>().Level1 = Host.Clip("Level1", 120);
		Host.Frame();
		Host.Trigger(musica.gameObject, r.Player.collider);
		Host.Run(5f);
		// The music plays from one of several AudioSources on the player, picked out by its clip
		// name.
		AudioSource source = r.Player.GetComponents<AudioSource>().First(s => s.clip != null && s.clip.name == "Level1");
		Assert.True(source.isPlaying);
		// Five seconds in, the fade-in is about halfway to its final volume; by 11 seconds it
		// holds at 0.2.
		Assert.InRange(source.volume, 0.08f, 0.12f);
		Host.Run(6f);
		Assert.Equal(0.2f, source.volume, 3);

		Quaternion before = r.Player.transform.rotation;
		Host.Trigger(evento.gameObject, r.Player.collider);
		Host.Run(0.9f);
		// With delay 1, the event sound has not played at 0.9 seconds but has by 1.5.
		Assert.DoesNotContain("grito", Host.Played);
		Host.Run(0.6f);
		Assert.Contains("grito", Host.Played);
		// While the event sound plays, the level music is turned down below 0.2, and the terremoto
		// option has moved the player's rotation.
		Assert.True(source.volume < 0.2f);
		Assert.NotEqual(before, r.Player.transform.rotation);

		Host.Trigger(parar.gameObject, r.Player.collider);
		Host.Run(1.2f);
		// The stop trigger points at the event's object and has stopped its source within 1.2
		// seconds.
		Assert.False(evento.audiosource.isPlaying);
	}
}
