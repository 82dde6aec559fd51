// The host's part of Unity: builds the scenes' objects and wiring, as Unity would load them.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scenes
{
	public static void Register ()
	{
		Engine.AddScene ("Splash", BuildSplash);
		Engine.AddScene ("GameScene", BuildGameScene);
	}

	static void BuildSplash ()
	{
		UnityEngine.Object.DontDestroyOnLoad (new GameObject ("Main Camera", typeof(Camera)));
		Splash splash = new GameObject ("Splash", typeof(Splash)).GetComponent<Splash> ();
		// Field makes a child named splashImage that carries the field's component type and stores
		// it in the field, so splash.splashImage can be used on the next line.
		Field (splash, "splashImage", splash.transform).gameObject.AddComponent<AspectRatioFitter> ();
		splash.splashImage.sprite = Resources.Load<Sprite> ("Splash/Default");
		splash.iPhoneSprite = Resources.Load<Sprite> ("Splash/iPhone");
		new GameObject ("AdController", typeof(AdController));
	}

	/// <summary>
	/// Each of the three screens is built once as an inactive template and handed to Engine.Prefab.
	/// GameController then copies a template whenever that screen is needed.
	/// </summary>
	static void BuildGameScene ()
	{
		GameController game = new GameObject ("GameController", typeof(GameController)).GetComponent<GameController> ();
		game.mainMenuScenePrefab = Engine.Prefab (Menu ());
		game.washingScenePrefab = Engine.Prefab (Washing ());
		game.dressingScenePrefab = Engine.Prefab (Dressing ());
		SoundController sound = new GameObject ("SoundController", typeof(SoundController)).GetComponent<SoundController> ();
		// Both fields are AudioSource fields, so Field gives each one its own child that carries
		// an AudioSource.
		Field (sound, "soundAudioSource", sound.transform);
		Field (sound, "soundAudioSourceLoop", sound.transform);
		// Every single AudioClip field gets a clip named after the field. The exact type test
		// skips array fields, so FeedBackSounds is filled separately below.
		foreach (FieldInfo field in typeof(SoundController).GetFields ()) {
			if (field.FieldType == typeof(AudioClip))
				field.SetValue (sound, new AudioClip { name = field.Name });
		}
		sound.FeedBackSounds = new[] { new AudioClip { name = "FeedBack0" }, new AudioClip { name = "FeedBack1" } };
		new GameObject ("ShareController", typeof(ShareController));
		// The tooltip and its text child are handed to Engine.AddAsset under the name Tooltip
		// instead of being wired to any controller.
		GameObject tooltip = new GameObject ("Tooltip", typeof(Tooltip));
		Make ("text", tooltip.transform, typeof(Text));
		Engine.AddAsset ("Tooltip", tooltip);
	}

	static GameObject Menu ()
	{
		CharacterSelectionScene menu = new GameObject ("mainMenuScenePrefab", typeof(CharacterSelectionScene)).GetComponent<CharacterSelectionScene> ();
		Transform root = menu.transform;
		Make ("tooltips", root);
		Field (menu, "panel", root);
		// Arguments evaluate left to right, so Field has already set menu.title when the last
		// argument reads it. The title button hands that value to OnClickTitle.
		Button (Field (menu, "title", root), menu, "OnClickTitle", menu.title).localPosition = new Vector3 (0, 700, 0);
		// Two character slots are made as children 0 and 1 under a holder named mainCharcters.
		// Each slot gets an Image, a Lock child that starts shown and a Video child that starts
		// hidden.
		Fields (menu, "mainCharcters", root, 2);
		foreach (RectTransform slot in menu.mainCharcters) {
			slot.gameObject.AddComponent<Image> ();
			Make ("Lock", slot);
			Make ("Video", slot).SetActive (false);
		}
		// Only slot 0 gets a sprite. Slot 1 has none and sits 1000 units to the right of slot 0.
		menu.mainCharcters [0].GetComponent<Image> ().sprite = Resources.Load<Sprite> ("DressingCharacters/0");
		menu.mainCharcters [1].anchoredPosition = new Vector2 (1000, 0);
		Fields (menu, "buttons", root, 3);
		// Back, Next and Play are wired in the order of the buttons field, and each button passes
		// itself. x = 300 * i - 300 gives -300, 0 and 300, all at y -700.
		string[] buttonCalls = { "OnClickBack", "OnClickNext", "OnClickPlay" };
		for (int i = 0; i < 3; i++)
			Button (menu.buttons [i], menu, buttonCalls [i], menu.buttons [i]).localPosition = new Vector3 (300 * i - 300, -700, 0);
		// The menu has no homeButton field, so this button is made with Make and then wired.
		Transform home = Make ("homeButton", root).transform;
		Button (home, menu, "OnClickMainMenu", home);
		Transform offer = Field (menu, "unlockDialogue", root);
		Field (menu, "unlockDialogueStar", offer);
		ButtonOn ("UnlockEverythingButton", offer, menu, "UnlockEverything");
		ButtonOn ("CloseButton", offer, menu, "HideDialogue");
		// The rate dialogue's buttons pass no argument. This dialogue and the success dialogue
		// start inactive, while the unlock dialogue stays active.
		Transform rate = Field (menu, "rateUsDialogue", root);
		Button (Make ("YesButton", rate).transform, menu, "NoAdDialogueYesButton");
		Button (Make ("NoButton", rate).transform, menu, "NoAdDialogueNoButton");
		rate.gameObject.SetActive (false);
		Field (menu, "rateSuccessfulDialogue", root).gameObject.SetActive (false);
		// The template is left inactive, so each copy GameController makes stays hidden until Show
		// activates it.
		menu.gameObject.SetActive (false);
		return menu.gameObject;
	}

	static GameObject Washing ()
	{
		WashingScene washing = new GameObject ("washingScenePrefab", typeof(WashingScene)).GetComponent<WashingScene> ();
		Transform root = washing.transform;
		Transform face = Field (washing, "characterImage", root);
		// Drag events on the face go to the scene's OnDragBegin, OnDrag and OnDragEnd. Host.Drag
		// invokes exactly these three entries of the EventTrigger.
		EventTrigger faceDrags = face.gameObject.AddComponent<EventTrigger> ();
		faceDrags.onBeginDrag.AddPersistentCall (washing, "OnDragBegin");
		faceDrags.onDrag.AddPersistentCall (washing, "OnDrag");
		faceDrags.onEndDrag.AddPersistentCall (washing, "OnDragEnd");
		foreach (string name in new[] { "dirtOnFace", "shampooDirtOnFace", "soapOnFace", "shampoOnFace", "hairBubblesImage", "eyesImage" })
			Field (washing, name, face);
		// Soap, shampoo and hair bubbles start at alpha 0, so they are invisible while their
		// objects are still active.
		washing.soapOnFace.color = washing.shampoOnFace.color = washing.hairBubblesImage.color = new Color (1, 1, 1, 0);
		washing.eyesImage.gameObject.SetActive (false);
		washing.eyesImage.transform.localPosition = new Vector3 (0, 0.5f, 0);
		// Soap and shampoo spots, three of each, start hidden. The six pimple spots start shown,
		// and the first pimple spot is placed on its own at (-0.6, -0.2).
		Spots (washing, "soapSpots", face, 3, false);
		Spots (washing, "shampoSpots", face, 3, false);
		Field (washing, "firstPimpleSpot", face).localPosition = new Vector3 (-0.6f, -0.2f, 0);
		Spots (washing, "pimpleSpots", face, 6, true);
		foreach (Transform pimple in washing.pimpleSpots)
			Button (pimple, washing, "OnClickPimple", pimple);
		Transform cabinet = Field (washing, "cabinet", root);
		// Four cleaning items each pass their index to OnClickCleaningItem. y = 1.5 - i stacks
		// them at 1.5, 0.5, -0.5 and -1.5.
		Fields (washing, "cleaningItems", cabinet, 4);
		for (int i = 0; i < 4; i++) {
			Button (washing.cleaningItems [i].transform, washing, "OnClickCleaningItem", i).localPosition = new Vector3 (0, 1.5f - i, 0);
		}
		// Item 0 gets a second listener, so one tap on it calls both OnClickCleaningItem(0) and
		// OnClickPimpleRemover.
		washing.cleaningItems [0].GetComponent<Button> ().onClick.AddPersistentCall (washing, "OnClickPimpleRemover");
		Field (washing, "eyesCocumber", washing.cleaningItems [3].transform);
		Transform tub = Field (washing, "tub", root);
		Button (Field (washing, "showerImage", tub), washing, "OnClickShower");
		Field (washing, "showerParticles", tub);
		// showerAudioSource is an AudioSource field, so the child that Field made already carries
		// the source that receives the Shower clip.
		Field (washing, "showerAudioSource", tub).GetComponent<AudioSource> ().clip = new AudioClip { name = "Shower" };
		Button (Field (washing, "towelImage", tub), washing, "OnClickTowel").localPosition = new Vector3 (2, 0, 0);
		// The four rub positions form a 2x2 grid. i % 2 - 0.5 gives x = -0.5 or 0.5, and with
		// integer division i / 2 - 0.5 gives y = -0.5 for 0 and 1 and 0.5 for 2 and 3.
		Transform rub = Field (washing, "rubPositions", face);
		for (int i = 0; i < 4; i++)
			Make (i.ToString (), rub).transform.localPosition = new Vector3 (i % 2 - 0.5f, i / 2 - 0.5f, 0);
		Field (washing, "toolsContainer", root);
		Transform bar = Field (washing, "progressbar", root);
		// The bar starts at scale zero, so it is invisible until something scales it up.
		bar.localScale = Vector3.zero;
		// progressImage, starParticles and particlePosition are fields of the progressbar
		// component. They work only because the line above has already set washing.progressbar.
		Field (washing.progressbar, "progressImage", bar);
		Field (washing.progressbar, "starParticles", bar).gameObject.SetActive (false);
		Field (washing.progressbar, "particlePosition", bar);
		Field (washing, "starParticles", root).gameObject.SetActive (false);
		Field (washing, "starParticles2", root).gameObject.SetActive (false);
		Field (washing, "handImage", root).gameObject.SetActive (false);
		// The next-scene button starts both scaled to zero and inactive.
		Transform next = Button (Field (washing, "nextSceneButton", root), washing, "OnClickNextScene");
		next.localScale = Vector3.zero;
		next.gameObject.SetActive (false);
		Button (Field (washing, "homeButton", root), washing, "OnClickMainMenu");
		Field (washing, "panel", root);
		washing.gameObject.SetActive (false);
		return washing.gameObject;
	}

	static GameObject Dressing ()
	{
		// One root carries both DressingItemManager and DressingScene. The manager's character
		// field is made first, so the clothing fields can be created beneath it.
		GameObject root = new GameObject ("dressingScenePrefab", typeof(DressingItemManager), typeof(DressingScene));
		DressingItemManager manager = root.GetComponent<DressingItemManager> ();
		DressingScene scene = root.GetComponent<DressingScene> ();
		// The character field's declared type supplies the DressingCharacter component that is
		// read back here.
		DressingCharacter character = Field (manager, "character", root.transform).GetComponent<DressingCharacter> ();
		foreach (string name in new[] { "backgroundImage", "shirtImage", "shortImage", "shoesImage", "necklaceImage", "hairImage", "maskImage", "glassesImage", "hatImage", "bagImage" }) {
			Transform item = Field (character, name, character.transform);
			// Only the shirt starts active. Every other item, the background included, starts
			// hidden.
			item.gameObject.SetActive (name == "shirtImage");
			// The five movable items get a DragItem that their EventTrigger drives, plus a
			// CrossBtn scaled to zero that hands the item to onClickCross.
			if (name == "shortImage" || name == "maskImage" || name == "glassesImage" || name == "hatImage" || name == "bagImage") {
				DragItem drag = item.gameObject.AddComponent<DragItem> ();
				EventTrigger drags = item.gameObject.AddComponent<EventTrigger> ();
				drags.onBeginDrag.AddPersistentCall (drag, "OnBeginDrag");
				drags.onDrag.AddPersistentCall (drag, "OnDrag");
				drags.onEndDrag.AddPersistentCall (drag, "OnEndDrag");
				Transform cross = Button (Make ("CrossBtn", item).transform, drag, "onClickCross", item);
				cross.localScale = Vector3.zero;
			}
		}
		Grid (manager, "mainGridTransform", root.transform);
		foreach (string name in new[] { "ShirtButton", "NecklaceButton", "HatButton", "HairButton", "BagButton", "ShortButton", "ShoesButton", "MaskButton", "GlassesButton", "BackgroundButton" }) {
			// The ten category buttons go into the main grid's content, and each passes itself to
			// OnClickMainGridButton.
			Transform button = Make (name, manager.mainGridTransform.GetComponent<ScrollRect> ().content, typeof(Image)).transform;
			Button (button, manager, "OnClickMainGridButton", button);
		}
		// Grid returns the content, so the HorizontalLayoutGroup lands on the sub grid's content
		// object, not on the ScrollRect's object.
		Grid (manager, "subGridTransform", root.transform).gameObject.AddComponent<HorizontalLayoutGroup> ();
		// The sub grid button template has no parent, a Lock child that starts shown and a Video
		// child that starts hidden. It becomes a prefab for the manager to copy.
		GameObject subGridButton = Make ("SubGridButtonPrefab", null, typeof(Image), typeof(Button));
		Make ("Lock", subGridButton.transform);
		Make ("Video", subGridButton.transform).SetActive (false);
		manager.SubGridButtonPrefab = Engine.Prefab (subGridButton);
		Field (manager, "handImage", root.transform).gameObject.SetActive (false);
		Transform offer = Field (manager, "unlockDialogue", root.transform);
		// The unlock dialogue starts at scale zero but stays active.
		offer.localScale = Vector3.zero;
		foreach (string name in new[] { "unlockDialogueStar", "unlockDialogueTitle", "unlockDialogueDescription" })
			Field (manager, name, offer);
		ButtonOn ("UnlockItButton", offer, manager, "UnlockIt");
		ButtonOn ("UnlockEverythingButton", offer, manager, "UnlockEverything");
		ButtonOn ("CloseButton", offer, manager, "HideDialogue");
		Transform home = Button (Field (scene, "homeButton", root.transform), scene, "OnClickMainMenu");
		home.localScale = Vector3.zero;
		home.gameObject.SetActive (false);
		root.SetActive (false);
		return root;
	}

	// A ScrollRect on an object named after the field, with its viewport and content.
	static RectTransform Grid (Component owner, string field, Transform parent)
	{
		// Field makes the object named after the field, and the ScrollRect goes on it. The content
		// sits two levels down, under a child named viewport.
		ScrollRect scroll = Field (owner, field, parent).gameObject.AddComponent<ScrollRect> ();
		scroll.content = (RectTransform)Make ("content", Make ("viewport", scroll.transform).transform).transform;
		return scroll.content;
	}

	/// <summary>
	/// Spots are placed three to a row. x = i % 3 - 1 gives -1, 0 and 1, and with integer division
	/// y = 0.5 - i / 3 gives 0.5 for spots 0 to 2 and -0.5 for spots 3 to 5, so spot 4 lands at (0,
	/// -0.5).
	/// </summary>
	static void Spots (Component owner, string field, Transform parent, int count, bool shown)
	{
		Transform[] spots = Fields (owner, field, parent, count);
		for (int i = 0; i < count; i++) {
			spots [i].gameObject.AddComponent<Image> ();
			spots [i].localPosition = new Vector3 (i % 3 - 1, 0.5f - i / 3, 0);
			spots [i].gameObject.SetActive (shown);
		}
	}

	/// <summary>
	/// With a null parent the object stays at the root, which is how the sub grid button template
	/// is made.
	/// </summary>
	static GameObject Make (string name, Transform parent, params Type[] components)
	{
		GameObject made = new GameObject (name, components);
		if (parent != null)
			made.transform.SetParent (parent);
		return made;
	}

	// An object named after the owner's field, with the field's component, set into the field.
	static Transform Field (Component owner, string field, Transform parent)
	{
		// GetField with only a name finds public fields only. A name that matches no field gives
		// null info, so the next line throws.
		FieldInfo info = owner.GetType ().GetField (field);
		Transform made = Part (field, parent, info.FieldType);
		info.SetValue (owner, Value (made, info.FieldType));
		return made;
	}

	// An array field: a parent named after the field with children 0, 1, ...
	static Transform[] Fields (Component owner, string field, Transform parent, int count)
	{
		// The element type comes from the array field. A new array of exactly count elements is
		// filled and assigned whole, replacing any array already in the field.
		FieldInfo info = owner.GetType ().GetField (field);
		Type type = info.FieldType.GetElementType ();
		Transform holder = Make (field, parent).transform;
		Array values = Array.CreateInstance (type, count);
		Transform[] made = new Transform[count];
		for (int i = 0; i < count; i++) {
			made [i] = Part (i.ToString (), holder, type);
			values.SetValue (Value (made [i], type), i);
		}
		info.SetValue (owner, values);
		return made;
	}

	static Transform Part (string name, Transform parent, Type type)
	{
		// Transform types are never added, because every object already has a Transform.
		// GameObject fields and other non-component types get a bare object.
		bool component = typeof(Component).IsAssignableFrom (type) && !typeof(Transform).IsAssignableFrom (type);
		return Make (name, parent, component ? new[] { type } : new Type[0]).transform;
	}

	static object Value (Transform made, Type type)
	{
		// GameObject fields receive the object itself. Every other field receives the component of
		// its own type, which Part added.
		return type == typeof(GameObject) ? made.gameObject : made.gameObject.GetComponent (type);
	}

	// Unity's persistent call: the button calls the method on the target with the argument.
	static Transform Button (Transform on, Component target, string method, object argument = null)
	{
		// A Button already on the object, such as one Field added for a Button-typed field, is
		// reused, so no second Button component is added.
		Button button = on.GetComponent<Button> () ?? on.gameObject.AddComponent<Button> ();
		button.onClick.AddPersistentCall (target, method, argument);
		return on;
	}

	// A button that hands its own RectTransform to the method.
	static void ButtonOn (string name, Transform parent, Component target, string method)
	{
		Transform button = Make (name, parent).transform;
		Button (button, target, method, button);
	}
}
