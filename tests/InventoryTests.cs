/*
 * Checks picking up items, the inventory and its screen, the quick-use slots, the language tables
 * and the note viewer in a scene built by Rig.Build. Input goes through Press, Click and the Host
 * mouse and axis calls. Results are read back from inventory_items, the player's script, the
 * camera's text components, and what Host recorded as drawn or played. A slot whose item id is "0"
 * counts as empty throughout these checks.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Languages, picking up, the inventory screen, the quick inventory, notes.
public class InventoryTests : SceneTest
{
	[Fact]
	public void SpanishChosenInTheMenuGivesSpanishItemNamesMessagesAndVersions()
	{
		// The preferences are set before the build so the language is chosen from them when the
		// scene starts; the test expects lang 1 to select Spanish.
		PlayerPrefs.SetInt("subtitles", 1);
		PlayerPrefs.SetInt("lang", 1);
		Item zippo = null;
		Tape tape = null;
		DecalsIdioma decal = null;
		Rig r = Rig.Build(() =>
		{
			zippo = Rig.MakeItem<ZippoItem>("Zippo", "1", "zippo pickable", InReach);
			tape = Rig.Add<Tape>(Rig.Make("Cinta", "tapePickable", null, new Vector3(9, 0, 9)));
			decal = Rig.Add<DecalsIdioma>(Rig.Make("Cartel"));
			decal.gameObject.AddComponent<MeshRenderer>();
		});
		Host.Frame();
		Assert.Equal(Language.ChoosenLanguage.es, Language.Instance.lang);
		Assert.Equal("Mechero", zippo.name);
		Assert.Equal("Mechero:\nUn mechero para ver en la oscuridad.", zippo.GetDescription());
		Assert.Same(decal.espanol, decal.renderer.material.mainTexture);
		tape.Play();
		// The tape's clip, the last one Host recorded, is the Spanish one.
		Assert.Equal("tapeClipEs", Host.Played.Last());
		r.Camera.GetComponent<ShowInfo>().title = "Necesitas una llave para abrir esta puerta";
		Host.Frame();
		// A Spanish info line is shown unchanged when Spanish is chosen.
		Assert.Contains("Necesitas una llave para abrir esta puerta", Shown);
	}

	[Fact]
	public void EnglishIsTheDefaultAndAKeyTheTableLacksComesBackAsGiven()
	{
		Rig r = Rig.Build();
		Host.Frame();
		Assert.Equal(Language.AudioLanguage.en, Language.Instance.audioLang);
		// A key found in the table comes back as its English text, while a key absent from
		// showInfo comes back exactly as given.
		Assert.Equal("Picked up ", Language.Instance.Func("conf", "Recogido "));
		Assert.Equal("Una frase nueva", Language.Instance.Func("showInfo", "Una frase nueva"));
		Assert.Equal("Is it recording?", Language.Instance.Subtitulo("1", 1, "text"));
		// Subtitulo returns "[ERROR]" both for a line index the subtitle lacks and for a subtitle
		// id that is not there.
		Assert.Equal("[ERROR]", Language.Instance.Subtitulo("1", 3, "text"));
		Assert.Equal("[ERROR]", Language.Instance.Subtitulo("99", 1, "begin"));
	}

	[Fact]
	public void UseOnAnItemInReachAddsItHidesItPlaysItsSoundAndSaysSo()
	{
		Item linterna = null;
		Rig r = Rig.Build(() => linterna = Rig.MakeItem<LinternaItem>("Linterna", "2", "linterna pickable", InReach));
		Host.Frame();
		// Aiming at an item in reach switches the crosshair to its item texture; after the pickup
		// it returns to normal.
		Assert.Same(r.Camera.GetComponent<Crosshair>().item, r.Camera.GetComponent<Crosshair>().currentTexture);
		Press("Use");
		Assert.Same(linterna, r.Inventory.inventory_items[0]);
		Assert.False(linterna.renderer.enabled);
		Assert.False(linterna.collider.enabled);
		Assert.Contains("audioPick", Host.Played);
		// The message joins the English item name with the quantity picked up.
		Assert.Contains("Picked up Flashlight x1", Shown);
		Assert.Same(r.Camera.GetComponent<Crosshair>().normal, r.Camera.GetComponent<Crosshair>().currentTexture);
	}

	[Fact]
	public void OutOfReachNothingIsPickedAndTheCrosshairNamesWhatIsAimedAt()
	{
		Rig r = Rig.Build(() =>
		{
			// The item stands 3.5 units ahead, out of reach, so Use picks nothing and every slot
			// stays empty.
			Rig.MakeItem("Lejos", "5", "vidaPickable", new Vector3(0, 1.6f, 3.5f));
			Rig.Make("Caja", "CajaFuerte", null, new Vector3(1.5f, 1.6f, 0)).AddComponent<BoxCollider>();
		});
		Crosshair crosshair = r.Camera.GetComponent<Crosshair>();
		Host.Frame();
		Press("Use");
		Assert.All(r.Inventory.inventory_items, i => Assert.Equal("0", i.id));
		Assert.Same(crosshair.normal, crosshair.currentTexture);
		// Turning to face +x puts the box tagged CajaFuerte under the crosshair, which then shows
		// the gear texture.
		r.Player.transform.rotation = Quaternion.LookRotation(Vector3.right);
		Host.Frame();
		Assert.Same(crosshair.gear, crosshair.currentTexture);
	}

	[Fact]
	public void StackableItemsAddUpInOneSlotAndOthersTakeANewSlot()
	{
		Rig r = Rig.Build();
		Host.Frame();
		// The last argument marks the batteries as stackable; the keys are made without it.
		Item a = Rig.MakeItem("Pila", "4", "pilaPickable", Vector3.zero, true);
		Item b = Rig.MakeItem("Pila", "4", "pilaPickable", Vector3.zero, true);
		Item c = Rig.MakeItem("Llave", "7", "keyPickable");
		Item d = Rig.MakeItem("Llave", "7", "keyPickable");
		Host.Frame();
		// Added in order a, b, c, d: b joins a's slot and each key takes its own. Slots 0 to 2
		// then hold a, c, d, with a at quantity 2 and slot 3 still empty.
		foreach (Item i in new[] { a, b, c, d }) r.Inventory.AddItem(1, i, false);
		Assert.Equal(new[] { a, c, d }, r.Inventory.inventory_items.Take(3));
		Assert.Equal(2, a.GetQuantity());
		Assert.Equal("0", r.Inventory.inventory_items[3].id);
	}

	[Fact]
	public void CollectablesAddAFixedOrARandomAmountAndShowItInColour()
	{
		Rig r = Rig.Build();
		Host.Frame();
		collectableItem fijo = Rig.MakeItem<collectableItem>("Tornillo", "20", "collectable", Vector3.zero, true);
		collectableItem otro = Rig.MakeItem<collectableItem>("Tornillo", "20", "collectable", Vector3.zero, true);
		collectableItem azar = Rig.MakeItem<collectableItem>("Cable", "21", "collectable", Vector3.zero, true);
		azar.random = true;
		// The random curve is flat at 1, so the sampled amount is the same on every run; the test
		// expects 10.
		azar.aleatoriedad = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 1));
		Host.Frame();
		r.Inventory.AddItem(3, fijo, false);
		r.Inventory.AddItem(2, otro, false);
		r.Inventory.AddItem(1, azar, true);
		// Both screws share id "20", so 3 + 2 = 5 land in one entry, and the two ids make two
		// collectable entries.
		Assert.Equal(5, r.Inventory.GetItemQuantityById("20"));
		Assert.Equal(10, r.Inventory.GetItemQuantityById("21"));
		Assert.Equal(2, r.Inventory.collectable_items.Count);
		// Only the random pickup was asked for a message. Its " x10 " part sits between marked
		// segments, and the next frame draws it in colour.
		Assert.Equal("Picked up 21 ---1,0.5,0.216--- x10 ---1,1,1--- (10)", r.Camera.GetComponents<ShowText>().Last().title);
		Host.Frame();
		Color marca = Host.Find(" x10 ").Color;
		Assert.True(marca.r > marca.g && marca.g > marca.b);
	}

	[Fact]
	public void InventoryOpensLocksThePlayerShowsDescriptionsUsesOnRightClickAndSwapsByDragging()
	{
		Item pila = null, llave = null;
		Rig r = Rig.Build(() =>
		{
			pila = Rig.MakeItem<pilaItem>("Pila", "4", "pilaPickable", new Vector3(9, 0, 9), true);
			llave = Rig.MakeItem<keyItem>("Llave", "7", "keyPickable", new Vector3(9, 0, 9));
		});
		Host.Frame();
		r.Inventory.AddItem(1, pila, false);
		r.Inventory.AddItem(1, llave, false);
		Press("Inventory");
		// Opening the inventory takes control from the player's motor and turns off the camera's
		// mouse look.
		Assert.True(r.Inventory.activate);
		Assert.False(r.Player.GetComponent<CharacterMotor>().canControl);
		Assert.False(r.Camera.GetComponent<MouseLook>().enabled);

		// The first slot button holds the battery, added first. An offset of 50 lands inside it,
		// and 170 inside the next slot.
		Host.GUIItem first = Host.Drawn.First(i => i.Texture == "image" && i.Kind == "Button");
		Host.Mouse(first.X + 50, first.Y + 50);
		Host.Frame();
		Assert.Contains("4:\n4", Shown);

		Player player = r.PlayerScript;
		player.tiempoPila = 100;
		// Right-clicking (button 1) on the battery uses it: tiempoPila goes from 100 to 400, and
		// slot 0 becomes empty.
		Host.Click(first.X + 50, first.Y + 50, 1);
		Host.Frame();
		Assert.Equal(400, player.tiempoPila);
		Assert.Equal("0", r.Inventory.inventory_items[0].id);

		// A press outside the slots released over one swaps nothing.
		Host.Mouse(5, 5);
		Host.Press("Fire1"); Host.Frame();
		Host.Mouse(first.X + 170, first.Y + 50);
		Host.Release("Fire1"); Host.Frame();
		Assert.Empty(Host.Errors);

		// The mouse is still over the key's slot, so this press takes the key and the release over
		// slot 0 moves it there.
		Host.Press("Fire1"); Host.Frame();
		Host.Mouse(first.X + 50, first.Y + 50);
		Host.Release("Fire1"); Host.Frame();
		Assert.Same(llave, r.Inventory.inventory_items[0]);
		Assert.Empty(Host.Errors);

		Press("Inventory");
		Assert.False(r.Inventory.activate);
		Assert.True(r.Player.GetComponent<CharacterMotor>().canControl);
	}

	[Fact]
	public void QuickInventoryPicksASlotByKeyOrAxisAndAHealthItemHealsThenLeavesIt()
	{
		VidaItem vida = null;
		Rig r = Rig.Build(() => vida = Rig.MakeItem<VidaItem>("Jeringa", "3", "vidaPickable", new Vector3(9, 0, 9)));
		Host.Frame();
		r.Inventory.AddItem(1, Rig.MakeItem("Llave", "7", "keyPickable"), false);
		r.Inventory.AddItem(1, vida, false);
		r.PlayerScript.vida = 5;
		// The selected slot holds the key, so UseItem leaves health at 5.
		Press("UseItem");
		Assert.Equal(5, r.PlayerScript.vida);
		// Key "2" selects slot index 1, the syringe, which heals by one and empties its slot.
		Press("2");
		Press("UseItem");
		Assert.Equal(6, r.PlayerScript.vida);
		Assert.Equal("0", r.Inventory.inventory_items[1].id);

		// The axis gives one step of -1, then rests at 0 for a frame so only one step counts; the
		// test expects this to select slot index 2.
		Host.Axis("ChangeItem", -1); Host.Frame();
		Host.Axis("ChangeItem", 0); Host.Frame();
		r.Inventory.inventory_items[2] = vida;
		Press("UseItem");
		Assert.Equal(7, r.PlayerScript.vida);
	}

	[Fact]
	public void AHealthItemAtFullHealthIsRefusedAndStays()
	{
		VidaItem vida = null;
		Rig r = Rig.Build(() => vida = Rig.MakeItem<VidaItem>("Jeringa", "3", "vidaPickable", new Vector3(9, 0, 9)));
		Host.Frame();
		r.Inventory.AddItem(1, vida, false);
		// The test expects 9 to count as full health here, so the syringe is refused and stays in
		// slot 0.
		r.PlayerScript.vida = 9;
		Press("UseItem");
		Assert.Equal(9, r.PlayerScript.vida);
		Assert.Same(vida, r.Inventory.inventory_items[0]);
	}

	[Fact]
	public void NotePickedUpShowsFullScreenScrollsClosesAndReopensFromTheNotesPage()
	{
		Rig r = Rig.Build(() => Rig.Add<InGameNote>(Rig.Make("Nota", "nota", null, InReach)).gameObject.AddComponent<BoxCollider>());
		Host.Frame();
		Press("Use");
		// Picking up the note removes its object from the scene and opens the image full screen
		// with the player locked.
		Assert.Null(GameObject.Find("Nota"));
		Host.GUIItem note = Host.Find("noteImageEn");
		Assert.Equal("note_view", note.Style);
		Assert.False(r.Player.GetComponent<CharacterMotor>().canControl);
		// Half a second of scrolling down moves the image more than 20 higher than where it was
		// first drawn.
		Host.Axis("ScrollWheel", -0.1f);
		Host.Run(0.5f);
		Host.Axis("ScrollWheel", 0);
		Assert.True(Host.Find("noteImageEn").Y < note.Y - 20);
		Press("Pause");
		Host.Frame();
		Assert.Null(Host.Find("noteImageEn"));
		Assert.True(r.Player.GetComponent<CharacterMotor>().canControl);

		Press("Inventory");
		// The notes page lists the collected note, and clicking its entry reopens the full-screen
		// image.
		Click("notas_button_EN");
		Assert.Contains("1935-11-11", Shown);
		Assert.Contains("?????", Shown);
		Click("note_contain");
		Assert.NotNull(Host.Find("noteImageEn"));
	}
}
