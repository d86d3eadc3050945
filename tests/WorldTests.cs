/*
 * Checks the ambience scripts frame by frame: thunder lighting up the ambient light, flickering
 * lamps and blinking LEDs, turning and circling props, the radio's spoken numbers, rain particles,
 * decal shaders and quality. Tests read light intensities, transforms, shader names and
 * Host.Played after fixed runs. Some tests check their ranges on every frame of a loop.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Thunder and lights, moving props and sounds, decals and quality.
public class WorldTests : SceneTest
{
	[Fact]
	public void ThunderFlashesTheAmbientLightAndRumbles()
	{
		Rig r = Rig.Build();
		Truenos truenos = r.Scripts.GetComponent<Truenos>();
		truenos.snd = new[] { Host.Clip("trueno", 4) };
		// Both first-thunder times are 1 s. At 1.2 s the ambient red is between 0.15 and 0.2, the
		// clip has played by 2.2 s, and by 4.2 s the ambient light equals the value read before.
		truenos.primerTruenoTiempo1 = 1;
		truenos.primerTruenoTiempo2 = 1;
		truenos.enabled = true;
		Color ambient = RenderSettings.ambientLight;
		Host.Run(1.2f);
		Assert.InRange(RenderSettings.ambientLight.r, 0.15f, 0.2f);
		Host.Run(1f);
		Assert.Contains("trueno", Host.Played);
		Host.Run(2f);
		Assert.Equal(ambient, RenderSettings.ambientLight);
	}

	[Fact]
	public void LampsFlickerWithinTheirRangesAndLedsBlink()
	{
		GameObject fluor = null, fuego = null, pulso = null, led = null, camara = null, grabadora = null;
		Rig r = Rig.Build(() =>
		{
			fluor = Rig.Make("Fluor");
			Rig.Add<Light>(fluor);
			Rig.Add<luzFluorescente>(fluor);
			fuego = Rig.Make("Fuego");
			Rig.Add<luz_fuego_pasilloenfermeri>(fuego);
			pulso = Rig.Make("Pulso");
			Rig.Add<Light>(pulso);
			Rig.Add<luzEnciendeApaga>(pulso).velocidad = 2;
			led = Rig.Make("Led");
			camara = Rig.Make("Camara", null, null, new Vector3(5, 3, 0));
			camara_led c = Rig.Add<camara_led>(Rig.Make("Vigilancia"));
			c.led = led;
			c.camara = camara;
			grabadora = Rig.Make("Grabadora");
			grabadora.AddComponent<MeshRenderer>().materials = new[] { new Material(Shader.Find("Diffuse")), new Material(Shader.Find("Bumped Diffuse")) };
			Rig.Add<grabadora_led>(grabadora);
		});
		bool ledOn = false, ledOff = false, ledLit = false, ledDark = false;
		// Over 180 frames the fluorescent lamp stays within 2 to 2.075, the fire within 0.25 to
		// 0.5, and the pulse at or below 0.3. Both LEDs must be seen on and off, the recorder's by
		// its second material switching between the two shader names.
		for (int i = 0; i < 180; i++)
		{
			Host.Frame();
			Assert.InRange(fluor.light.intensity, 2f, 2.075f);
			Assert.InRange(fuego.light.intensity, 0.25f, 0.5f);
			Assert.True(pulso.light.intensity <= 0.3f);
			ledOn |= led.activeSelf; ledOff |= !led.activeSelf;
			ledLit |= grabadora.renderer.materials[1].shader.name == "Self-Illumin/Bumped Diffuse";
			ledDark |= grabadora.renderer.materials[1].shader.name == "Bumped Diffuse";
		}
		Assert.True(ledOn && ledOff && ledLit && ledDark);
		// The surveillance camera at (5, 3, 0) must end up facing the player to within 30 degrees.
		Assert.True(Vector3.Angle(camara.transform.forward, r.Player.transform.position - camara.transform.position) < 30);
	}

	[Fact]
	public void PropsTurnAndCircleAndTheRadioReadsItsNumberThenPlaysMusic()
	{
		GameObject disco = null, engranaje = null, bicho = null, centro = null, radio = null;
		Rig r = Rig.Build(() =>
		{
			disco = Rig.Make("Disco");
			Rig.Add<RotatingSubProp>(disco).ejeRotacion = 2;
			engranaje = Rig.Make("Engranaje");
			Rig.Add<Engranaje>(engranaje).velocidad = 45;
			centro = Rig.Make("Lampara", null, null, new Vector3(0, 3, 0));
			bicho = Rig.Make("Bicho", null, null, new Vector3(0.5f, 3, 0));
			Rig.Add<BichoVueltas>(bicho).centro = centro;
			radio = Rig.Make("Radio");
			RadioExperimento e = Rig.Add<RadioExperimento>(radio);
			e.sonido = Enumerable.Range(0, 10).Select(i => Host.Clip("numero" + i, 0.5f)).ToArray();
			e.musica = Host.Clip("musica", 1);
		});
		// After one second the disc with axis 2 is at 100 degrees of y and the gear at 45. The bug
		// has moved but stays 0.5 from the lamp.
		Host.Run(1f);
		Assert.Equal(100f, disco.transform.localEulerAngles.y, 0);
		Assert.Equal(45f, engranaje.transform.localEulerAngles.y, 0);
		Assert.NotEqual(new Vector3(0.5f, 3, 0), bicho.transform.position);
		Assert.Equal(0.5f, Vector3.Distance(bicho.transform.position, centro.transform.position), 2);
		Host.Run(4f);
		// The first eight number clips must come in exactly this order, and the music must have
		// played by 5 s.
		Assert.Equal(new[] { "numero1", "numero0", "numero5", "numero1", "numero2", "numero3", "numero7", "numero9" }, Host.Played.Where(p => p.StartsWith("numero")).Take(8));
		Assert.Contains("musica", Host.Played);
	}

	[Fact]
	public void RainDropsParticlesThatBurstAndSpawnTheirEffect()
	{
		GameObject lluvia = null, salpicadura = null;
		Rig r = Rig.Build(() =>
		{
			salpicadura = Rig.Make("Salpicadura", null, null, new Vector3(0, -40, 0));
			lluvia = Rig.Make("Lluvia");
			ParticleEmitter emitter = Rig.Add<ParticleEmitter>(lluvia);
			emitter.particles = new[] { new Particle { energy = 5, position = new Vector3(1, 0, 0) }, new Particle { energy = 12, position = new Vector3(2, 0, 0) }, new Particle { energy = 10 } };
			Rig.Add<rainscript>(lluvia).explosionObject = salpicadura.transform;
		});
		// The particles have energies 5, 12 and 10. After one frame the 12 is gone and the other
		// two remain, and a clone of Salpicadura sits at the removed particle's position (2, 0,
		// 0), parented to the rain.
		Host.Frame();
		Particle[] left = lluvia.particleEmitter.particles;
		Assert.Equal(new[] { 5f, 10f }, left.Select(p => p.energy));
		GameObject spawned = GameObject.Find("Salpicadura(Clone)");
		Assert.Equal(new Vector3(2, 0, 0), spawned.transform.position);
		Assert.Same(lluvia.transform, spawned.transform.parent);
	}

	[Fact]
	public void DecalsTakeTheirCutoutShaderAndLanguageAndLowQualityHidesThem()
	{
		GameObject decals = null, cartel = null, detalle = null, texto = null;
		// Quality level 2 is set before the scene is built. On the first frame the decal's
		// Transparent/Diffuse becomes the cutout shader, the detail object is inactive and the
		// demo text is drawn as a label.
		Host.SetQualityLevel(2);
		Rig r = Rig.Build(() =>
		{
			decals = Rig.Make("Decals");
			cartel = Rig.Make("Cartel", null, decals);
			cartel.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Transparent/Diffuse"));
			Rig.Add<DecalsChangeShader>(decals);
			detalle = Rig.Make("Detalle");
			Rig.Add<QualityDecals>(detalle);
			texto = Rig.Make("Demo");
			Rig.Add<DemoAlphaText>(texto).text = "Demo alpha";
		});
		Host.Frame();
		Assert.Equal("Transparent/Cutout/Diffuse", cartel.renderer.material.shader.name);
		Assert.False(detalle.activeSelf);
		Assert.Equal("label", Host.Find("Demo alpha").Style);
	}
}
