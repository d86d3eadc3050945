/*
 * Drives grab, drag, push and impact behaviour through a rigged scene and checks the results frame
 * by frame. Each test builds the player rig with Rig.Build and places its own bodies inside the
 * build callback, so they exist before the first frame. It then feeds input and collisions through
 * Host, advances time with Frame and Run, and asserts on positions, layers, velocities, tags and
 * the names of clips recorded as played. The grab tests share one setup: a draggable box ahead of
 * the camera, and a noCollisionMask without layer 8, the layer Rig.Build gives the player's
 * trigger sphere.
 */
using UnityEngine;
using Xunit;

// Grabbing and throwing, dragging heavy objects, impacts.
public class ObjectTests : SceneTest
{
	static GameObject Box(string name, string tag, Vector3 at, float mass = 1)
	{
		GameObject go = Rig.Make(name, tag, null, at);
		go.transform.localScale = Vector3.one * 0.3f;
		go.AddComponent<BoxCollider>();
		go.AddComponent<Rigidbody>().mass = mass;
		return go;
	}

	[Fact]
	public void Fire2GrabsADraggableThatFollowsTheCameraAndFire1ThrowsIt()
	{
		GameObject caja = null;
		// The camera sits at world (0, 1.6, 0), so this box starts 1.2 units straight ahead at eye
		// height, and that becomes the held distance.
		Rig r = Rig.Build(() => caja = Box("Caja", "draggable", new Vector3(0, 1.6f, 1.2f), 0.5f));
		DragObject_Camera drag = r.Camera.GetComponent<DragObject_Camera>();
		drag.noCollisionMask = Host.Mask(~(1 << 8));
		Host.Frame();
		Host.Press("Fire2");
		Host.Run(0.5f);
		Assert.Same(caja, drag.objectGrab);
		Assert.False(caja.rigidbody.useGravity);
		// While the box is held, gravity is off and it is moved to layer 10.
		Assert.Equal(10, caja.layer);

		r.Player.transform.rotation = Quaternion.LookRotation(Vector3.right);
		Host.Run(1f);
		// Turning the player to face +x carries the box around with it: still 1.2 units out, it
		// ends near x 1.2 and z 0.
		Assert.Equal(1.2f, caja.transform.position.x, 1);
		Assert.Equal(0f, caja.transform.position.z, 1);

		Host.Axis("ChangeItem", 1);
		Host.Run(0.5f);
		Host.Axis("ChangeItem", 0);
		// Half a second of the ChangeItem axis pushes the hold distance out to between 2.5 and
		// 2.61.
		Assert.InRange(drag.distance, 2.5f, 2.61f);

		// Heading for a point behind a wall, a step is no longer than the wall's nearness allows.
		GameObject muro = Rig.Make("Muro", null, null, new Vector3(1.9f, 1.6f, 0));
		muro.transform.localScale = new Vector3(0.1f, 4, 4);
		muro.AddComponent<BoxCollider>();
		// Back at 1.2, the box now aims for about 2.5 along x. The wall's near face is at 1.85 and
		// the box is 0.3 wide, and one 0.02 s frame must leave it between 1.3 and 1.4.
		caja.transform.position = new Vector3(1.2f, 1.6f, 0);
		Host.Frame(0.02f);
		Assert.InRange(caja.transform.position.x, 1.3f, 1.4f);
		Object.Destroy(muro);

		Host.Press("Fire1");
		Host.Run(0.1f);
		Assert.Null(drag.objectGrab);
		Assert.Null(caja.GetComponent<DragObject_Object>());
		Assert.True(caja.rigidbody.useGravity);
		// Fire1 ends the hold, removes the DragObject_Object on the box, restores gravity and
		// throws the box along the facing at more than 9 units per second on x.
		Assert.True(caja.rigidbody.velocity.x > 9);
	}

	[Fact]
	public void RotateItemTurnsTheHeldObjectWithTheMouseAndLockingTheViewUntilReleased()
	{
		GameObject caja = null;
		Rig r = Rig.Build(() => caja = Box("Caja", "draggable", new Vector3(0, 1.6f, 1.2f)));
		DragObject_Camera drag = r.Camera.GetComponent<DragObject_Camera>();
		drag.noCollisionMask = Host.Mask(~(1 << 8));
		Host.Frame();
		Host.Press("Fire2");
		Host.Run(0.3f);
		Host.Press("RotateItem");
		Host.Axis("Mouse X", 10);
		Host.Run(0.3f);
		Assert.False(r.Player.GetComponent<MouseLook>().enabled);
		Assert.NotEqual(0f, caja.transform.eulerAngles.y);
		// With MouseLook disabled while the box turns, the player's yaw stays at 0.
		Assert.Equal(0f, r.Player.transform.eulerAngles.y);
		Host.Axis("Mouse X", 0);
		// Releasing Fire2 alone lets go of the box and hands the view back to MouseLook.
		Host.Release("Fire2");
		Host.Run(0.1f);
		Assert.Null(drag.objectGrab);
		Assert.True(r.Player.GetComponent<MouseLook>().enabled);
		Assert.True(caja.rigidbody.useGravity);
	}

	// The scene may give the object its own sound source, or leave the script to add one.
	[Theory, InlineData(false), InlineData(true)]
	public void AHeavyObjectSlidesAlongItsAxisWithinItsLimitAndSlowsThePlayer(bool ownSource)
	{
		GameObject armario = null;
		Rig r = Rig.Build(() =>
		{
			armario = Rig.Make("Armario", "arrastrar", null, new Vector3(0, 1.6f, 1f));
			armario.transform.localScale = new Vector3(1, 1, 0.6f);
			armario.AddComponent<BoxCollider>();
			if (ownSource) armario.AddComponent<AudioSource>();
			DragObject_Arrastrar a = Rig.Add<DragObject_Arrastrar>(armario);
			a.moverZ = true;
			a.distanciaLimite = 0.5f;
			a.curva = new AnimationCurve(new Keyframe(0, 0.02f), new Keyframe(1, 0.02f));
		});
		DragObject_Camera drag = r.Camera.GetComponent<DragObject_Camera>();
		drag.noCollisionMask = Host.Mask(~(1 << 8));
		Host.Frame();
		Host.Press("Fire2");
		Host.Frame();
		Assert.Same(armario, drag.objectGrab);
		Host.Axis("Vertical", 1);
		Host.Run(2f);
		// Two seconds of walking forward with the wardrobe held stop it at 1 + 0.5 = 1.5 on z, and
		// x does not move.
		Assert.Equal(1.5f, armario.transform.position.z, 1);
		Assert.Equal(0f, armario.transform.position.x, 3);
		// While dragging, the player's speed multiplier is below 0.5; one frame after release it
		// is back at exactly 1.
		Assert.True(r.Player.GetComponent<PlayerControls>().multiplicarVelocidadArrastrarObjeto < 0.5f);
		Host.Release("Fire2");
		Host.Axis("Vertical", 0);
		Host.Frame();
		Assert.Equal(1f, r.Player.GetComponent<PlayerControls>().multiplicarVelocidadArrastrarObjeto);
	}

	[Fact]
	public void WalkingIntoALooseBodyPushesIt()
	{
		GameObject caja = null;
		Rig r = Rig.Build(() => { caja = Box("Caja", null, new Vector3(0, 0.5f, 1)); Rig.Add<PushingRigidbodies>(GameObject.FindGameObjectWithTag("Player")); });
		Host.Frame();
		Host.Axis("Vertical", 1);
		Host.Run(0.5f);
		// Walking into the box sets its velocity exactly, 2 forward and 0.4 upward, while the
		// player stays short of z 0.4.
		Assert.Equal(new Vector3(0, 0.4f, 2), caja.rigidbody.velocity);
		Assert.True(r.Player.transform.position.z < 0.4f);
		caja.rigidbody.velocity = Vector3.zero;
		// Once kinematic, the body is not pushed, and its velocity stays zero through half a
		// second more of walking.
		caja.rigidbody.isKinematic = true;
		Host.Run(0.5f);
		Assert.Equal(Vector3.zero, caja.rigidbody.velocity);
	}

	[Fact]
	public void AHardHitSoundsAndSendsAPlagueDoctorNearbyToTheSound()
	{
		GameObject botella = null, medico = null, lejos = null;
		Rig r = Rig.Build(() =>
		{
			botella = Box("Botella", null, new Vector3(5, 0.5f, 5));
			Rig.Add<RigidbodyCollision>(botella);
			medico = MedicoTests.Medico(new Vector3(8, 0, 5));
			lejos = MedicoTests.Medico(new Vector3(40, 0, 5));
		});
		Host.Frame();
		// Collide's last argument is the relative velocity: a 0.3 hit plays nothing, while a 10
		// hit plays the clip named snd.
		Host.Collide(botella, r.Floor, new Vector3(0, -0.3f, 0));
		Assert.DoesNotContain("snd", Host.Played);
		Host.Collide(botella, r.Floor, new Vector3(0, -10, 0));
		Assert.Contains("snd", Host.Played);
		Host.Frame();
		// One frame later the plague doctor 3 units away heads for the bottle's position, and the
		// one 35 units away does not.
		Assert.Equal(new Vector3(5, 0.5f, 5), medico.GetComponent<NavMeshAgent>().destination);
		Assert.NotEqual(new Vector3(5, 0.5f, 5), lejos.GetComponent<NavMeshAgent>().destination);
		Host.Run(2f);
		Assert.True(Vector3.Distance(medico.transform.position, new Vector3(5, 0, 5)) < 2.5f);
	}

	[Fact]
	public void HitsBreakKnockLooseSlowTheGramophoneAndShortTheWiring()
	{
		GameObject jarron = null, pieza = null, cuadro = null, gramola = null, disco = null, cable = null, chispas = null, bombilla = null, piedra = null;
		Rig r = Rig.Build(() =>
		{
			piedra = Box("Piedra", null, new Vector3(9, 0, 9), 2);
			jarron = Box("Jarron", null, new Vector3(3, 1, 3));
			jarron.AddComponent<MeshRenderer>();
			jarron.AddComponent<AudioSource>();
			GameObject trozos = Rig.Make("Trozos", null, null, new Vector3(50, 50, 50));
			pieza = Box("Trozo", null, new Vector3(50, 50, 50));
			pieza.AddComponent<MeshRenderer>();
			pieza.transform.parent = trozos.transform;
			romperObjetos romper = Rig.Add<romperObjetos>(jarron);
			romper.explosionPrefab = trozos;

			cuadro = Box("Cuadro", null, new Vector3(-3, 2, 3));
			cuadro.rigidbody.isKinematic = true;
			Rig.Add<onHitCae>(cuadro).seTransformaEnCogible = true;

			gramola = Rig.Make("Gramola");
			gramola.AddComponent<AudioSource>();
			Rig.Add<Gramola>(gramola);
			disco = Rig.Make("Disco", null, gramola);
			Rig.Add<RotatingSubProp>(disco).velocidad = 1;

			cable = Rig.Make("Cable");
			cable.AddComponent<MeshRenderer>();
			chispas = Rig.Make("Chispas");
			bombilla = Rig.Make("Bombilla");
			Rig.Add<Light>(Rig.Make("Luz chispas"));
			PuzzleElectricidad puzzle = Rig.Add<PuzzleElectricidad>(cable);
			puzzle.sparks = chispas;
			puzzle.luzChispas = GameObject.Find("Luz chispas");
			puzzle.objetoDesaparecer = new[] { bombilla };
		});
		Host.Frame();
		// A hit at 8 breaks the vase: its break clip plays, its renderer is hidden and a clone of
		// the shards object appears; by 10.5 s the vase is gone.
		Host.Collide(jarron, piedra, new Vector3(0, 0, 8));
		Host.Frame();
		Assert.Contains("sndRoto", Host.Played);
		Assert.False(jarron.renderer.enabled);
		Assert.NotNull(GameObject.Find("Trozos(Clone)"));
		Host.Run(10.5f);
		Assert.Null(GameObject.Find("Jarron"));

		// A hit at 3 leaves the picture kinematic. A hit at 12 drops it and, with
		// seTransformaEnCogible set, retags it draggable.
		Host.Collide(cuadro, piedra, new Vector3(0, 0, 3));
		Assert.True(cuadro.rigidbody.isKinematic);
		Host.Collide(cuadro, piedra, new Vector3(0, 0, 12));
		Assert.False(cuadro.rigidbody.isKinematic);
		Assert.Equal("draggable", cuadro.tag);

		// Pitch starts at 1, so a drop to 0 or below after a gentle hit shows the slowdown, which
		// also stops the record spinning.
		gramola.audio.pitch = 1;
		Host.Collide(gramola, piedra, new Vector3(0, 0, 1));
		Host.Run(1.5f);
		Assert.True(gramola.audio.pitch <= 0);
		Assert.True(disco.GetComponent<RotatingSubProp>().velocidad <= 0);

		// A hit at 12 shorts the wiring: the sparks show at once and are off a second later, the
		// listed bulb is gone, and the cable's first material uses Bumped Diffuse.
		Host.Collide(cable, piedra, new Vector3(0, 0, 12));
		Assert.True(chispas.activeSelf);
		Host.Run(1f);
		Assert.False(chispas.activeSelf);
		Assert.False(bombilla.activeSelf);
		Assert.Equal("Bumped Diffuse", cable.renderer.materials[0].shader.name);
	}
}
