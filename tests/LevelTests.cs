/*
 * Drives the level-flow components through scripted scenes and checks when each step happens. Each
 * test builds a small scene with Make and Body, steps frames with Run, and then checks activation,
 * animator bools, audio state, destroyed objects and Application.loadedLevelName. The delays on
 * the components are set so that one check just before a delay and one just after it pin down when
 * the step fires. Cat builds the cat battle for two tests. AssertKeptOnceAcrossReload checks that
 * an object found after one load of a level is still the only such object after a second load.
 */
using UnityEngine;
using Xunit;

// Level end, the bosses and the ending, restarts, scene changes, music, camera and text.
public class LevelTests : SceneTest {
	[Fact]
	public void PinwheelAppearsAfterTheLastBombAndTakesThePlayerToLevelOne() {
		GameObject camera = MainCamera(), underworld = Make("Underworld"), cover = Make("OverworldCover");
		GameObject music = Make("Music", tag: "Music");
		AudioSource tune = music.AddComponent<AudioSource>();
		tune.Play();
		GameObject player = Body("Player", x: -5, tag: "Player");
		Spawn bombs = Make("BombSpawner").AddComponent<Spawn>();
		bombs.Prefab = Engine.Prefab("Bomb");
		bombs.NumToSpawn = 1;
		MakePinwheel maker = Make("PinwheelMaker").AddComponent<MakePinwheel>();
		maker.BombSpawner = bombs.gameObject;
		maker.PinwheelPrefab = Engine.Prefab("Pinwheel");
		maker.PinwheelPrefab.AddComponent<Collider2D>();
		maker.PinwheelPrefab.AddComponent<PinwheelTrigger>();
		Make("Sprite", maker.PinwheelPrefab).AddComponent<SpriteRenderer>();

		// These two runs bracket when the pinwheel appears. After 1.4 s (70 frames) Underworld has
		// a single child. After 0.2 s more (10 frames), a PinwheelTrigger can be found under it.
		Run(1.4f);
		Assert.Equal(1, underworld.transform.childCount);
		Run(0.2f);
		PinwheelTrigger pinwheel = underworld.GetComponentInChildren<PinwheelTrigger>();
		Assert.Equal("LevelOne", pinwheel.NextScene);

		// The player is put on the pinwheel so that the next frame's step sees them overlap. The
		// checks that follow expect the sprite to be removed, the Music-tagged object destroyed,
		// its tune stopped and the camera's DoAnim started.
		player.transform.position = pinwheel.transform.position;
		Run(Frame);
		Assert.Null(pinwheel.GetComponentInChildren<SpriteRenderer>());
		Assert.True(music == null);
		Assert.False(tune.isPlaying);
		Assert.True(camera.GetComponent<Animator>().GetBool("DoAnim"));
		Run(0.2f);
		Assert.True(cover == null);
		// Counted from the touching frame, the scene change lands between 1.56 s and 1.66 s. At
		// 0.02 + 0.2 + 1.34 s no level has loaded yet, and after a further 0.1 s LevelOne has.
		Run(1.34f);
		Assert.Equal("", Application.loadedLevelName);
		Run(0.1f);
		Assert.Equal("LevelOne", Application.loadedLevelName);
		// The Player object must outlive the load of LevelOne.
		Assert.False(player == null);
	}

	[Fact]
	public void ScreenReachingTheBearTriggerStopsTheCameraFreezesTheScreenAndEntersTheBattle() {
		GameObject camera = MainCamera(), screen = Body("Screen", tag: "Screen");
		camera.AddComponent<CameraFollow>().ObjectFollowing = screen;
		screen.rigidbody2D.velocity = new Vector2(5, 0);
		GameObject trigger = Make("BearTrigger", x: 1.5f);
		trigger.AddComponent<Collider2D>();
		BearBattleTrigger battle = trigger.AddComponent<BearBattleTrigger>();
		battle.DelayBeforeZoom = 0.5f;
		battle.DelayBeforeEnter = 1;

		// After 10 frames at 5 units per second the screen has reached the trigger, because
		// CameraFollow is already gone. The screen is not yet kinematic, so the freeze waits for
		// DelayBeforeZoom.
		Run(0.2f);
		Assert.Null(camera.GetComponent<CameraFollow>());
		Assert.False(screen.rigidbody2D.isKinematic);
		// 0.7 s in, DelayBeforeZoom (0.5 s) has passed, so the body is kinematic. DelayBeforeEnter
		// (1 s) has not passed, so no level is loaded yet.
		Run(0.5f);
		Assert.True(screen.rigidbody2D.isKinematic);
		Assert.Equal("", Application.loadedLevelName);
		Run(1);
		Assert.Equal("TeddyBossBattle", Application.loadedLevelName);
	}

	[Fact]
	public void BearDeathSetsOffExplosionsThenShowsTheDeadBearAndAPhysicsPinwheel() {
		GameObject underworld = Make("Underworld"), bear = Make("Bear");
		HealthCounter health = Make("Belly", bear).AddComponent<HealthCounter>();
		health.Health = 1;
		Animator alive = Make("BearAlive", bear).AddComponent<Animator>();
		GameObject dead = Make("BearDead", bear);
		SpriteRenderer deadSprite = dead.AddComponent<SpriteRenderer>(), face = Make("FaceCover", dead).AddComponent<SpriteRenderer>();
		deadSprite.color = face.color = new Color(1, 1, 1, 0);
		GameObject blast = Make("Explosion", bear);
		Animator blastAnimator = blast.AddComponent<Animator>();
		blast.AddComponent<AudioSource>();
		ExplosionEvent explosion = blast.AddComponent<ExplosionEvent>();
		explosion.Delay = 0.1f;
		explosion.ExplodeAnimLength = 0.2f;
		PhysicsPinwheelSpawn spawn = Make("PinwheelSpawn", bear).AddComponent<PhysicsPinwheelSpawn>();
		spawn.PhysPinwheelPrefab = Engine.Prefab("PhysicsPinwheel");
		spawn.PhysPinwheelPrefab.AddComponent<Rigidbody2D>();
		Make("Wheel", spawn.PhysPinwheelPrefab).AddComponent<PinwheelTrigger>();
		spawn.SpawnVelocity = new Vector2(1, 2);
		spawn.NextScene = "LevelTwo";
		bear.AddComponent<BearBossManager>().DeadBearShowDelay = 0.5f;

		// One frame runs with the bear alive before its belly health drops to 0.
		Run(Frame);
		health.Health = 0;
		// Times from the drop: Dead is set within 0.04 s. Explode waits for the 0.1 s Delay and is
		// set by 0.14 s. The Explosion is gone by 0.34 s, after ExplodeAnimLength. BearAlive lasts
		// until after DeadBearShowDelay (0.5 s) and is gone by 0.64 s.
		Run(2 * Frame);
		Assert.True(alive.GetBool("Dead"));
		Assert.False(blastAnimator.GetBool("Explode"));
		Run(0.1f);
		Assert.True(blastAnimator.GetBool("Explode") && blast.audio.isPlaying);
		Run(0.2f);
		Assert.True(blast == null);
		Assert.False(alive == null);
		Run(0.3f);
		Assert.True(alive == null);
		// Both sprites start fully transparent (alpha 0), so an alpha of 1 or more shows they were
		// faded in.
		Assert.True(deadSprite.color.a >= 1 && face.color.a >= 1);
		PinwheelTrigger wheel = underworld.GetComponentInChildren<PinwheelTrigger>();
		Assert.Equal("LevelTwo", wheel.NextScene);
		// The PinwheelTrigger sits on a child of the spawned prefab, so SpawnVelocity is read from
		// its parent's body.
		Assert.Equal(new Vector2(1, 2), wheel.transform.parent.rigidbody2D.velocity);
	}

	/// <summary>
	/// Builds the cat battle used by both cat tests. The head and foot each have 1 health, so
	/// setting it to 0 kills them. The manager's four delays are short so that every phase fits in
	/// a few runs. The music argument is the prefab that the manager clones.
	/// </summary>
	static CatBattleManager Cat(GameObject music) {
		EndgamePinwheelSpawn spawn = Make("PinwheelSpawn").AddComponent<EndgamePinwheelSpawn>();
		spawn.PhysPinwheelPrefab = Engine.Prefab("EndgamePinwheel");
		spawn.PhysPinwheelPrefab.AddComponent<Rigidbody2D>();
		spawn.PhysPinwheelPrefab.AddComponent<EndgamePinwheel>();
		GameObject cat = Make("Cat"), head = Make("Head", cat), foot = Make("Foot", cat);
		head.AddComponent<Animator>().AddState("Exit", "Exit", 1);
		head.AddComponent<HealthCounter>().Health = 1;
		Make("Tongue", head);
		foot.AddComponent<Animator>().AddState("Explode", "Exit", 1);
		foot.AddComponent<HealthCounter>().Health = 1;
		CatBattleManager manager = cat.AddComponent<CatBattleManager>();
		manager.MusicPrefab = music;
		manager.CatEnterDelay = 0.5f;
		manager.FootEnterDelay = 0.5f;
		manager.HairballDelay = 0.3f;
		manager.FootAnimDelay = 0.2f;
		return manager;
	}

	[Fact]
	public void CatBattleSwapsTheHeadForTheFootThenSpawnsTheEndgamePinwheel() {
		GameObject underworld = Make("Underworld"), musicPrefab = Engine.Prefab("BattleMusic");
		musicPrefab.AddComponent<AudioSource>().isPlaying = true;
		CatBattleManager cat = Cat(musicPrefab);
		GameObject head = cat.transform.FindChild("Head").gameObject, foot = cat.transform.FindChild("Foot").gameObject;

		// After one frame both parts are hidden and a clone of the music prefab is playing. After
		// CatEnterDelay (0.5 s) the head is shown.
		Run(Frame);
		Assert.False(head.activeInHierarchy || foot.activeInHierarchy);
		GameObject music = GameObject.Find("BattleMusic(Clone)");
		Assert.True(music.audio.isPlaying);
		Run(0.5f);
		Assert.True(head.activeInHierarchy);

		// After the head dies, its Exit bool is set by 0.5 s while it is still shown. By 0.6 s the
		// foot has taken its place.
		head.GetComponent<HealthCounter>().Health = 0;
		Run(0.5f);
		Assert.True(head.GetComponent<Animator>().GetBool("Exit") && head.activeInHierarchy);
		Run(0.1f);
		Assert.True(foot.activeInHierarchy && !head.activeInHierarchy);

		// After the foot dies, Explode is set and the music stops within one frame. 0.6 s later
		// the foot is hidden, an EndgamePinwheel is under Underworld and the music clone is
		// destroyed.
		foot.GetComponent<HealthCounter>().Health = 0;
		Run(Frame);
		Assert.True(foot.GetComponent<Animator>().GetBool("Explode"));
		Assert.False(music.audio.isPlaying);
		Assert.True(foot.activeInHierarchy);
		Run(0.6f);
		Assert.False(foot.activeInHierarchy);
		Assert.NotNull(underworld.GetComponentInChildren<EndgamePinwheel>());
		Assert.True(music == null);
	}

	// Loads the level twice: what is found after the first load survives the second and is not doubled.
	static void AssertKeptOnceAcrossReload(string level, System.Func<GameObject> find) {
		Application.LoadLevel(level);
		// Two frames are stepped after each load before anything is looked up.
		Run(2 * Frame);
		GameObject kept = find();
		Application.LoadLevel(level);
		Run(2 * Frame);
		// The first object still existing shows it survived the reload. Finding nothing once it is
		// destroyed shows the second load made no copy of its own.
		Assert.False(kept == null);
		Object.Destroy(kept);
		Run(Frame);
		Assert.Null(find());
	}

	[Fact]
	public void RestartedCatBattleFindsItsMusicAgainRatherThanDoublingIt() {
		GameObject musicPrefab = Engine.Prefab("BattleMusic");
		// Each load runs the full Cat setup, including a new manager. The helper then expects only
		// the first load's BattleMusic(Clone) to remain.
		Engine.Levels["CatBattle"] = () => Cat(musicPrefab);
		AssertKeptOnceAcrossReload("CatBattle", () => GameObject.Find("BattleMusic(Clone)"));
	}

	[Fact]
	public void TouchingTheEndgamePinwheelDropsTheHairballHidesThePlayerAndEndsTheGame() {
		GameObject camera = MainCamera(), gameOver = Make("GameOver", Make("Screen"));
		gameOver.SetActive(false);
		Make("Underworld");
		Animator hairball = Make("Hairball").AddComponent<Animator>();
		GameObject player = Body("Player", x: -5, tag: "Player"), look = Make("Body", player);
		PlayerController controller = player.AddComponent<PlayerController>();
		EndgamePinwheelSpawn spawn = Make("PinwheelSpawn").AddComponent<EndgamePinwheelSpawn>();
		// No cat battle is built here, so with StartTriggered set the spawner alone has to produce
		// the pinwheel that the player later touches.
		spawn.StartTriggered = true;
		spawn.PhysPinwheelPrefab = Engine.Prefab("EndgamePinwheel");
		spawn.PhysPinwheelPrefab.AddComponent<Rigidbody2D>();
		spawn.PhysPinwheelPrefab.AddComponent<Collider2D>();
		EndgamePinwheel ending = spawn.PhysPinwheelPrefab.AddComponent<EndgamePinwheel>();
		ending.MusicPrefab = Engine.Prefab("ClosingMusic");
		ending.MusicPrefab.AddComponent<AudioSource>().loop = true;
		ending.GameOverDelay = 0.5f;
		ending.ZoomDelay = 0.5f;

		Run(2 * Frame);
		// The pinwheel spawns where the spawner is, at the origin. The player is moved there with
		// a velocity so the test can see that touching it zeroes the velocity and takes away
		// movement.
		player.transform.position = new Vector3(0, 0, 0);
		player.rigidbody2D.velocity = new Vector2(3, 0);
		Run(Frame);
		Assert.True(hairball.GetBool("Drop"));
		Assert.False(controller.CanMove);
		Assert.Equal(Vector2.zero, player.rigidbody2D.velocity);
		// Counted from the touch, the player's Body child is hidden by 0.2 s, while the player
		// stays active and game over stays hidden. GameOver appears by 0.5 s (GameOverDelay),
		// before the camera zoom. By 1.0 s, ZoomDelay (0.5 s) later, the zoom and the closing
		// music have started.
		Run(0.2f);
		Assert.False(look.activeInHierarchy);
		Assert.True(player.activeInHierarchy && !gameOver.activeInHierarchy);
		Run(0.3f);
		Assert.True(gameOver.activeInHierarchy);
		Assert.False(camera.GetComponent<Animator>().GetBool("DoAnim"));
		Run(0.5f);
		AudioSource closing = GameObject.Find("ClosingMusic(Clone)").audio;
		// The ClosingMusic prefab's AudioSource loops, but its clone is expected to play only
		// once.
		Assert.True(closing.isPlaying && !closing.loop);
		Assert.True(camera.GetComponent<Animator>().GetBool("DoAnim"));
	}

	[Fact]
	public void LevelIsLoadedAgainOnceNoPlayerIsLeft() {
		int builds = 0;
		// The builder counts its runs, so builds tells how many times LevelOne has been loaded.
		Engine.Levels["LevelOne"] = () => {
			builds++;
			Make("Player", tag: "Player");
			Make("GameController").AddComponent<GameController>().SceneRestartDelay = 1;
		};
		Application.LoadLevel("LevelOne");
		Run(0.5f);
		Object.Destroy(GameObject.FindGameObjectWithTag("Player"));
		// With SceneRestartDelay at 1 s, the reload comes between 0.9 s and 1.1 s after the player
		// is destroyed, and it brings a new Player.
		Run(0.9f);
		Assert.Equal(1, builds);
		Run(0.2f);
		Assert.Equal(2, builds);
		Assert.NotNull(GameObject.FindGameObjectWithTag("Player"));
	}

	[Fact]
	public void EnteringWithTheTagRemovesTheMusicAndChangesSceneAfterTheDelay() {
		GameObject music = Make("Music", tag: "Music");
		music.AddComponent<Persist>();
		GameObject door = Make("Door");
		door.AddComponent<Collider2D>();
		ChangeSceneOnEnter change = door.AddComponent<ChangeSceneOnEnter>();
		change.SceneName = "CatBattle";
		change.Tag = "Player";
		change.Delay = 0.5f;
		Body("Player", tag: "Player");

		// The player overlaps the door from the first frame, so only the 0.5 s Delay remains. At
		// 0.4 s nothing has changed. At 0.6 s the music is destroyed even though it has Persist,
		// and CatBattle is loaded.
		Run(0.4f);
		Assert.False(music == null);
		Assert.Equal("", Application.loadedLevelName);
		Run(0.2f);
		Assert.True(music == null);
		Assert.Equal("CatBattle", Application.loadedLevelName);
	}

	[Fact]
	public void MusicIsAddedOnlyWhenNoneExistsAndPersistsAcrossLoads() {
		GameObject musicPrefab = Engine.Prefab("Music");
		musicPrefab.tag = "Music";
		musicPrefab.AddComponent<Persist>();
		// Every Menu load adds a new MusicAdder. The helper expects the first load's Music object
		// to persist and to be the only one after the second load.
		Engine.Levels["Menu"] = () => Make("MusicAdder").AddComponent<AddMusicIfNotExists>().MusicObject = musicPrefab;
		AssertKeptOnceAcrossReload("Menu", () => GameObject.FindGameObjectWithTag("Music"));
	}

	[Fact]
	public void CameraFollowsItsObjectAndTheBackgroundLayersMoveWithThePlayer() {
		GameObject camera = MainCamera(), player = Make("Player", x: 3, y: 4), other = Make("Other", x: -2);
		CameraFollow follow = camera.AddComponent<CameraFollow>();
		follow.ObjectFollowing = player;
		GameObject hud = Make("Hud");
		hud.AddComponent<FollowCamera>();
		GameObject background = Make("Background");
		Transform layerOne = Make("Layer1", background, x: 1).transform, layerTwo = Make("Layer2", background).transform;
		ParalaxingBackground paralax = background.AddComponent<ParalaxingBackground>();
		paralax.MultiplierOne = new Vector2(0.5f, 0);
		paralax.MultiplierTwo = new Vector2(0.25f, 1);

		Run(Frame);
		// The camera takes the player's x and y, (3, 4), and keeps its own z of -10.
		Assert.Equal(new Vector3(3, 4, -10), camera.transform.position);
		player.transform.position = new Vector3(7, 6, 0);
		Run(Frame);
		// The expected values match the move (4, 2) scaled by each multiplier and added to the
		// layer's start. Layer1 goes to 1 + 4 × 0.5 = 3 with y 0 + 2 × 0 = 0. Layer2 goes to (4 ×
		// 0.25, 2 × 1) = (1, 2).
		Assert.Equal(new Vector3(3, 0, 0), layerOne.localPosition);
		Assert.Equal(new Vector3(1, 2, 0), layerTwo.localPosition);
		// After the switch, the camera moves onto Other at (-2, 0) within one frame. The HUD then
		// matches the camera's position, z included.
		follow.ChangeObjectFollowing(other);
		Run(Frame);
		Assert.Equal(new Vector3(-2, 0, -10), camera.transform.position);
		Assert.Equal(camera.transform.position, hud.transform.position);
	}

	[Fact]
	public void SortingLayerExposerSetsTheMeshRendererOnAwake() {
		GameObject text = Make("Score");
		text.SetActive(false);
		MeshRenderer renderer = text.AddComponent<MeshRenderer>();
		SortingLayerExposer exposer = text.AddComponent<SortingLayerExposer>();
		exposer.SortingLayerName = "Foreground";
		exposer.SortingOrder = 5;

		// Score starts inactive so that the exposer's Awake runs only on this SetActive call. The
		// layer name and order set beforehand reach the renderer at once, with no frame stepped.
		text.SetActive(true);
		Assert.Equal("Foreground", renderer.sortingLayerName);
		Assert.Equal(5, renderer.sortingOrder);
	}
}
