/*
 * Tests of enemies in the scene rig: stalkers that chase, strike and reel, the worm that clings to
 * the player's face, a vent cover dropped by taking a key, and number keys that preview enemy
 * animations. Each test builds its objects in Rig.Build, then runs frames and checks positions,
 * playing clips, the static AI flags and the player's health.
 */
using UnityEngine;
using Xunit;

// Stalkers, the worm, the animation preview.
public class EnemyTests : SceneTest
{
	/// <summary>
	/// A stalker at the given point facing -z, with every animation clip set to one second and
	/// looping, the shared SimpleEnemyAIBehavior and the enemy script T.
	/// </summary>
	static GameObject Stalker<T>(Vector3 at) where T : Component
	{
		GameObject monster = Rig.Make("Monstruo", "enemy", null, at);
		monster.layer = 2;
		monster.transform.rotation = Quaternion.LookRotation(-Vector3.forward);
		Rig.Add<CharacterController>(monster);
		Animation anim = Rig.Add<Animation>(monster);
		foreach (string clip in new[] { "Idle", "Idle1", "Walk", "Run", "Strike", "Hit" }) Host.SetLength(anim[clip], 1f, true);
		Rig.Add<SimpleEnemyAIBehavior>(monster);
		Rig.Add<T>(monster);
		return monster;
	}

	[Fact]
	public void AStalkerWalksToThePlayerInSightStrikesWhenNearAndTheViewDarkens()
	{
		GameObject monster = null, muro = null;
		Rig r = Rig.Build(() =>
		{
			monster = Stalker<Monster_Edward>(new Vector3(0, 1, 6));
			muro = Rig.Make("Muro", null, null, new Vector3(0, 1, -3));
			muro.transform.localScale = new Vector3(4, 4, 0.2f);
			muro.AddComponent<BoxCollider>();
			muro.SetActive(false);
		});
		// Both camera effects start from zero so the checks below can see the chase raise them.
		r.Camera.GetComponent<MotionBlur>().blurAmount = 0;
		r.Camera.GetComponent<TwirlEffect>().angle = 0;
		Host.Run(0.5f);
		Assert.True(SimpleEnemyAIBehavior.inSight);
		Assert.True(monster.animation.IsPlaying("Walk"));
		Assert.Equal("musicTension", r.Camera.audio.clip.name);
		Assert.True(r.Camera.GetComponent<MotionBlur>().enabled);
		Assert.True(r.Camera.GetComponent<TwirlEffect>().angle > 0);
		Host.Run(3f);
		Assert.True(monster.transform.position.z < 2);
		Assert.True(monster.GetComponent<Monster_Edward>().attacking);
		Assert.True(monster.animation.IsPlaying("Strike"));
		Assert.True(r.Camera.GetComponent<Breathing>().respiracion > 20);
		Host.Run(3f);
		Assert.True(SimpleEnemyAIBehavior.inSight);
		Assert.True(monster.GetComponent<Monster_Edward>().attacking);

		// Behind a wall, out of its sight, the chase music fades out.
		r.Player.transform.position = new Vector3(0, 1, -6);
		muro.SetActive(true);
		Host.Run(3.5f);
		Assert.False(SimpleEnemyAIBehavior.inSight);
		Assert.False(r.Camera.audio.isPlaying);
	}

	[Fact]
	public void AStalkerDoesNotSeeAPlayerBehindItOrBehindAWall()
	{
		GameObject monster = null, muro = null;
		Rig r = Rig.Build(() =>
		{
			monster = Stalker<Monster_Peste>(new Vector3(0, 1, 6));
			monster.transform.rotation = Quaternion.LookRotation(Vector3.forward);
			muro = Rig.Make("Muro", null, null, new Vector3(0, 1, 3));
			muro.transform.localScale = new Vector3(4, 4, 0.2f);
			muro.AddComponent<BoxCollider>();
		});
		// Facing away at first and then facing the player through the wall at z 3, the monster
		// never sees and never leaves z 6.
		Host.Run(0.5f);
		Assert.False(SimpleEnemyAIBehavior.inSight);
		monster.transform.rotation = Quaternion.LookRotation(-Vector3.forward);
		Host.Run(0.5f);
		Assert.False(SimpleEnemyAIBehavior.inSight);
		Assert.Equal(6f, monster.transform.position.z, 1);
	}

	[Fact]
	public void AThrownObjectMakesTheStalkerReelThenItWidensItsViewAndComesBack()
	{
		GameObject monster = null, caja = null;
		Rig r = Rig.Build(() =>
		{
			monster = Stalker<Monster_Edward>(new Vector3(0, 1, 6));
			caja = Rig.Make("Caja", "draggable", null, new Vector3(9, 0, 9));
		});
		Host.Frame();
		// A hit at a relative speed of 0.5 leaves the AI on; one at 5 stops it and plays Hit.
		Host.Collide(monster, caja, new Vector3(0, 0, 0.5f));
		Host.Frame();
		Assert.True(SimpleEnemyAIBehavior.on);
		Host.Collide(monster, caja, new Vector3(0, 0, 5));
		Host.Frame();
		Assert.False(SimpleEnemyAIBehavior.on);
		Assert.True(monster.animation.IsPlaying("Hit"));
		Vector3 at = monster.transform.position;
		// For 2.5 s the reeling monster stays exactly where it was; within another second the AI
		// is back with its view widened to 170 to 180 degrees.
		Host.Run(2.5f);
		Assert.Equal(at, monster.transform.position);
		Host.Run(1f);
		Assert.True(SimpleEnemyAIBehavior.on);
		Assert.InRange(SimpleEnemyAIBehavior.visualAngle, 170f, 180f);
	}

	/// <summary>
	/// A small worm in front of the player with a kinematic body, a three-second sound, a child
	/// mesh and its on-screen message; atOnce sets atacarAlInstante.
	/// </summary>
	static GameObject Worm(bool atOnce)
	{
		GameObject worm = Rig.Make("Gusano", "Worm", null, new Vector3(0, 1.6f, 3.5f));
		worm.transform.localScale = Vector3.one * 0.2f;
		worm.AddComponent<SphereCollider>();
		worm.AddComponent<Rigidbody>().isKinematic = true;
		worm.AddComponent<AudioSource>().clip = Host.Clip("gusano", 3);
		Rig.Add<Animation>(worm);
		Rig.Make("Cuerpo", null, worm).AddComponent<MeshRenderer>();
		Worm w = Rig.Add<Worm>(worm);
		w.message = "Mueve el raton";
		w.atacarAlInstante = atOnce;
		return worm;
	}

	[Fact]
	public void TheWormJumpsAtTheFaceHurtsEveryTwoSecondsAndDiesFromMouseShaking()
	{
		GameObject worm = null;
		Rig r = Rig.Build(() => { worm = Worm(false); GameObject.FindGameObjectWithTag("PlayerMedicoSphere").SetActive(false); });
		// The second clip, gritos, is the one the camera plays once the worm is on the face.
		r.Camera.GetComponent<SoundEvent>().sonidos = new[] { Host.Clip("latido", 5), Host.Clip("gritos", 5) };
		Host.Run(0.5f);
		Assert.Same(r.Camera.transform, worm.transform.parent);
		Assert.Equal("gritos", r.Camera.audio.clip.name);
		Assert.True(Host.Find("Mueve el raton").Color.a > 0.5f);
		Assert.NotNull(Host.Find("raton") ?? Host.Find("raton2"));
		// Health drops by one every two seconds while the worm holds on.
		Host.Run(2f);
		Assert.Equal(2, r.PlayerScript.vida);
		Host.Run(2f);
		Assert.Equal(1, r.PlayerScript.vida);

		// A Mouse X axis of 12 held for 1.2 s shakes the worm off: it falls with gravity, the
		// sound stops and health stays at 1 afterwards.
		Host.Axis("Mouse X", 12);
		Host.Run(1.2f);
		Host.Axis("Mouse X", 0);
		Assert.Null(worm.transform.parent);
		Assert.False(r.Camera.audio.isPlaying);
		Assert.True(worm.rigidbody.useGravity);
		Assert.True(r.Camera.GetComponent<Breathing>().respiracion > 90);
		Host.Run(2.5f);
		Assert.Equal(1, r.PlayerScript.vida);
	}

	[Fact]
	public void AWormThatDoesNotSeeThePlayerWaits()
	{
		GameObject worm = null;
		Rig r = Rig.Build(() =>
		{
			worm = Worm(false);
			GameObject.FindGameObjectWithTag("PlayerMedicoSphere").SetActive(false);
			GameObject muro = Rig.Make("Muro", null, null, new Vector3(0, 1.6f, 2.5f));
			muro.transform.localScale = new Vector3(3, 3, 0.1f);
			muro.AddComponent<BoxCollider>();
		});
		// Behind the wall at z 2.5 the worm never jumps and stays at z 3.5.
		Host.Run(1f);
		Assert.Null(worm.transform.parent);
		Assert.Equal(3.5f, worm.transform.position.z, 2);
	}

	[Fact]
	public void TakingTheVentKeyDropsTheVentCover()
	{
		GameObject tapa = null;
		Rig r = Rig.Build(() =>
		{
			// The key is in reach, so one use takes it, and cogerLlaveGusano lets the object named
			// Tapa_Ventilacion_cae fall.
			Rig.MakeItem<keyItem>("Llave", "31", "keyPickable", InReach).gameObject.AddComponent<cogerLlaveGusano>();
			tapa = Rig.Make("Tapa_Ventilacion_cae");
			tapa.AddComponent<Rigidbody>().isKinematic = true;
			tapa.rigidbody.useGravity = false;
		});
		Host.Frame();
		Press("Use");
		Assert.True(tapa.rigidbody.useGravity);
		Assert.False(tapa.rigidbody.isKinematic);
	}

	[Fact]
	public void NumberKeysPreviewEachEnemyAnimation()
	{
		Animation anim = null;
		Rig.Build(() => { GameObject e = Rig.Make("Enemigo"); anim = e.AddComponent<Animation>(); e.AddComponent<Mostrar_enemigo>(); });
		string[] clips = { "Hit", "Idle2", "Run", "Strike", "Walk" };
		for (int i = 0; i < clips.Length; i++)
		{
			// Input.KeyName names Alpha1 to Alpha5 "1" to "5", so tapping these names presses the
			// number keys.
			Host.Tap((i + 1).ToString());
			Host.Frame();
			Assert.True(anim.IsPlaying(clips[i]));
		}
		// After 1.2 s of one-second clips the preview has gone back to Idle1.
		Host.Run(1.2f);
		Assert.True(anim.IsPlaying("Idle1"));
	}
}
