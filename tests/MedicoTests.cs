/*
 * Exercises the two plague-doctor enemy controllers and the flare item in a built scene. Medico
 * assembles the first controller's enemy: a nav agent, one-second animation clips, an animation
 * manager and a radius-10 trigger sphere used as its view. Sees feeds that sphere a stay contact
 * from the player's dedicated collider. Each test then advances time and reads the playing
 * animation, position and sight flag at each stage: patrol, chase, strike, stun and flee.
 */
using UnityEngine;
using Xunit;

// The plague doctor's two behaviours and the flare.
public class MedicoTests : SceneTest
{
	/// <summary>
	/// The controller starts with an empty waypoint array; tests that need a patrol replace it.
	/// </summary>
	public static GameObject Medico(Vector3 at)
	{
		GameObject medico = Rig.Make("Medico", "enemy", null, at);
		Rig.Add<NavMeshAgent>(medico);
		Animation anim = Rig.Add<Animation>(medico);
		// Each clip is given a length of one second through Host.SetLength, so the animation
		// checks rest on these lengths.
		foreach (string clip in new[] { "Idle1", "Walk", "Run", "Strike", "Hit" }) Host.SetLength(anim[clip], 1f, true);
		Rig.Add<MedicoPesteAnimationManager>(medico);
		SphereCollider vista = medico.AddComponent<SphereCollider>();
		vista.radius = 10;
		vista.isTrigger = true;
		Rig.Add<MedicoPesteController>(medico).waypoints = new Transform[0];
		return medico;
	}

	static void Sees(GameObject medico)
	{
		// A "Stay" contact from the collider tagged PlayerMedicoSphere gives the controller its
		// chance to look for the player.
		Host.Trigger(medico, GameObject.FindGameObjectWithTag("PlayerMedicoSphere").collider, "Stay");
	}

	[Fact]
	public void PatrolsChasesStrikesIsStunnedThenFleesAndReportsIt()
	{
		GameObject medico = null, a = null, b = null;
		bool fled = false;
		Rig r = Rig.Build(() =>
		{
			medico = Medico(new Vector3(0, 0, 20));
			medico.transform.rotation = Quaternion.LookRotation(-Vector3.forward);
			a = Rig.Make("A", null, null, new Vector3(4, 0, 20));
			b = Rig.Make("B", null, null, new Vector3(-4, 0, 20));
			MedicoPesteController c = medico.GetComponent<MedicoPesteController>();
			c.waypoints = new[] { a.transform, b.transform };
			c.fleeDestination = Rig.Make("Salida", null, null, new Vector3(0, 0, 60)).transform;
		});
		// Records the flee broadcast, checked at the end of the test.
		Messenger.AddListener("fleeComplete", () => fled = true);
		NavMeshAgent nav = medico.GetComponent<NavMeshAgent>();
		Host.Run(1f);
		// After one second it stands near A, at x 3 to zero decimals, idling.
		Assert.Equal(3f, medico.transform.position.x, 0);
		Assert.True(medico.animation.IsPlaying("Idle1"));
		Host.Run(1.5f);
		// By 2.5 seconds it is walking toward B and has passed x 1.
		Assert.True(medico.animation.IsPlaying("Walk"));
		Assert.True(medico.transform.position.x < 1);

		// Stunned on its patrol, it walks on when the stun is over.
		medico.SendMessage("Stunned", SendMessageOptions.RequireReceiver);
		// After the stun it stands for over five seconds; the following half second must take it
		// at least 0.5 further along x.
		Host.Run(5.2f);
		float x = medico.transform.position.x;
		Host.Run(0.5f);
		Assert.True(medico.transform.position.x < x - 0.5f);

		medico.transform.position = new Vector3(0, 1, 8);
		medico.transform.rotation = Quaternion.LookRotation(-Vector3.forward);
		// Moved to z 8 and facing -z, it sees the player on this contact.
		Sees(medico);
		Assert.True(medico.GetComponent<MedicoPesteController>().playerInSight);
		Host.Run(0.5f);
		Assert.True(medico.animation.IsPlaying("Run"));
		// Three seconds of running bring it within 2.5 of the player, playing Strike.
		Host.Run(3f);
		Assert.True(medico.animation.IsPlaying("Strike"));
		Assert.True(Vector3.Distance(medico.transform.position, r.Player.transform.position) < 2.5f);

		medico.SendMessage("Stunned", SendMessageOptions.RequireReceiver);
		Vector3 stunnedAt = medico.transform.position;
		// Stunned mid-chase, it plays Hit and holds its position for four seconds.
		Host.Run(4f);
		Assert.True(medico.animation.IsPlaying("Hit"));
		Assert.Equal(stunnedAt, medico.transform.position);

		// MakeFlee sends it running toward Salida at z 60; after one second it is more than 3
		// further along z.
		medico.GetComponent<MedicoPesteController>().MakeFlee();
		Host.Run(1f);
		Assert.True(medico.animation.IsPlaying("Run"));
		Assert.True(medico.transform.position.z > stunnedAt.z + 3);
		// By the end of the flee it has been deactivated and the fleeComplete listener has fired.
		Host.Run(12f);
		Assert.False(medico.activeSelf);
		Assert.True(fled);
	}

	[Fact]
	public void AnEnemyOutOfViewOrBehindAWallDoesNotSeeThePlayer()
	{
		GameObject medico = null;
		Rig r = Rig.Build(() =>
		{
			medico = Medico(new Vector3(0, 0, 8));
			GameObject muro = Rig.Make("Muro", null, null, new Vector3(0, 1, 4));
			muro.transform.localScale = new Vector3(4, 4, 0.2f);
			muro.AddComponent<BoxCollider>();
		});
		// Facing +z it looks away from the player; facing -z the wall at z 4 stands between them.
		// Both cases must leave playerInSight false.
		medico.transform.rotation = Quaternion.LookRotation(Vector3.forward);
		Host.Frame();
		Sees(medico);
		Assert.False(medico.GetComponent<MedicoPesteController>().playerInSight);
		medico.transform.rotation = Quaternion.LookRotation(-Vector3.forward);
		Sees(medico);
		Assert.False(medico.GetComponent<MedicoPesteController>().playerInSight);
	}

	[Fact]
	public void SecondBehaviourPatrolsRunsToSoundsChasesWithTensionMusicAndIsStunned()
	{
		GameObject medico = null, ruta = null;
		Rig r = Rig.Build(() =>
		{
			// This controller goes on a bare capsule trigger rather than on an enemy built by
			// Medico.
			medico = Rig.Make("Medico", "enemy", null, new Vector3(0, 1, 10));
			medico.AddComponent<CapsuleCollider>().isTrigger = true;
			ruta = Rig.Make("Ruta");
			// The waypoints are the children of Ruta.
			Rig.Make("P0", null, ruta, new Vector3(3, 1, 10));
			Rig.Make("P1", null, ruta, new Vector3(3, 1, 14));
			MedicoPesteBehavior m = Rig.Add<MedicoPesteBehavior>(medico);
			m.waypoints = ruta.transform;
			m.loopWaypoints = true;
			m.target = GameObject.FindGameObjectWithTag("Player").transform;
			// The first controller's sight collider is switched off so it takes no part here.
			GameObject.FindGameObjectWithTag("PlayerMedicoSphere").SetActive(false);
		});
		Host.Run(3f);
		// After three seconds it is walking to the second waypoint, P1.
		Assert.Equal(new Vector3(3, 1, 14), medico.GetComponent<NavMeshAgent>().destination);
		Assert.True(medico.animation.IsPlaying("Walk"));

		// A sound at (-3, 1, 12) sends it running there; 4.2 seconds later it stands at x -3 to
		// one decimal.
		medico.SendMessage("SoundDetected", new Vector3(-3, 1, 12), SendMessageOptions.RequireReceiver);
		Host.Run(0.2f);
		Assert.True(medico.animation.IsPlaying("Run"));
		Host.Run(4f);
		Assert.Equal(-3f, medico.transform.position.x, 1);
		// It waits out its stop at the sound before the chase.
		Host.Run(3f);

		medico.transform.position = new Vector3(0, 1, 5);
		// Entering its trigger near the player starts the chase: the camera plays the tension
		// music above 0.4 volume, and the enemy closes in past z 4.5.
		Host.Trigger(medico, r.Player.collider);
		Host.Run(1f);
		Assert.Equal("musicTension", r.Camera.audio.clip.name);
		Assert.True(r.Camera.audio.volume > 0.4f);
		Assert.True(medico.transform.position.z < 4.5f);

		medico.SendMessage("Stunned", SendMessageOptions.RequireReceiver);
		// Two frames are enough for the stun to switch to Hit.
		Host.Frame();
		Host.Frame();
		Assert.True(medico.animation.IsPlaying("Hit"));

		// Out of its sight, the tension music fades out.
		r.Player.transform.position = new Vector3(0, 1, -30);
		// With the player 30 units back, four seconds fade the music to zero.
		Host.Run(4f);
		Assert.Equal(0f, r.Camera.audio.volume);
	}

	[Fact]
	public void TheFlareIsAnnouncedHoldsThePlayerStunsNearbyEnemiesAndMakesTheDoctorFlee()
	{
		GameObject medico = null, zona = null, bengalaPrefab = null, halo = null;
		BengalaItem bengala = null;
		Rig r = Rig.Build(() =>
		{
			Rig.Add<BengalaGUI>(GameObject.FindGameObjectWithTag("MainCamera"));
			medico = Medico(new Vector3(0, 0, 9));
			medico.GetComponent<MedicoPesteController>().fleeDestination = Rig.Make("Salida", null, null, new Vector3(0, 0, 30)).transform;
			Rig.Add<BengalaUsed>(medico);
			bengala = Rig.MakeItem<BengalaItem>("Bengala", "6", "bengala", InReach);
			bengalaPrefab = Rig.Make("Bengala lanzada", null, null, new Vector3(0, -30, 0));
			bengalaPrefab.AddComponent<Rigidbody>();
			ThrownBengalaEffect efecto = Rig.Add<ThrownBengalaEffect>(bengalaPrefab);
			halo = Rig.Make("Halo", null, bengalaPrefab);
			// These fields are non-public, so reflection wires the effect's light, audio and
			// particle objects, the thrown flare's effect, and the item's prefab.
			typeof(ThrownBengalaEffect).GetField("halo", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(efecto, Rig.Add<Light>(halo));
			typeof(ThrownBengalaEffect).GetField("audio", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(efecto, Rig.Add<AudioSource>(bengalaPrefab));
			GameObject humo = Rig.Make("Humo", null, bengalaPrefab);
			humo.AddComponent<ParticleEmitter>();
			typeof(ThrownBengalaEffect).GetField("smokeParticles", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(efecto, humo);
			typeof(ThrownBengalaEffect).GetField("sparksParticles", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(efecto, Rig.Make("Chispas", null, bengalaPrefab));
			ThrownBengala lanzada = bengalaPrefab.AddComponent<ThrownBengala>();
			lanzada.enabled = false;
			typeof(ThrownBengala).GetField("bengalaEffect", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(lanzada, efecto);
			typeof(BengalaItem).GetField("prefabToInstantiate", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(bengala, bengalaPrefab);
			zona = Rig.Make("Zona");
			Rig.Add<PlayerInZone>(zona);
			SecondDoorEvent evento = Rig.Add<SecondDoorEvent>(Rig.Make("Evento"));
			evento.enemyToAttract = medico;
		});
		Host.Frame();
		Press("Use");
		Assert.Same(bengala, r.Inventory.inventory_items[0]);
		// Entering the zone disables the player's CharacterController and puts the flare hint in
		// the camera's second ShowText.
		Host.Trigger(zona, r.Player.collider);
		Assert.False(r.Player.GetComponent<CharacterController>().enabled);
		Assert.Contains("Use the flare to stun", r.Camera.GetComponents<ShowText>()[1].title);
		Host.Frame();
		Assert.NotNull(Host.Find("bengalaIcon"));
		// Within two seconds the doctor has walked in past z 4.
		Host.Run(2f);
		Assert.True(medico.transform.position.z < 4);

		Press("UseItem");
		// The thrown copy carries the "(Clone)" suffix and leaves moving along z faster than 40.
		GameObject lanzada = GameObject.Find("Bengala lanzada(Clone)");
		Assert.True(lanzada.rigidbody.velocity.z > 40);
		// The flare is set on the doctor and stopped, so contact comes on the next frame.
		lanzada.transform.position = medico.transform.position + Vector3.up;
		lanzada.rigidbody.velocity = Vector3.zero;
		Host.Frame();
		Assert.True(medico.animation.IsPlaying("Hit"));
		Host.Run(3.5f);
		// The stun is over by 3.5 seconds, and the doctor then flees.
		Assert.True(medico.animation.IsPlaying("Run"));
		Host.Run(8f);
		// Once it is gone, the player's controller is back, the flare icon is cleared, and the
		// clone's child at index 2 is inactive.
		Assert.False(medico.activeSelf);
		Assert.True(r.Player.GetComponent<CharacterController>().enabled);
		Assert.Null(Host.Find("bengalaIcon"));
		Assert.False(lanzada.transform.GetChild(2).gameObject.activeSelf);
	}
}
