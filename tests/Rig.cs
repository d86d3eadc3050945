/*
 * Builds the scene the game scripts expect and gives each test a fresh start. Rig.Build creates a
 * floor, the "_Scripts" object with the inventory and other managers, and the player with its
 * camera, lantern, lighter, arm parts and pickups. It runs the test's callback last inside the
 * same Host.Build, so the extra objects exist before the first frame. Add and MakeItem pass every
 * component through Fill, which puts blank art and nested serializable objects into empty slots.
 * SceneTest resets Host, the data folder, Messenger listeners and SimpleEnemyAIBehavior's statics
 * for each test, and deletes the folder afterwards.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

// Builds what a level's scene holds for the scripts: objects with the tags and names they look up,
// the player's rig, and blank art in every texture, sound and skin slot, as the inspector would fill it.
public class Rig
{
	public GameObject Scripts, Player, Camera, Floor;
	public Inventory Inventory;
	public Player PlayerScript;
	// The lighter and lantern pickups the hand swaps with the inventory.
	public ZippoItem Zippo;
	public LinternaItem Linterna;
	public Light LuzLinterna;

	/// <summary>
	/// Tag and parent are applied only when given; the position is set after parenting, so it is a
	/// world position.
	/// </summary>
	public static GameObject Make(string name, string tag = null, GameObject parent = null, Vector3 position = default(Vector3))
	{
		GameObject go = new GameObject(name);
		if (tag != null) go.tag = tag;
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.position = position;
		return go;
	}

	public static T Add<T>(GameObject go) where T : Component
	{
		// An existing component of the type is reused and filled again, rather than a second one
		// being added.
		T c = go.GetComponent<T>() ?? go.AddComponent<T>();
		Fill(c);
		return c;
	}

	// Blank art and skins in the slots the inspector would have filled.
	public static void Fill(object c)
	{
		// Walks from the component's type up its base types, stopping at the first class from
		// Unity's assembly, and reads only the fields each class declares itself.
		for (Type t = c.GetType(); t != null && t.Assembly != typeof(GameObject).Assembly; t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				// A slot is skipped when it already holds something, which covers every value-type
				// field, since its boxed value is never null. It is also skipped when hidden from
				// the inspector, or when private without SerializeField.
				if (f.GetValue(c) != null || f.IsDefined(typeof(HideInInspector)) || !(f.IsPublic || f.IsDefined(typeof(SerializeField)))) continue;
				// Textures and clips take the field's name, the name the tests look for among
				// played clips; clips last 1 s, texture arrays get four, and other arrays are left
				// empty.
				if (f.FieldType == typeof(Texture) || f.FieldType == typeof(Texture2D)) f.SetValue(c, Host.Texture(f.Name));
				else if (f.FieldType == typeof(AudioClip)) f.SetValue(c, Host.Clip(f.Name, 1f));
				else if (f.FieldType == typeof(GUISkin)) f.SetValue(c, new GUISkin());
				else if (f.FieldType == typeof(Font)) f.SetValue(c, new Font());
				else if (f.FieldType == typeof(Texture2D[]) || f.FieldType == typeof(Texture[])) f.SetValue(c, Enumerable.Range(0, 4).Select(i => Host.Texture(f.Name + i)).ToArray());
				else if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
				else if (f.FieldType.IsClass && f.FieldType.GetCustomAttribute<SerializableAttribute>() != null && f.FieldType.Assembly == typeof(Inventory).Assembly && f.FieldType.GetConstructor(Type.EmptyTypes) != null)
				{
					// Only game classes marked Serializable with a parameterless constructor are
					// created, then filled the same way; strings and other library types stay
					// null.
					object v = Activator.CreateInstance(f.FieldType);
					Fill(v);
					f.SetValue(c, v);
				}
			}
	}

	public static Item MakeItem(string name, string id, string tag, Vector3 position = default(Vector3), bool stackable = false) { return MakeItem<Item>(name, id, tag, position, stackable); }
	public static T MakeItem<T>(string name, string id, string tag, Vector3 position = default(Vector3), bool stackable = false) where T : Item
	{
		GameObject go = Make(name, tag, null, position);
		go.AddComponent<BoxCollider>();
		go.AddComponent<MeshRenderer>();
		// Add fills the item's slots before id and stackable are set.
		T item = Add<T>(go);
		item.id = id;
		item.stackable = stackable;
		return item;
	}

	// The player's rig: "_Scripts", the "01_Main Camera" controller and its camera, standing on a floor.
	public static Rig Build(Action more = null)
	{
		Rig r = new Rig();
		Host.Build(() =>
		{
			// A 200 by 200 slab whose top face is at y 0.
			r.Floor = Make("Floor", null, null, new Vector3(0, -0.5f, 0));
			r.Floor.transform.localScale = new Vector3(200, 1, 200);
			r.Floor.AddComponent<BoxCollider>();

			r.Scripts = Make("_Scripts", "scripts");
			r.Inventory = Add<Inventory>(r.Scripts);
			// Kept below the floor as the inventory's empty item; its id "0" is what emptied
			// entries show.
			Item empty = MakeItem("Empty", "0", "Untagged", new Vector3(0, -50, 0));
			r.Inventory.emptyItem = empty;
			Add<PauseMenu>(r.Scripts);
			Add<inventarioRapido>(r.Scripts);
			Add<RecetasContainer>(r.Scripts);
			Add<Language>(r.Scripts);
			Add<audioGUI>(r.Scripts);
			Add<DebugEscena>(r.Scripts);
			Add<Truenos>(r.Scripts).enabled = false;
			Add<GodMode>(r.Scripts);
			Add<MessengerHelper>(Make("MessengerHelper"));

			// The player stands at y 1, the height the jump and ladder tests measure from.
			r.Player = Make("01_Main Camera", "Player", null, new Vector3(0, 1, 0));
			Add<CharacterController>(r.Player);
			Add<CharacterMotor>(r.Player);
			Add<MouseLook>(r.Player);
			Add<Agacharse>(r.Player);
			Add<Animation>(r.Player);
			Add<FootstepSound>(r.Player);
			Add<Music>(r.Player);
			Add<AudioSource>(r.Player);

			GameObject sphere = Make("Esfera medico", "PlayerMedicoSphere", r.Player, new Vector3(0, 1, 0));
			sphere.transform.localScale = Vector3.one * 2.2f;
			sphere.AddComponent<SphereCollider>().isTrigger = true;
			// Layer 8 is the layer the grab tests leave out of noCollisionMask.
			sphere.layer = 8;

			r.Camera = Make("Main Camera", "MainCamera", r.Player, new Vector3(0, 1.6f, 0));
			// The local offset puts the camera at world y 1.6.
			r.Camera.transform.localPosition = new Vector3(0, 0.6f, 0);
			Add<Camera>(r.Camera);
			Add<AudioSource>(r.Camera);
			Add<Crosshair>(r.Camera);
			r.PlayerScript = Add<Player>(r.Camera);
			Add<MouseLook>(r.Camera);
			Add<CameraFade>(r.Camera);
			// Image effects are added by type name and all start disabled; the gas mask test
			// checks that gameplay turns some of them on.
			foreach (Type effect in new[] { typeof(Bloom), typeof(BloomAndLensFlares), typeof(BlurEffect), typeof(ColorCorrectionCurves), typeof(ContrastEnhance), typeof(MotionBlur), typeof(NoiseAndGrain), typeof(Tonemapping), typeof(TwirlEffect), typeof(Vignetting) })
				((Behaviour)r.Camera.AddComponent(effect.Name)).enabled = false;
			Add<Breathing>(r.Camera);
			Add<mascaraGas>(r.Camera);
			Add<ShowInfo>(r.Camera);
			Add<DragObject_Camera>(r.Camera);
			Add<SoundEvent>(r.Camera);

			GameObject linterna = Make("Linterna", "linterna", r.Camera);
			Add<Animation>(linterna);
			r.LuzLinterna = Add<Light>(Make("luz_linterna", "luz_linterna", linterna));
			GameObject zippo = Make("Zippo", "zippo", r.Camera);
			Add<Animation>(zippo);
			GameObject fuego = Make("particle_zippo", null, zippo);
			Add<ParticleSystem>(fuego);
			Add<Light>(Make("luz_zippo", "luz_zippo", fuego));
			Add<fuegoZippo>(fuego).curvaFuego = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 1));
			Add<ParticleSystem>(Make("Vaho_boca", null, r.Camera));
			r.Zippo = MakeItem<ZippoItem>("Zippo pickup", "1", "zippo pickable", new Vector3(20, -20, 20));
			r.Linterna = MakeItem<LinternaItem>("Linterna pickup", "2", "linterna pickable", new Vector3(20, -20, 22));
			// PlayerControls is added after the lantern, lighter and arm objects exist so they can
			// be assigned to it, and it starts holding nothing.
			PlayerControls controls = Add<PlayerControls>(r.Player);
			controls.anim = r.Player.animation;
			controls.current = PlayerControls.Current.nada;
			foreach (string arm in new[] { "brazoRender", "brazoRender2", "brazoCamisa", "brazoCamisa2" })
			{
				GameObject part = Make(arm, null, r.Camera);
				part.AddComponent<SkinnedMeshRenderer>();
				// Each arm object goes into the public field with the same name, by reflection.
				typeof(PlayerControls).GetField(arm).SetValue(controls, part);
			}
			controls.zippo = zippo;
			controls.linterna = linterna;
			// The test's own setup runs last, with the whole rig already in place.
			if (more != null) more();
		});
		return r;
	}
}

// Each test starts from a reset scene with its own data folder and no listeners left from another.
[Xunit.Collection("scene")]
public abstract class SceneTest : IDisposable
{
	// In front of the camera, within the Use ray's reach.
	public static readonly Vector3 InReach = new Vector3(0, 1.6f, 1.5f);

	protected SceneTest()
	{
		// Host.Reset comes first, so the data folder and statics below are set on the cleared
		// host.
		Host.Reset();
		// A new folder under the temp path for each test, so saved data never carries from one
		// test to another.
		Host.DataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "scene-test-" + Guid.NewGuid().ToString("N"));
		Messenger.Cleanup();
		// These enemy AI statics outlive a scene, so they are set back to on, a 90-degree view and
		// nothing in sight.
		SimpleEnemyAIBehavior.on = true;
		SimpleEnemyAIBehavior.visualAngle = 90f;
		SimpleEnemyAIBehavior.inSight = false;
	}

	public void Dispose()
	{
		// The folder is removed only if the test created it.
		if (System.IO.Directory.Exists(Host.DataPath)) System.IO.Directory.Delete(Host.DataPath, true);
	}

	// A button or key pressed for one frame, then released for one.
	public static void Press(string name)
	{
		Host.Tap(name);
		Host.Frame();
		Host.Frame();
	}

	// Clicks what the GUI drew, then runs a frame more so the GUI shows what the click did.
	public static void Click(string what, int button = 0)
	{
		// Fails the test, naming the target, when nothing drawn under that name could be clicked.
		Xunit.Assert.True(Host.ClickOn(what, button), "nothing drawn as " + what);
		Host.Frame();
		Host.Frame();
	}

	/// <summary>
	/// Every text the GUI drew, joined with " | ", for assertions and failure messages.
	/// </summary>
	public static string Shown { get { return string.Join(" | ", Host.Texts); } }
}
