/*
 * Tests of opening things in the scene rig: each builds its objects inside Rig.Build, runs a frame
 * so scripts start, then drives the player with Press and Host.Run and checks local yaw,
 * positions, sounds played, messages shown and inventory contents. Doors made by the Door helper
 * sit at a yaw of 180, so a full open swing reads near 270.
 */
using UnityEngine;
using Xunit;

// Doors, drawers, lockers, sliding and double doors.
public class DoorTests : SceneTest
{
	/// <summary>
	/// Places a PuertaVieja in reach unless a position is given, tagged puerta, turned to a yaw of
	/// 180, with a box collider and an audio source.
	/// </summary>
	static PuertaVieja Door(string name = "Puerta", Vector3? at = null, GameObject parent = null)
	{
		GameObject go = Rig.Make(name, "puerta", parent, at ?? InReach);
		go.transform.localEulerAngles = new Vector3(0, 180, 0);
		go.AddComponent<BoxCollider>();
		go.AddComponent<AudioSource>();
		return Rig.Add<PuertaVieja>(go);
	}

	static float Angle(Component c) { return c.transform.localEulerAngles.y; }

	[Fact]
	public void UseSwingsADoorOpenWithSoundAndShutAgain()
	{
		PuertaVieja door = null;
		Rig r = Rig.Build(() => door = Door());
		Host.Frame();
		Press("Use");
		// Three seconds cover the whole swing: the yaw settles within 264 to 272, about 90 degrees
		// past the closed 180.
		Host.Run(3f);
		Assert.InRange(Angle(door), 264f, 272f);
		Assert.Contains("SoundOpen", Host.Played);
		Press("Use");
		Host.Run(3f);
		Assert.InRange(Angle(door), 178f, 184f);
		Assert.Contains("ClosingDoor", Host.Played);
	}

	[Fact]
	public void ALockedDoorOpensOnlyWithItsRoomKeyWhichIsTaken()
	{
		PuertaVieja door = null;
		keyItem key = null;
		Rig r = Rig.Build(() =>
		{
			door = Door();
			door.locked = true;
			door.room = 3;
			// The key is made far off at (9, 0, 9), so it reaches the player only through AddItem
			// below; it carries the door's room number 3.
			key = Rig.MakeItem<keyItem>("Llave", "30", "keyPickable", new Vector3(9, 0, 9));
			key.room = 3;
		});
		Host.Frame();
		Assert.Same(r.Camera.GetComponent<Crosshair>().locked, r.Camera.GetComponent<Crosshair>().currentTexture);
		Press("Use");
		Host.Run(2f);
		Assert.True(door.locked);
		// With precision 1 the yaw must still round to 180.0, so the locked door did not move at
		// all.
		Assert.Equal(180f, Angle(door), 1);
		Assert.Contains("SoundLocked", Host.Played);
		Assert.Contains("You need a key to open this door", Shown);

		r.Inventory.AddItem(1, key, false);
		Press("Use");
		Host.Run(3f);
		Assert.False(door.locked);
		// The matching key is used up: it leaves the inventory list as the door unlocks and swings
		// open.
		Assert.DoesNotContain(key, r.Inventory.inventory_items);
		Assert.Equal(15, r.Inventory.inventory_items.Count);
		Assert.True(Angle(door) > 260f);
	}

	[Fact]
	public void APicklockDoorOpensAfterThePicklockGameAndTakesThePicklock()
	{
		PuertaVieja door = null;
		picklockItem ganzua = null;
		Rig r = Rig.Build(() =>
		{
			door = Door();
			door.picklock.picklock = true;
			door.picklock.picklockSteps = 100;
			ganzua = Rig.MakeItem<picklockItem>("Ganzua", "501", "picklockPickable", new Vector3(9, 0, 9));
		});
		Host.Frame();
		Assert.Same(r.Camera.GetComponent<Crosshair>().picklock, r.Camera.GetComponent<Crosshair>().currentTexture);
		Press("Use");
		// Without a picklock in the inventory the bar stays hidden and the key message is shown
		// instead.
		Assert.False(door.picklock.showBarLock);
		Assert.Contains("You need a key to open this door", Shown);

		r.Inventory.AddItem(1, ganzua, false);
		Host.Run(2f);
		Press("Use");
		Assert.True(door.picklock.showBarLock);
		Assert.NotNull(Host.Find("barGUIBar"));
		Assert.False(r.Player.GetComponent<CharacterMotor>().canControl);
		// With 100 steps set, three presses of Picklock finish the game here; afterwards the
		// picklock is gone, control is back and the door opens.
		for (int i = 0; i < 3; i++) Press("Picklock");
		Host.Run(3f);
		Assert.False(door.picklock.picklock);
		Assert.DoesNotContain(ganzua, r.Inventory.inventory_items);
		Assert.Equal(15, r.Inventory.inventory_items.Count);
		Assert.True(r.Player.GetComponent<CharacterMotor>().canControl);
		Assert.True(Angle(door) > 260f);
	}

	[Fact]
	public void LeavingThePicklockGameResetsItsBar()
	{
		PuertaVieja door = null;
		picklockItem ganzua = null;
		Rig r = Rig.Build(() =>
		{
			door = Door();
			door.picklock.picklock = true;
			door.picklock.picklockSteps = 50;
			ganzua = Rig.MakeItem<picklockItem>("Ganzua", "501", "picklockPickable", new Vector3(9, 0, 9));
		});
		Host.Frame();
		r.Inventory.AddItem(1, ganzua, false);
		Press("Use");
		Press("Picklock");
		// Jump during the game leaves it: the bar hides and its rotation is back at 150, while the
		// door still needs a picklock.
		Press("Jump");
		Host.Frame();
		Assert.False(door.picklock.showBarLock);
		Assert.Equal(150f, door.picklock.rotationBar);
		Assert.True(door.picklock.picklock);
		Assert.True(r.Player.GetComponent<CharacterMotor>().canControl);
	}

	[Fact]
	public void TriggersAndHitsOpenLockAndUnlockDoors()
	{
		PuertaVieja door = null, other = null;
		GameObject trigger = null, unlock = null, button = null, ball = null;
		Rig r = Rig.Build(() =>
		{
			door = Door("Puerta", new Vector3(5, 1, 5));
			other = Door("Otra", new Vector3(-5, 1, 5));
			other.locked = true;
			trigger = Rig.Make("Trigger");
			TriggerPuerta t = Rig.Add<TriggerPuerta>(trigger);
			t.puerta = door.gameObject;
			// The trigger opens its door after 0.5 s and, with bloquearPuerta, locks it too, so
			// the door ends open yet locked.
			t.delay = 0.5f;
			t.bloquearPuerta = true;
			ball = Rig.Make("Pelota");
			unlock = Rig.Make("Desbloquear");
			TriggerDesbloquearPuerta d = Rig.Add<TriggerDesbloquearPuerta>(unlock);
			d.puerta = other.gameObject;
			d.objeto = ball;
			button = Rig.Make("Boton");
			onHitActivarBoton b = Rig.Add<onHitActivarBoton>(button);
			b.objeto = other.gameObject;
			b.accion = onHitActivarBoton.Accion.AbrirPuerta;
		});
		Host.Frame();
		Host.Trigger(trigger, r.Player.collider);
		Host.Run(3f);
		Assert.True(Angle(door) > 260f);
		Assert.True(door.locked);

		// The unlock trigger answers only to its own objeto: the player's collider leaves the door
		// locked, while the ball's sphere collider unlocks it.
		Host.Trigger(unlock, r.Player.collider);
		Assert.True(other.locked);
		Host.Trigger(unlock, ball.AddComponent<SphereCollider>());
		Assert.False(other.locked);
		other.locked = true;
		// The ball hitting the button at a relative speed of 3 along z carries out AbrirPuerta on
		// the relocked door, which unlocks and swings open.
		Host.Collide(button, ball, new Vector3(0, 0, 3));
		Host.Run(3f);
		Assert.False(other.locked);
		Assert.True(Angle(other) > 260f);
	}

	[Fact]
	public void DrawersLockersAndSlidingDoorsOpenAndCloseOnUse()
	{
		GameObject cajon = null, armario = null, corredera = null;
		Rig r = Rig.Build(() =>
		{
			cajon = Rig.Make("Cajon", "cajon", null, InReach);
			Rig.Add<Cajon>(cajon);
			armario = Rig.Make("Armario", "armarioPuerta", null, new Vector3(1.5f, 1.6f, 0));
			Rig.Add<ArmarioPuerta>(armario);
			// A sliding panel in a frame turned a quarter round.
			GameObject marco = Rig.Make("Marco", null, null, new Vector3(-1.5f, 1.6f, 0));
			marco.transform.localEulerAngles = new Vector3(0, 90, 0);
			corredera = Rig.Make("Corredera", "puertaCorredera", marco);
			corredera.transform.localPosition = Vector3.zero;
			corredera.transform.localRotation = Quaternion.identity;
			corredera.transform.localScale = new Vector3(1.2f, 2, 0.1f);
			Rig.Add<PuertaCorredera>(corredera);
			foreach (GameObject g in new[] { cajon, armario, corredera }) g.AddComponent<BoxCollider>();
		});
		Host.Frame();
		Assert.Same(r.Camera.GetComponent<Crosshair>().door, r.Camera.GetComponent<Crosshair>().currentTexture);
		Press("Use");
		Host.Run(1f);
		// The drawer starts in reach at z 1.5, slides out 0.4 to 1.9, and the next use brings it
		// back.
		Assert.Equal(1.9f, cajon.transform.position.z, 2);
		Press("Use");
		Host.Run(1f);
		Assert.Equal(1.5f, cajon.transform.position.z, 2);

		// Turning the player toward +x puts the locker at x 1.5 under the crosshair; the frame
		// lets the aim update before the use.
		r.Player.transform.rotation = Quaternion.LookRotation(Vector3.right);
		Host.Frame();
		Press("Use");
		Host.Run(2f);
		Assert.Equal(100f, armario.transform.localEulerAngles.y, 1);
		Press("Use");
		Host.Run(2f);
		Assert.Equal(Quaternion.identity.eulerAngles, armario.transform.localEulerAngles);

		r.Player.transform.rotation = Quaternion.LookRotation(Vector3.left);
		Host.Frame();
		Press("Use");
		Host.Run(2f);
		// The panel slides 0.4 along its frame's x axis; the frame's quarter turn maps that axis
		// onto world -z, so the world z reads -0.4.
		Assert.Equal(-0.4f, corredera.transform.position.z, 2);
		Press("Use");
		Host.Run(2f);
		Assert.Equal(0f, corredera.transform.position.z, 2);
	}

	[Fact]
	public void OpeningTheDoubleDoorWakesTheEnemyBehindIt()
	{
		GameObject enemigo = null;
		Puerta2 izquierda = null;
		Rig r = Rig.Build(() =>
		{
			GameObject puerta = Rig.Make("Izquierda", "puerta2", null, InReach);
			puerta.AddComponent<BoxCollider>();
			izquierda = Rig.Add<Puerta2>(puerta);
			enemigo = Rig.Make("Medico");
			enemigo.SetActive(false);
			FirstDoorEvent e = Rig.Add<FirstDoorEvent>(Rig.Make("Evento"));
			e.doorLeft = puerta;
			e.doorRight = Rig.Make("Derecha");
			e.enemyToAwake = enemigo;
		});
		Host.Frame();
		Press("Use");
		// The enemy behind the double door is switched on by the use itself, before the wing has
		// turned.
		Assert.True(enemigo.activeSelf);
		Host.Run(2f);
		Assert.Equal(100f, izquierda.transform.localEulerAngles.y, 1);
		Press("Use");
		Host.Run(2f);
		// DeltaAngle folds a yaw such as 359.95 to -0.05, so the closed wing passes on whichever
		// side of zero it stops.
		Assert.Equal(0f, Mathf.DeltaAngle(0, izquierda.transform.localEulerAngles.y), 1);
	}

	[Fact]
	public void TheLevelTwoDoorPlaysItsSceneThenOpensBothWings()
	{
		PuertaVieja izquierda = null, derecha = null;
		GameObject medico = null;
		Rig r = Rig.Build(() =>
		{
			GameObject marco = Rig.Make("Marco", null, null, new Vector3(0, 0, 1.5f));
			izquierda = Door("Izquierda", new Vector3(0, 1.6f, 1.5f), marco);
			derecha = Door("Derecha", new Vector3(3, 1.6f, 1.5f), marco);
			medico = Rig.Make("Medico");
			medico.SetActive(false);
			foreach (PuertaVieja p in new[] { izquierda, derecha })
			{
				// Both wings carry the event, sharing the one doctor object, each with its own
				// trigger.
				eventoAbrirPuertaLvl2 e = Rig.Add<eventoAbrirPuertaLvl2>(p.gameObject);
				e.medico = medico;
				e.trigger = Rig.Make("Trigger");
			}
		});
		Host.Frame();
		Press("Use");
		Assert.True(medico.activeSelf);
		Assert.False(r.Player.GetComponent<CharacterMotor>().canControl);
		// Six seconds cover the scene: control comes back, the player is no longer parented and
		// the event is gone from the left wing; only in the next three seconds do both wings open.
		Host.Run(6f);
		Assert.True(r.Player.GetComponent<CharacterMotor>().canControl);
		Assert.Null(r.Player.transform.parent);
		Assert.Null(izquierda.GetComponent<eventoAbrirPuertaLvl2>());
		Host.Run(3f);
		Assert.True(Angle(izquierda) > 260f);
		Assert.True(Angle(derecha) > 260f);
	}
}
