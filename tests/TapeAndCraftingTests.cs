/*
 * Covers tapes and their subtitles, the recordings page, the crafting table's recipes and
 * requirement checks, the save station's save and load of the inventory, and the safe's dial.
 * Helpers place each object at InReach or at a far spot with its tag and script. A press of Use
 * reaches the object, and its GUI is then driven by clicking styles through Click or Host.Click.
 * Inventory state is read straight from r.Inventory's lists and its quantity lookup by id.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Tapes, crafting, the save station, the safe.
public class TapeAndCraftingTests : SceneTest
{
	/// <summary>
	/// Gives the tape English and Spanish clips of equal length, named after the object plus En or
	/// Es; Host.Played reports the English one during play.
	/// </summary>
	static Tape MakeTape(string name, Vector3 position, string character, float length)
	{
		GameObject go = Rig.Make(name, "tapePickable", null, position);
		go.AddComponent<BoxCollider>();
		go.AddComponent<MeshRenderer>();
		Tape tape = Rig.Add<Tape>(go);
		tape.tapeCharacter = character;
		tape.tapeClipEn = Host.Clip(name + "En", length);
		tape.tapeClipEs = Host.Clip(name + "Es", length);
		return tape;
	}

	[Fact]
	public void TapePickedUpPlaysShowsWhoSpeaksAndItsSubtitlesInTimeThenStopsAtItsEnd()
	{
		Tape tape = null;
		// The eight-second tape is picked up at 1 s. The first line appears one second later, a
		// later line has replaced it by 5 s, and at 9.5 s the tape has ended and the speaker's
		// name is gone. At 2 s exactly one Subtitulos is on the camera.
		Rig r = Rig.Build(() => tape = MakeTape("Cinta", InReach, "Doctor", 8f));
		Host.Run(1f);
		Press("Use");
		Assert.True(tape.isPlaying());
		Assert.Contains("CintaEn", Host.Played);
		Assert.Contains("Doctor", Shown);
		Assert.DoesNotContain("Is it recording?", Shown);
		Host.Run(1f);
		Assert.Contains("Is it recording?", Shown);
		Assert.Single(r.Camera.GetComponents<Subtitulos>());
		Host.Run(3f);
		Assert.Contains("Today the patients were quiet.", Shown);
		Assert.DoesNotContain("Is it recording?", Shown);
		Host.Run(4.5f);
		Assert.False(tape.isPlaying());
		Assert.DoesNotContain("Doctor", Shown);

		// Played again from the recordings page, its subtitles start from the first line.
		Press("Inventory");
		// Replaying the same tape from the recordings page must show the first line again one
		// second in.
		Click("grabaciones_button_EN");
		Click("tape_play");
		Host.Run(1f);
		Assert.Contains("Is it recording?", Shown);
	}

	[Fact]
	public void RecordingsPagePlaysAndStopsTapesOneAtATime()
	{
		Tape vieja = null, nueva = null;
		// nueva gets id 2 while vieja keeps its own. The first play button starts nueva, so the
		// page's order is not the order the tapes were added in; starting vieja then stops nueva.
		Rig r = Rig.Build(() => { vieja = MakeTape("Vieja", new Vector3(9, 0, 9), "Ana", 30f); nueva = MakeTape("Nueva", new Vector3(9, 0, 12), "Luis", 30f); nueva.id = "2"; });
		Host.Frame();
		r.Inventory.AddTape(vieja);
		r.Inventory.AddTape(nueva);
		Press("Inventory");
		Click("grabaciones_button_EN");
		Host.GUIItem[] plays = Host.Drawn.Where(i => i.Style == "tape_play").ToArray();
		Assert.Equal(2, plays.Length);
		Host.Click(plays[0].X + 5, plays[0].Y + 5); Host.Frame();
		Assert.True(nueva.isPlaying());
		Host.Click(plays[1].X + 5, plays[1].Y + 5); Host.Frame();
		Assert.True(vieja.isPlaying());
		Assert.False(nueva.isPlaying());
		// tape_pause stops the tape that is playing.
		Click("tape_pause");
		Assert.False(vieja.isPlaying());
	}

	[Fact]
	public void ATapeWithoutSubtitlesPlaysWithNone()
	{
		Tape tape = null;
		// With id 9 the tape plays for two seconds and no Subtitulos is added to the camera.
		Rig r = Rig.Build(() => { tape = MakeTape("Muda", InReach, "Nadie", 5f); tape.id = "9"; });
		Host.Frame();
		Press("Use");
		Host.Run(2f);
		Assert.True(tape.isPlaying());
		Assert.Null(r.Camera.GetComponent<Subtitulos>());
	}

	static Receta Recipe(GameObject on, Item result, params Item[] needs) { return Recipe(on, result, 1, needs); }
	/// <summary>
	/// Each needed item gets its own CraftRequirement on a new object, all with the same quantity;
	/// the shorter overload passes 1.
	/// </summary>
	static Receta Recipe(GameObject on, Item result, int quantity, params Item[] needs)
	{
		Receta receta = on.AddComponent<Receta>();
		receta.itemToAddInInventory = result;
		foreach (Item need in needs)
		{
			CraftRequirement req = Rig.Make("Req").AddComponent<CraftRequirement>();
			req.neededObject = need;
			req.neededObjectQuantity = quantity;
			receta.craftRequirements.Add(req);
		}
		return receta;
	}

	[Fact]
	public void CraftingTableMakesTheChosenRecipeFromItsRequirementsThenCloses()
	{
		collectableItem tornillo = null, cable = null;
		Item bengala = null, llave = null;
		CraftingTableGUI mesa = null;
		Rig r = Rig.Build(() =>
		{
			tornillo = Rig.MakeItem<collectableItem>("Tornillo", "20", "collectable", new Vector3(9, 0, 9), true);
			cable = Rig.MakeItem<collectableItem>("Cable", "21", "collectable", new Vector3(9, 0, 9), true);
			bengala = Rig.MakeItem("Bengala", "6", "bengala", new Vector3(9, 0, 9));
			llave = Rig.MakeItem("Ganzua", "501", "picklockPickable", new Vector3(9, 0, 9));
			GameObject hoja = Rig.Make("Receta", "receta", null, InReach);
			hoja.AddComponent<BoxCollider>();
			hoja.AddComponent<MeshRenderer>();
			// Two recipes sit on one sheet: a picklock from one cable, and a flare from two screws
			// and two cables. The first Use on the sheet registers both with RecetasContainer.
			Recipe(hoja, llave, cable);
			Recipe(hoja, bengala, 2, tornillo, cable);
			GameObject table = Rig.Make("Mesa", "mesa crafteo", null, new Vector3(0, 1.6f, -1.5f));
			table.AddComponent<BoxCollider>();
			mesa = Rig.Add<CraftingTableGUI>(table);
		});
		Host.Frame();
		Press("Use");
		Assert.Equal(2, r.Scripts.GetComponent<RecetasContainer>().GetAllRecetas().Count);
		r.Inventory.AddItem(2, tornillo, false);
		r.Inventory.AddItem(2, cable, false);
		// Turning the player to face -z points it toward the table behind it at z = -1.5, so the
		// next Use reaches the table.
		r.Player.transform.rotation = Quaternion.LookRotation(-Vector3.forward);
		Host.Frame();
		Press("Use");
		Assert.True(mesa.showGUI);
		Assert.False(r.Player.GetComponent<CharacterMotor>().canControl);
		Assert.Contains("Picklock", Shown);

		// Moving ArrowVertical down one step, then back to 0, selects the second recipe, which
		// shows 2/2 for id 20. Crafting puts the flare in slot 0 and leaves no screws or cables.
		Host.Axis("ArrowVertical", -1); Host.Frame();
		Host.Axis("ArrowVertical", 0); Host.Frame();
		Assert.Contains("2/2 20", Shown);
		Click("requirement button en");
		Assert.Same(bengala, r.Inventory.inventory_items[0]);
		Assert.Equal(0, r.Inventory.GetItemQuantityById("20"));
		Assert.Equal(0, r.Inventory.GetItemQuantityById("21"));

		// Pause closes the table and gives the player control again.
		Press("Pause");
		Host.Frame();
		Assert.False(mesa.showGUI);
		Assert.True(r.Player.GetComponent<CharacterMotor>().canControl);
	}

	[Fact]
	public void CraftButtonIsDisabledWithARequirementMissingOrShortOfItsQuantity()
	{
		collectableItem tornillo = null, cable = null;
		CraftingTableGUI mesa = null;
		Rig r = Rig.Build(() =>
		{
			tornillo = Rig.MakeItem<collectableItem>("Tornillo", "20", "collectable", new Vector3(9, 0, 9), true);
			cable = Rig.MakeItem<collectableItem>("Cable", "21", "collectable", new Vector3(9, 0, 9), true);
			Item bengala = Rig.MakeItem("Bengala", "6", "bengala", new Vector3(9, 0, 9));
			GameObject table = Rig.Make("Mesa", "mesa crafteo", null, InReach);
			table.AddComponent<BoxCollider>();
			mesa = Rig.Add<CraftingTableGUI>(table);
			// This recipe needs three of each item and is registered with RecetasContainer
			// directly, not through a sheet.
			Recipe(Rig.Make("Receta"), bengala, 3, tornillo, cable);
		});
		r.Scripts.GetComponent<RecetasContainer>().AddReceta(Object.FindObjectsOfType<Receta>()[0], false);
		Host.Frame();
		r.Inventory.AddItem(2, tornillo, false);
		Press("Use");
		// With two screws and no cables only the disabled button is drawn. After three cables are
		// added the screws still read 2/3, so the button stays disabled, and clicking it leaves
		// slot 0 with id 0 and both screws kept.
		Assert.NotNull(Host.Find("requirement button dis"));
		Assert.Null(Host.Find("requirement button en"));
		r.Inventory.AddItem(3, cable, false);
		Host.Frame();
		Assert.Contains("2/3 20", Shown);
		Assert.Null(Host.Find("requirement button en"));
		Click("requirement button dis");
		Assert.Equal("0", r.Inventory.inventory_items[0].id);
		Assert.Equal(2, r.Inventory.GetItemQuantityById("20"));
	}

	static void SaveStation()
	{
		GameObject maquina = Rig.Make("Maquina", "maquinaGuardado", null, InReach);
		maquina.AddComponent<BoxCollider>();
		maquina.AddComponent<AudioSource>();
		Rig.Add<MaquinaGuardado>(maquina);
	}

	[Fact]
	public void SaveStationFreezesTimeSavesTheInventoryAndLoadBringsItBack()
	{
		Item llave = null;
		collectableItem tornillo = null;
		Rig r = Rig.Build(() =>
		{
			SaveStation();
			llave = Rig.MakeItem<keyItem>("Llave", "7", "keyPickable", new Vector3(9, 0, 9));
			tornillo = Rig.MakeItem<collectableItem>("Tornillo", "20", "collectable", new Vector3(9, 0, 9), true);
		});
		Host.Frame();
		r.Inventory.AddItem(1, llave, false);
		r.Inventory.AddItem(3, tornillo, false);
		llave.renderer.enabled = false;
		tornillo.renderer.enabled = false;
		// Using the machine sets timeScale to 0. After saving, the inventory is wiped by hand
		// (slot 0 emptied, collectables cleared, screws taken to 0), and loading must bring back
		// the same key object and three screws.
		Press("Use");
		Assert.Equal(0f, Time.timeScale);
		Click("saveBtn");

		r.Inventory.inventory_items[0] = r.Inventory.emptyItem;
		r.Inventory.collectable_items.Clear();
		tornillo.SubstractQuantity(3);
		Click("loadBtn");
		Assert.Same(llave, r.Inventory.inventory_items[0]);
		Assert.Equal(3, r.Inventory.GetItemQuantityById("20"));

		// backBtn followed by one frame restores timeScale to 1 and removes the buttons.
		Click("backBtn");
		Host.Frame();
		Assert.Equal(1f, Time.timeScale);
		Assert.Null(Host.Find("saveBtn"));
	}

	[Fact]
	public void LoadGivesTheSavedAmountToEachCollectableFoundAfterOneThatIsNot()
	{
		collectableItem tornillo = null, cable = null;
		Rig r = Rig.Build(() =>
		{
			SaveStation();
			tornillo = Rig.MakeItem<collectableItem>("Tornillo", "20", "collectable", new Vector3(9, 0, 9), true);
			cable = Rig.MakeItem<collectableItem>("Cable", "21", "collectable", new Vector3(9, 0, 9), true);
		});
		Host.Frame();
		r.Inventory.AddItem(3, tornillo, false);
		r.Inventory.AddItem(5, cable, false);
		// Only the cable's renderer is turned off. After loading, the cable must be back at 5 and
		// the screw at 3, with no error logged.
		cable.renderer.enabled = false;
		Press("Use");
		Click("saveBtn");
		cable.SubstractQuantity(5);
		Click("loadBtn");
		Assert.Equal(5, cable.quantity);
		Assert.Equal(3, tornillo.quantity);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void LoadWithNothingSavedLeavesTheInventoryAsItIs()
	{
		Item llave = null;
		Rig r = Rig.Build(() =>
		{
			SaveStation();
			llave = Rig.MakeItem<keyItem>("Llave", "7", "keyPickable", new Vector3(9, 0, 9));
		});
		Host.Frame();
		r.Inventory.AddItem(1, llave, false);
		Press("Use");
		// Loading before any save keeps the key in slot 0 and logs an error mentioning no data
		// saved.
		Click("loadBtn");
		Assert.Same(llave, r.Inventory.inventory_items[0]);
		Assert.Contains(Host.Errors, e => e.Contains("no data saved"));
	}

	static CajaFuerte Safe(params int[] combination)
	{
		GameObject go = Rig.Make("Caja", "CajaFuerte", null, InReach);
		go.AddComponent<BoxCollider>();
		go.AddComponent<AudioSource>();
		go.AddComponent<MeshRenderer>();
		// The safe starts at 359 degrees of y; once open it turns below 330, and objetoActivar,
		// inactive at first, becomes active.
		go.transform.localEulerAngles = new Vector3(0, 359, 0);
		CajaFuerte caja = Rig.Add<CajaFuerte>(go);
		caja.combinacion = combination;
		caja.activarObjetoAlAbrir = true;
		caja.objetoActivar = Rig.Make("Dentro");
		caja.objetoActivar.SetActive(false);
		return caja;
	}

	[Fact]
	public void SafeOpensOnTheRightCombinationAndShowsWhatIsInside()
	{
		CajaFuerte caja = null;
		Rig r = Rig.Build(() => caja = Safe(9, 10));
		Host.Frame();
		Press("Use");
		Assert.False(r.Player.GetComponent<CharacterMotor>().canControl);
		// The dial shows 9 and then 10, the two numbers of the combination, and the single up
		// press after that opens the safe and returns control at once.
		for (int i = 0; i < 4; i++) Press("up");       // 10 -> 9
		for (int i = 0; i < 4; i++) Press("down");     // back to 10
		Press("up");
		Assert.True(caja.abrir);
		Assert.True(r.Player.GetComponent<CharacterMotor>().canControl);
		Host.Run(1f);
		Assert.True(caja.objetoActivar.activeSelf);
		Assert.True(caja.transform.localEulerAngles.y < 330);
	}

	[Fact]
	public void SafeRestartsAfterAWrongNumberAndJumpLeavesIt()
	{
		CajaFuerte caja = null;
		Rig r = Rig.Build(() => caja = Safe(9, 10));
		Host.Frame();
		Press("Use");
		// Passing through 8, a wrong number, means the later 9 and 10 no longer open the safe.
		// Truenos' sound stays off while the safe is in use.
		for (int i = 0; i < 8; i++) Press("up");       // 10 -> 8: wrong
		for (int i = 0; i < 4; i++) Press("down");     // 9
		Press("up");
		Assert.False(caja.abrir);
		Assert.False(r.Scripts.GetComponent<Truenos>().sound);
		// Jump leaves the safe: activate is cleared, control returns and Truenos' sound is back
		// on.
		Press("Jump");
		Assert.False(caja.activate);
		Assert.True(r.Player.GetComponent<CharacterMotor>().canControl);
		Assert.True(r.Scripts.GetComponent<Truenos>().sound);
	}
}
