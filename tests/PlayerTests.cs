/*
 * Checks the menu, character creation and player components by building scenes with the SceneTest
 * helpers and stepping frames. Player builds a Player-tagged root whose Body has a SpriteRenderer
 * and empty Accessory, Clothing and Eyes children. Properties gives a PlayerProperties its three
 * part prefabs. Button adds a clickable SelectorButton to a selector, at the same x that Click
 * later presses. Gun builds a gun that fires three bullets 10° apart, with a 0.5 s cooldown, for
 * both firing tests.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The menu, character creation, the player's look, movement, aim and fire.
public class PlayerTests : SceneTest {
	static readonly Color Red = new Color(1, 0, 0), Blue = new Color(0, 0, 1);

	static GameObject Player() {
		GameObject body = Make("Body", Make("Player", tag: "Player"));
		body.AddComponent<SpriteRenderer>();
		// These placeholders have to be replaced. Once the body is dressed, its children are
		// exactly the three clones, in order.
		Make("Accessory", body);
		Make("Clothing", body);
		Make("Eyes", body);
		return body;
	}

	static PlayerProperties Properties() {
		PlayerProperties properties = Make("PlayerProperties").AddComponent<PlayerProperties>();
		properties.Accessory = Engine.Prefab("Hat");
		// The dressed body's first child is checked for this offset, so the clone has to keep the
		// prefab's local position.
		properties.Accessory.transform.localPosition = new Vector3(0, 0.5f, 0);
		properties.Clothing = Engine.Prefab("Shirt");
		properties.Eyes = Engine.Prefab("Wide");
		return properties;
	}

	static SelectorButton Button(GameObject selector, float x) {
		GameObject button = Make("Button", selector, x);
		button.AddComponent<Collider2D>();
		button.AddComponent<TextMesh>();
		return button.AddComponent<SelectorButton>();
	}

	// Holds the mouse button down at x for a few frames, as a click lasts, then lets it go.
	static void Click(float x) {
		Input.mousePosition = new Vector3(x, 0, 0);
		Input.mouseButtons[0] = true;
		// Three held frames, then one released frame, count as one click. One click moves a
		// selector's index by one step.
		Run(3 * Frame);
		Input.mouseButtons[0] = false;
		Run(Frame);
	}

	[Fact]
	public void MenuButtonHighlightsUnderTheMouseAndLoadsItsLevelWhenHeld() {
		MainCamera();
		GameObject play = Make("Play", x: 2);
		play.AddComponent<Collider2D>();
		TextMesh text = play.AddComponent<TextMesh>();
		MenuButton button = play.AddComponent<MenuButton>();
		button.Level = "CharacterCreation";
		button.TextColor = Red;
		button.HighlightColor = Blue;

		// The mouse at x 2 is over the button and at x 4 is off it. Hovering only changes the
		// colour. The level loads only when the button is held over it.
		Input.mousePosition = new Vector3(2, 0, 0);
		Run(Frame);
		Assert.Equal(Blue, text.color);
		Input.mousePosition = new Vector3(4, 0, 0);
		Run(Frame);
		Assert.Equal(Red, text.color);
		Assert.Equal("", Application.loadedLevelName);
		Input.mousePosition = new Vector3(2, 0, 0);
		Input.mouseButtons[0] = true;
		Run(Frame);
		Assert.Equal("CharacterCreation", Application.loadedLevelName);
	}

	[Fact]
	public void ColourAndAccessoryPickedWithSelectorButtonsReachTheNextLevelsPlayer() {
		MainCamera();
		Player();
		PlayerProperties properties = Properties();
		properties.ColorSelector = Make("Colours").AddComponent<ColorSelector>();
		properties.ColorSelector.Items = new List<Color> { Red, Blue };
		Button(properties.ColorSelector.gameObject, -3);
		properties.AccessorySelector = Make("Accessories").AddComponent<AccessorySelector>();
		properties.AccessorySelector.Items = new List<GameObject> { properties.Accessory, Engine.Prefab("Crown") };
		Button(properties.AccessorySelector.gameObject, 3);
		properties.ClothingSelector = Make("Clothes").AddComponent<AccessorySelector>();
		properties.ClothingSelector.Items = new List<GameObject> { properties.Clothing };
		properties.EyesSelector = Make("Eyes").AddComponent<AccessorySelector>();
		properties.EyesSelector.Items = new List<GameObject> { properties.Eyes };
		Engine.Levels["LevelOne"] = () => Player();

		Run(Frame);
		// A button with its default Value moves forward one item. These clicks pick Blue and
		// Crown, which the player built by LevelOne's loader is expected to show.
		Click(-3);
		Click(3);
		Application.LoadLevel("LevelOne");
		Run(2 * Frame);

		GameObject body = GameObject.Find("Player/Body");
		Assert.Equal(Blue, body.GetComponent<SpriteRenderer>().color);
		Assert.NotNull(body.transform.FindChild("Crown(Clone)"));
	}

	[Fact]
	public void SelectorButtonsMoveTheIndexOncePerClickAndStopAtBothEnds() {
		MainCamera();
		AccessorySelector selector = Make("Hats").AddComponent<AccessorySelector>();
		selector.Items = new List<GameObject> { Engine.Prefab("Hat"), Engine.Prefab("Crown"), Engine.Prefab("Cap") };
		Button(selector.gameObject, -3).Value = -1;
		Button(selector.gameObject, 3);

		// The -1 button cannot go below 0. Two forward clicks from 1 stop at 2, the last of the
		// three items.
		Click(-3);
		Assert.Equal(0, selector.SelectedItemIndex);
		Click(3);
		Assert.Equal(1, selector.SelectedItemIndex);
		Click(3);
		Click(3);
		Assert.Equal(2, selector.SelectedItemIndex);
		Assert.Same(selector.Items[2], selector.SelectedItem);
	}

	[Fact]
	public void PlayerPropertiesDressesThePlayerAtStartAndAfterEveryLoad() {
		PlayerProperties properties = Properties();
		properties.RenderColor = Blue;
		Engine.Levels["LevelOne"] = () => Player();
		GameObject body = Player();

		Run(Frame);
		Assert.Equal(Blue, body.GetComponent<SpriteRenderer>().color);
		Assert.Equal(new[] { "Hat(Clone)", "Shirt(Clone)", "Wide(Clone)" }, body.transform.Cast<Transform>().Select(t => t.gameObject.name));
		Assert.Equal(new Vector3(0, 0.5f, 0), body.transform.GetChild(0).localPosition);

		// PlayerProperties is expected to survive the load and dress the new level's Player/Body
		// in the same way.
		Application.LoadLevel("LevelOne");
		Run(2 * Frame);
		body = GameObject.Find("Player/Body");
		Assert.False(properties == null);
		Assert.Equal(Blue, body.GetComponent<SpriteRenderer>().color);
		Assert.Equal(new[] { "Hat(Clone)", "Shirt(Clone)", "Wide(Clone)" }, body.transform.Cast<Transform>().Select(t => t.gameObject.name));
	}

	[Fact]
	public void PlayerWalksJumpsOnceLandsAndFacesTheMouse() {
		MainCamera();
		GameObject player = Body("Player", tag: "Player");
		PlayerController controller = player.AddComponent<PlayerController>();
		GameObject body = Make("Body", player);
		Animator bodyAnimator = body.AddComponent<Animator>();
		body.AddComponent<PlayerAnimationHandler>();
		Animator clothing = Make("Clothing", body).AddComponent<Animator>();
		Make("Ground", y: -0.9f).AddComponent<Collider2D>().size = new Vector2(20, 1);

		Input.axes["Horizontal"] = 1;
		Input.mousePosition = new Vector3(-5, 0, 0);
		Run(2 * Frame);
		// Horizontal input of 1 gives an x velocity of 3. The mouse at x -5 is left of the player,
		// so the player is flipped to an x scale of -1.
		Assert.Equal(3, player.rigidbody2D.velocity.x);
		Assert.Equal(-1, player.transform.localScale.x);
		Assert.True(bodyAnimator.GetBool("Walking") && clothing.GetBool("Walking"));

		Input.axes["Jump"] = 1;
		// Jump is held for ten frames, yet the y velocity is 300 × Frame = 6, which matches one
		// push. While airborne, both walking bools are off.
		Run(10 * Frame);
		Assert.Equal(300 * Frame, player.rigidbody2D.velocity.y, 3);
		Assert.False(bodyAnimator.GetBool("Walking") || clothing.GetBool("Walking"));

		Input.axes["Jump"] = 0;
		// A platform half a unit under the player gives it ground again, so Jumping clears after
		// one frame.
		Make("Platform", x: player.transform.position.x, y: player.transform.position.y - 0.5f).AddComponent<Collider2D>();
		Run(Frame);
		Assert.False(controller.Jumping);
	}

	[Fact]
	public void PlayerTakesOffWhenItsGroundGoesIgnoresBulletsBelowAndFreezesWhenItCannotMove() {
		MainCamera();
		GameObject player = Body("Player", tag: "Player");
		PlayerController controller = player.AddComponent<PlayerController>();
		GameObject ground = Make("Ground", y: -0.5f);
		ground.AddComponent<Collider2D>();

		// A bullet that touches from below and then moves away must not count as leaving the
		// ground. Jumping stays false while the real ground is still there.
		GameObject passing = Body("Bullet", x: 0.5f, y: -0.5f, tag: "Bullet");
		Run(Frame);
		passing.transform.position = new Vector3(9, -0.5f, 0);
		Run(Frame);
		Assert.False(controller.Jumping);
		ground.transform.position = new Vector3(0, -5, 0);
		Run(Frame);
		Assert.True(controller.Jumping);
		// Once airborne, a bullet below the player does not count as landing.
		Body("Bullet", y: -0.5f, tag: "Bullet");
		Run(Frame);
		Assert.True(controller.Jumping);

		// With CanMove off, input of 1 still gives an x velocity of 0.
		controller.CanMove = false;
		Input.axes["Horizontal"] = 1;
		Run(Frame);
		Assert.Equal(0, player.rigidbody2D.velocity.x);
	}

	static OnFireHandler Gun(GameObject player) {
		GameObject gun = Make("Gun", player);
		gun.AddComponent<RotateToMouse>();
		gun.AddComponent<AudioSource>();
		OnFireHandler handler = gun.AddComponent<OnFireHandler>();
		handler.Bullet = Engine.Prefab("Bullet");
		handler.Bullet.AddComponent<Rigidbody2D>();
		handler.BulletSpeed = 10;
		handler.BulletsPerFire = 3;
		handler.BulletsSplit = 10;
		handler.Cooldown = 0.5f;
		return handler;
	}

	[Fact]
	public void GunTurnsToTheMouseAndFiresAnEvenSpreadOncePerCooldown() {
		MainCamera();
		GameObject underworld = Make("Underworld");
		OnFireHandler gun = Gun(Make("Player", tag: "Player"));

		// The mouse at (1, 1), seen from a gun at the origin, turns it to 45°. With 3 bullets
		// split 10° apart, the volley flies at 35°, 45° and 55°.
		Input.mousePosition = new Vector3(1, 1, 0);
		Run(Frame);
		Assert.Equal(45, gun.transform.eulerAngles.z, 3);
		Input.axes["Fire"] = 1;
		Run(Frame);
		Assert.Equal(new[] { 35f, 45f, 55f }, Angles(underworld));
		Assert.True(gun.audio.isPlaying);
		// Fire stays held. At 0.4 s after the first volley the 0.5 s cooldown has not passed, so
		// there are still 3 bullets. By 0.6 s a second volley makes 6.
		Run(0.4f);
		Assert.Equal(3, underworld.transform.childCount);
		Run(0.2f);
		Assert.Equal(6, underworld.transform.childCount);
	}

	[Fact]
	public void GunAndShotsAreMirroredWhenThePlayerFacesLeft() {
		MainCamera();
		GameObject underworld = Make("Underworld"), player = Make("Player", tag: "Player");
		player.transform.localScale = new Vector3(-1, 1, 1);
		Gun(player).BulletsPerFire = 1;

		// With the player's x scale at -1 and the mouse up and to the left, the single bullet
		// should fly toward (-1, 1), at 135°.
		Input.mousePosition = new Vector3(-1, 1, 0);
		Input.axes["Fire"] = 1;
		Run(2 * Frame);
		Assert.Equal(new[] { 135f }, Angles(underworld));
	}
}
