/*
 * Drives the game through its scenes with text commands, one scenario per test, and checks scene
 * objects, saved settings and printed output after simulated waits. Each test builds a Play, which
 * starts the host on its own settings file and optionally loads a scene by index. Then it
 * alternates Run calls, which advance the game and return what was printed meanwhile, with asserts
 * on static game state. Heading and Turns turn the player car's yaw into a signed angle, so the
 * steering checks can compare turns to the left and to the right.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One short test a job of shared/JOBS.md, through the example's scenes and commands.</summary>
public class JobTests
{
	/// <summary>
	/// DeltaAngle folds the 0..360 euler yaw into -180..180, so a slight left turn reads as about
	/// -2 rather than 358, and the signs in the steering asserts hold.
	/// </summary>
	static float Heading() { return Mathf.DeltaAngle(0, Play.Car.transform.eulerAngles.y); }

	/// <summary>
	/// A positive degrees requires the heading to rise by more than that amount, and a negative one
	/// requires it to fall by more than its size. For example, starting at 5 with degrees -3, the
	/// heading must end below 2.
	/// </summary>
	static void Turns(Play p, float degrees, params string[] commands)
	{
		float before = Heading();
		p.Run(commands);
		Assert.True(degrees > 0 ? Heading() > before + degrees : Heading() < before + degrees);
	}

	[Fact]
	public void LanguageScreenFadesIntoMainMenu()
	{
		using (Play p = new Play())
		{
			// Run only returns output printed during this call, so the sound line must come from
			// the Done click itself.
			string o = p.Run("click Done", "wait 0.1");
			Assert.Contains("sound: select on LanguagePanel", o);
			// After 0.1 s the panel is partway through its fade, neither fully shown nor fully
			// gone.
			Assert.InRange(Play.Get<UIWidget>("LanguagePanel").alpha, 0.05f, 0.9f);
			p.Run("wait 1");
			Assert.Equal("MainMenu", Engine.sceneName);
			// Exactly one object in the loaded menu scene may carry a LocManager.
			Assert.Single(Engine.Scene(), g => g.GetComponent<LocManager>() != null);
		}
	}

	[Fact]
	public void MainMenuFadesInThenOutOnTap()
	{
		using (Play p = new Play(1))
		{
			p.Run("wait 3");
			UILabel title = Play.Get<UILabel>("Title");
			AudioSource music = Play.Get<AudioSource>("Music");
			// Three seconds is enough for the title fade-in to finish at full alpha.
			Assert.Equal(1f, title.alpha);
			Assert.True(music.isPlaying);
			Assert.Contains("sound: click on Click", p.Run("tap", "wait 0.2"));
			Assert.InRange(title.alpha, 0.03f, 0.9f);
			// Music volume matches the title alpha exactly, so the music fades out in step with
			// the title.
			Assert.Equal(title.alpha, music.volume);
			p.Run("wait 2");
			Assert.False(music.isPlaying);
			Assert.Equal("CarSelection", Engine.sceneName);
		}
	}

	[Fact]
	public void CarSelectionWrapsMovesCameraAndStarts()
	{
		using (Play p = new Play(2))
		{
			Transform cam = GameObject.Find("Camera").transform;
			// Play resets the selection to 0, so Prev wrapping to 2 means the last index is 2. Two
			// Next clicks then go 2 to 0 to 1.
			p.Run("click Prev");
			Assert.Equal(2, SelScreenCont.selected);
			p.Run("click Next", "click Next", "wait 2");
			Assert.Equal(1, SelScreenCont.selected);
			// The xUnit precision argument compares after rounding to that many decimals, so x
			// only has to round to 6.0.
			Assert.Equal(6, cam.position.x, 1);
			p.Run("click BackView", "wait 2");
			Assert.Equal(4, cam.position.x, 1);
			Assert.Equal(5, cam.position.z, 1);
			Assert.Equal(180, cam.eulerAngles.y, 0);
			p.Run("click FrontView", "wait 2");
			Assert.Equal(-0.99f, cam.position.z, 1);
			p.Run("click Start", "wait 0.1");
			Assert.Equal("GameScene", Engine.sceneName);
			// The clone name follows the selected index 1.
			Assert.Equal("Car1(Clone)", Play.Car.name);
		}
	}

	[Fact]
	public void DecalTextIsSavedAndShown()
	{
		using (Play p = new Play(2))
		{
			p.Run("wait 0.1");
			// With fresh settings every BackText label shows this default string before anything
			// is typed.
			Assert.All(Play.All("BackText"), g => Assert.Equal("ملك الترفيع", g.GetComponent<UILabel>().text));
			// Typing both stores the text under back-text and updates every BackText label within
			// 0.1 s.
			p.Run("type DecalText Hello", "wait 0.1");
			Assert.Equal("Hello", PlayerPrefs.GetString("back-text"));
			Assert.All(Play.All("BackText"), g => Assert.Equal("Hello", g.GetComponent<UILabel>().text));
		}
	}

	[Fact]
	public void StickersAreListedHighlightedAndSaved()
	{
		using (Play p = new Play(2))
		{
			p.Run("wait 0.1");
			Transform list = GameObject.Find("StickerScroll").transform, highlighter = GameObject.Find("Highlighter").transform;
			// The scroll list children must appear in exactly this order, with the no-sticker
			// entry first.
			Assert.Equal(new[] { "no-sticker", "tarfee3", "star", "flame" }, Enumerable.Range(0, list.childCount).Select(i => list.GetChild(i).name));
			// With fresh settings the highlighter starts on tarfee3, not on no-sticker.
			Assert.Equal(GameObject.Find("tarfee3").transform.position, highlighter.position);
			p.Run("click star", "wait 0.1");
			Assert.Equal("star", PlayerPrefs.GetString("back-sticker"));
			Assert.Equal(GameObject.Find("star").transform.position, highlighter.position);
			Assert.All(Play.All("Sticker"), g => Assert.Equal("star", g.GetComponent<UISprite>().spriteName));
			p.Run("click no-sticker");
			// Choosing no-sticker saves an empty string rather than deleting the key.
			Assert.Equal("", PlayerPrefs.GetString("back-sticker"));
		}
	}

	[Fact]
	public void ViewTogglePlaysTweenBothWays()
	{
		using (Play p = new Play(2))
		{
			UISprite view = Play.Get<UISprite>("ViewToggle");
			p.Run("click ViewToggle", "wait 0.1");
			// Mid-tween the alpha lies strictly between the 0.5 resting value and the full 1.
			Assert.InRange(view.alpha, 0.51f, 0.99f);
			p.Run("wait 0.3");
			Assert.Equal(1f, view.alpha);
			p.Run("click ViewToggle", "wait 0.3");
			Assert.Equal(0.5f, view.alpha);
		}
	}

	[Fact]
	public void ChosenCarDrivesFasterWithCameraLabelWheelsAndSound()
	{
		using (Play p = new Play(2))
		{
			// Setting the static selection directly skips the selection clicks; Start reads it and
			// spawns Car2.
			SelScreenCont.selected = 2;
			string o = p.Run("click Start", "wait 0.1");
			CarController car = Play.Car;
			Assert.Equal("Car2(Clone)", car.name);
			Assert.Equal("player", car.tag);
			Quaternion wheel = car.Wheel_FR.rotation;
			o += p.Run("wait 3");
			// Three seconds of driving with no steering brings the speed into this narrow window.
			Assert.InRange(car.speed, 11.2f, 11.6f);
			// The speed label holds the exact default string form of the speed, not a rounded one.
			Assert.Equal(car.speed.ToString(), Play.Get<UILabel>("Speed").text);
			// The main camera trails the car by 10 units in z, checked to whole units.
			Assert.Equal(car.transform.position.z - 10, GameObject.Find("MainCamera").transform.position.z, 0);
			Assert.NotEqual(wheel, car.Wheel_FR.rotation);
			Assert.Contains("sound: engine on Car2(Clone) (loop)", o);
			// Forcing a loss from code must still play the stopping sound within four seconds.
			car.lose();
			Assert.Contains("sound: stopping on Car2(Clone)", p.Run("wait 4"));
		}
	}

	[Fact]
	public void SteeringByTouchKeysTiltAndArrows()
	{
		using (Play p = new Play(3))
		{
			// Touch steering is picked on the pause panel. A touch at x 0.9, in the right half,
			// must turn the car right.
			p.Run("click Pause", "click Touch", "click Resume", "touch 0.9 0.5");
			Assert.True(Heading() > 1);
			// Q steers left and P steers right, each by more than 3 degrees per held second.
			Turns(p, -3, "hold Q 1");
			Turns(p, 3, "hold P 1");
			Turns(p, -3, "click Pause", "click Tilt", "click Resume", "tilt -0.5", "wait 1");
		}
		// The first Play has been disposed by now, so this fresh one runs in editor mode, where
		// the arrow keys steer.
		using (Play p = new Play(3, editor: true))
		{
			p.Run("hold RightArrow 0.5");
			Assert.True(Heading() > 1);
		}
	}

	[Fact]
	public void SteeringSwingLiftsOntoTwoWheelsThenSnaps()
	{
		using (Play p = new Play(3))
		{
			// A hard swing from the far right to the left side switches on the stabilizer that
			// holds the car on two wheels.
			p.Run("click Pause", "click Touch", "click Resume", "touch 0.9 1", "touch 0.1 0.2");
			Assert.True(Play.Car.stablizerOn);
			float action = Play.Action;
			p.Run("wait 0.5");
			// Within half a second on two wheels the score must reach 300 and the action bar must
			// have grown.
			Assert.True(Play.Score.score >= 300);
			Assert.True(Play.Action > action);
			// The snap line must be printed within three seconds, and after it the stabilizer is
			// off again.
			Assert.Contains("snap", p.Run("wait 3"));
			Assert.False(Play.Car.stablizerOn);
		}
	}

	[Fact]
	public void EmptyActionBarBrakesCarIntoEndPanel()
	{
		using (Play p = new Play(3))
		{
			// With no input for nine seconds the action bar runs out and the car starts losing.
			p.Run("wait 9");
			Assert.True(Play.Car.losing);
			float speed = Play.Car.speed;
			p.Run("wait 1");
			// Once losing, the car sheds more than 1 unit of speed per second.
			Assert.True(Play.Car.speed < speed - 1);
			string o = p.Run("wait 8");
			// About eighteen seconds in, the end panel is fully shown and the game is paused.
			Assert.Equal(1f, Play.Get<UIWidget>("EndPanel").alpha);
			Assert.True(EnviromentController.paused);
			Assert.Equal(Play.Score.score.ToString(), Play.Get<UILabel>("EndScore").text);
			// A first run on fresh settings makes the best score equal this run's score.
			Assert.Equal(Play.Score.score.ToString(), Play.Get<UILabel>("BestScore").text);
			Assert.Contains("returned:", o);
		}
		using (Play p = new Play(3))
		{
			p.Run("wait 0.5");
			// A 120 degree roll counts as a crash and starts the loss within 0.1 s.
			Play.Car.transform.rotation = Quaternion.Euler(0, 0, 120);
			p.Run("wait 0.1");
			Assert.True(Play.Car.losing);
		}
		using (Play p = new Play(3))
		{
			p.Run("wait 0.5");
			float inside = Play.Action;
			p.Run("wait 1");
			float drained = inside - Play.Action;
			// Moving the car sideways to x 6.5 must drain the bar more than 0.1 faster per second
			// than the drain just measured on the road.
			Play.Car.transform.position = new Vector3(6.5f, 0, Play.Car.transform.position.z);
			inside = Play.Action;
			p.Run("wait 1");
			Assert.True(inside - Play.Action > drained + 0.1f);
		}
	}

	[Fact]
	public void RoadMovesAheadAndSpeedCamerasFlashAndGetPushed()
	{
		using (Play p = new Play(3))
		{
			// A zero multiplier keeps the bar from draining, so the run does not end before the
			// later checks.
			Play.Score.actionBarMultiplier = 0;
			p.Run("wait 6");
			// After six seconds one road segment, either the scene's own or a clone, must sit at z
			// 150.
			Assert.Contains(150f, Play.All("Road(Clone)").Concat(Play.All("Road")).Select(g => g.transform.position.z));
			GameObject saher = GameObject.FindGameObjectsWithTag("saher").Single();
			GameObject flash = saher.transform.GetChild(0).gameObject;
			Vector3 s = saher.transform.position;
			Assert.Equal(new Vector3(-2, 0.75f, 160), s);
			// A pass 3 units behind the camera on the centre line fires a flash that lasts under
			// 0.2 s.
			Play.Car.transform.position = new Vector3(0, 0, s.z - 3);
			p.Run("wait 0.05");
			Assert.True(flash.activeSelf);
			p.Run("wait 0.2");
			Assert.False(flash.activeSelf);
			// Driving in the camera's own lane, 2 units short, ends with the camera pushed more
			// than 10 units ahead of where it stood.
			Play.Car.transform.position = new Vector3(s.x, 0, s.z - 2);
			p.Run("wait 1.1");
			Assert.True(flash.activeSelf);
			Assert.True(saher.transform.position.z > s.z + 10);
			p.Run("wait 5");
			// Unity's == reports a destroyed object as null, so this shows the camera was removed.
			Assert.True(saher == null);
		}
	}

	[Fact]
	public void CoinRowAppearsSpinsAndPaysOnPickup()
	{
		using (Play p = new Play(3))
		{
			// The coin row appears between 4.9 s and 5.1 s after the scene starts.
			p.Run("wait 4.9");
			Assert.Empty(GameObject.FindGameObjectsWithTag("coins"));
			p.Run("wait 0.2");
			GameObject[] coins = GameObject.FindGameObjectsWithTag("coins");
			Assert.Equal(20, coins.Length);
			// sin 30 degrees is 0.5, so the fourth coin must sit at x 2, checked to two decimals.
			Assert.Equal(Mathf.Sin(30 * Mathf.Deg2Rad) * 4, coins[3].transform.position.x, 2);
			Quaternion spin = coins[0].transform.rotation;
			string o = p.Run("wait 4");
			Assert.NotEqual(spin, coins[0].transform.rotation);
			Assert.Contains("sound: coin", o);
			Assert.True(Play.Score.score >= 100);
			// With the bar's own gains kept out of the score, coin pickups raise it only in steps
			// of 100.
			Assert.Equal(0, Play.Score.score % 100);
			p.Run("wait 3");
			// Coins that fall more than 20 units behind the car must be gone.
			Assert.All(GameObject.FindGameObjectsWithTag("coins"), c => Assert.True(c.transform.position.z >= Play.Car.transform.position.z - 20));
		}
	}

	[Fact]
	public void TrafficAppearsAboveThreeHundredAndStopsWhenHit()
	{
		using (Play p = new Play(3))
		{
			Play.Score.actionBarMultiplier = 0;
			// At a score of 0 no traffic spawns in five seconds. Adding 400 puts the score past
			// 300, so traffic starts.
			Assert.DoesNotContain("new npc", p.Run("wait 5"));
			Play.Score.addScore(400);
			p.Run("wait 5");
			GameObject police = GameObject.FindGameObjectsWithTag("npc").First();
			Assert.StartsWith("Police", police.name);
			// Child 4 of the police car is its light, which must switch state within half a
			// second.
			GameObject light = police.transform.GetChild(4).gameObject;
			bool on = light.activeSelf;
			p.Run("wait 0.5");
			Assert.NotEqual(on, light.activeSelf);
			GameObject npc = police;
			// Placing the player car 3 units behind the police car causes the collision.
			Play.Car.transform.position = npc.transform.position - new Vector3(0, 0, 3);
			string o = p.Run("wait 0.1");
			Assert.Contains("sound: accident", o);
			Assert.True(Play.Action < 1);
			// The hit car must come to rest and fall silent, and it is destroyed within eight
			// seconds.
			Assert.Equal(0, npc.rigidbody.velocity.magnitude, 1);
			Assert.False(npc.GetComponent<AudioSource>().isPlaying);
			p.Run("wait 8");
			Assert.True(npc == null);
		}
	}

	[Fact]
	public void PausePanelPausesAndSavesControlType()
	{
		using (Play p = new Play(3))
		{
			string o = p.Run("wait 0.5", "click Pause", "wait 0.1");
			// Clicking Pause must log both the press and the release.
			Assert.Contains("on press!", o);
			Assert.Contains("on release", o);
			Assert.True(EnviromentController.paused);
			Assert.False(Play.Get<UIButton>("Pause").isEnabled);
			// While paused, the music is halved and the car sound is muted.
			Assert.Equal(0.5f, Play.Get<AudioSource>("Music").volume);
			Assert.Equal(0f, Play.Car.GetComponent<AudioSource>().volume);
			float z = Play.Car.transform.position.z;
			p.Run("click Touch", "wait 1");
			// The car must not move during a second of pause, checked to three decimals.
			Assert.Equal(z, Play.Car.transform.position.z, 3);
			// Touch and Tilt save the control type at once and change the help text on the panel.
			Assert.Equal(1, PlayerPrefs.GetInt("useTouchInput"));
			Assert.Equal("Touch the left or right half of the screen to steer", Play.Get<UILabel>("ControlText").text);
			p.Run("click Tilt");
			Assert.Equal(0, PlayerPrefs.GetInt("useTouchInput"));
			Assert.Equal("Tilt the device to steer", Play.Get<UILabel>("ControlText").text);
			p.Run("click Resume", "wait 0.1");
			Assert.False(EnviromentController.paused);
			Assert.True(Play.Get<UIButton>("Pause").isEnabled);
			p.Run("click Pause", "click ChangeCar", "wait 0.1");
			Assert.Equal("CarSelection", Engine.sceneName);
		}
	}

	[Fact]
	public void MusicToggleStopsSavesAndPlaysAgain()
	{
		using (Play p = new Play(3))
		{
			AudioSource music = Play.Get<AudioSource>("Music");
			p.Run("click Pause", "wait 0.1");
			Assert.True(music.isPlaying);
			Assert.True(Play.Get<UIToggle>("MusicToggle").value);
			p.Run("click MusicToggle");
			Assert.False(music.isPlaying);
			Assert.Equal(0, PlayerPrefs.GetInt("PlayMusic"));
			p.Run("click MusicToggle");
			Assert.True(music.isPlaying);
			// The music stays off after returning to car selection and starting again, so the
			// saved PlayMusic value is read when the driving scene loads.
			p.Run("click MusicToggle", "click ChangeCar", "wait 0.1", "click Start", "wait 0.1");
			Assert.False(Play.Get<AudioSource>("Music").isPlaying);
		}
	}

	[Fact]
	public void RetryPutsEverythingBack()
	{
		using (Play p = new Play(3))
		{
			p.Run("wait 2");
			// At two seconds the score passes 300, so traffic appears. By nineteen seconds a speed
			// camera exists and the end panel, reached at about eighteen seconds, offers Retry.
			Play.Score.addScore(400);
			p.Run("wait 7");
			Assert.NotEmpty(GameObject.FindGameObjectsWithTag("npc"));
			p.Run("wait 10");
			Assert.NotEmpty(GameObject.FindGameObjectsWithTag("saher"));
			p.Run("click Retry", "wait 0.1");
			Assert.False(EnviromentController.paused);
			// GameObject.Find only sees active objects, so this holds whether the panel was hidden
			// or destroyed.
			Assert.Null(GameObject.Find("EndPanel"));
			Assert.False(Play.Car.losing);
			Assert.InRange(Play.Car.transform.position.z, 0, 2);
			Assert.Equal(0, Play.Score.score);
			Assert.InRange(Play.Action, 0.98f, 1);
			Assert.Empty(GameObject.FindGameObjectsWithTag("coins"));
			Assert.Empty(GameObject.FindGameObjectsWithTag("saher"));
			Assert.Empty(GameObject.FindGameObjectsWithTag("npc"));
			// Retry must put the road segments back at 0, 50 and 100, whichever of them are
			// clones.
			Assert.Equal(new[] { 0f, 50, 100 }, Play.All("Road").Concat(Play.All("Road(Clone)")).Select(g => g.transform.position.z).OrderBy(z => z));
		}
	}

	[Fact]
	public void CamerasCycleAndCarCameraTakesRoll()
	{
		using (Play p = new Play(3))
		{
			GameObject main = GameObject.Find("MainCamera");
			// The C key and the Menu key both switch cameras, as does the SwitchCam button.
			p.Run("press C");
			Assert.False(main.activeSelf);
			p.Run("press Menu");
			Assert.True(main.activeSelf);
			p.Run("click SwitchCam");
			Assert.False(main.activeSelf);
			Play.Car.transform.rotation = Quaternion.Euler(0, 0, 20);
			p.Run("wait 0.02");
			// After one short step the car camera copies the car's roll to two decimals.
			Assert.Equal(Play.Car.transform.eulerAngles.z, GameObject.Find("CarCamera").transform.eulerAngles.z, 2);
		}
	}

	[Fact]
	public void NameIsShownEditedSavedAndSubmitted()
	{
		using (Play p = new Play(3))
		{
			p.Run("wait 1");
			Play.Car.lose();
			p.Run("wait 6");
			UIInput input = Play.Get<UIInput>("NameInput");
			// With fresh settings the name field shows Player.
			Assert.Equal("Player", input.value);
			p.Run("click EditName");
			Assert.True(input.isSelected);
			p.Run("type NameInput Bob");
			// Each typed value is saved under player_name straight away, before it is submitted.
			Assert.Equal("Bob", PlayerPrefs.GetString("player_name"));
			string o = p.Run("press Return", "wait 0.1");
			Assert.Contains("should", o);
			Assert.Contains("returned:", o);
		}
	}

	[Fact]
	public void LeaderboardListsSpansAndShowsNetworkError()
	{
		using (Server server = new Server())
		using (Play p = new Play(3, url: server.url))
		{
			// The server is seeded directly with a second player, so the board has two rows.
			server.Post("act=submit&uid=de-1&name=Hans&score=900&hash1=1800&hash2=6300");
			p.Run("wait 1");
			Play.Score.addScore(100);
			Play.Car.lose();
			p.Run("wait 6", "click Leaderboard", "wait 0.02");
			// Loading shows while the request is in flight and goes away once the answer arrives.
			Assert.NotNull(GameObject.Find("Loading"));
			p.Run("wait 0.1");
			Assert.Null(GameObject.Find("Loading"));
			Assert.Equal(new[] { "Hans", "Player" }, Play.All("Name").Select(g => g.GetComponent<UILabel>().text));
			Assert.Equal(new[] { "1.", "2." }, Play.All("Position").Select(g => g.GetComponent<UILabel>().text));
			Assert.Equal(new[] { "900", "100" }, Play.All("Points").Select(g => g.GetComponent<UILabel>().text));
			// The rows are ordered by points. The seeded row gets the unknown flag, and the local
			// player's row gets en and is coloured green.
			Assert.Equal(new[] { "unknown", "en" }, Play.All("Flag").Select(g => g.GetComponent<UISprite>().spriteName));
			Assert.Equal(Color.green, Play.All("Name")[1].GetComponent<UILabel>().color);
			Assert.Equal("day", ScoreSystem.INSTANCE.span);
			p.Run("click Week", "wait 0.02");
			Assert.NotNull(GameObject.Find("Loading"));
			Assert.Equal("week", ScoreSystem.INSTANCE.span);
			// Stopping the listener makes the next Refresh fail, which shows NetworkError and
			// clears the rows.
			server.Dispose();
			p.Run("wait 0.1", "click Refresh", "wait 0.1");
			Assert.NotNull(GameObject.Find("NetworkError"));
			Assert.Empty(Play.All("Name"));
		}
	}

	[Fact]
	public void ScoresAreSentKeptBestAndSavedLocally()
	{
		using (Server server = new Server())
		{
			string prefs;
			using (Play p = new Play(3, url: server.url))
			{
				prefs = p.prefs;
				p.Run("wait 1");
				Play.Score.addScore(700);
				Play.Car.lose();
				// The second run scores 200, below the first run's 700, so the end panel shows 200
				// with a best of 700.
				p.Run("wait 6", "click Retry", "wait 1");
				Play.Score.addScore(200);
				Play.Car.lose();
				p.Run("wait 6");
				Assert.Equal("200", Play.Get<UILabel>("EndScore").text);
				Assert.Equal("700", Play.Get<UILabel>("BestScore").text);
				// The server keeps only the player's best, 700, as a single record in the format
				// it returns.
				Assert.Matches("^Player,700,En,0;$", server.Post("act=get&uid=x&span=all&max=10"));
				// The server refuses this submission outright.
				Assert.Equal("refused", server.Post("act=submit&uid=x&name=Eve&score=5&hash1=10&hash2=36"));
			}
			// Reusing the same settings file carries the saved best into a new host.
			using (Play p = new Play(3, url: server.url, prefs: prefs))
			{
				p.Run("wait 0.1");
				Assert.Equal(700, ScoreSystem.INSTANCE.localMaxScore);
				// Overwriting this saved entry from outside makes the stored best read back as 0.
				PlayerPrefs.SetFloat("_dangal_sie", 9000);
				Assert.Equal(0, ScoreSystem.INSTANCE.localMaxScore);
			}
		}
	}

	[Fact]
	public void UniqueIdIsMadeOnceAndKept()
	{
		string prefs, id;
		using (Play p = new Play())
		{
			prefs = p.prefs;
			// A fresh settings file makes the host generate an id, which it stores under
			// userUniqueId.
			Assert.Contains("generated uID", p.Run("wait 0.1"));
			id = PlayerPrefs.GetString("userUniqueId");
			Assert.StartsWith("En-android-", id);
		}
		// The same file on a second start reuses the id and prints it instead of generating a new
		// one.
		using (Play p = new Play(prefs: prefs))
		{
			string o = p.Run("wait 0.1");
			Assert.DoesNotContain("generated", o);
			Assert.Contains(id, o);
		}
	}

	[Fact]
	public void CoroutineDemoCountsWaitsAndEnds()
	{
		using (Play p = new Play())
		{
			string o = p.Run("wait 5.5");
			// Only lines starting with counter are compared, after trimming, and they must read 1
			// to 10 in order.
			Assert.Equal(Enumerable.Range(1, 10).Select(i => "counter: " + i), o.Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("counter")));
			Assert.Contains("---start", o);
			Assert.DoesNotContain("done", o);
			// Carriage returns are stripped so the two-line match holds on any line ending.
			Assert.Contains("---stop\ndone", p.Run("wait 1").Replace("\r", ""));
		}
	}

	[Fact]
	public void TyresSoundAndDustFollowSpeedOnGround()
	{
		using (Play p = new Play(3))
		{
			Assert.Contains("sound: tyres on Tyres", p.Run("wait 0.1"));
			ParticleSystem dust = Play.Get<ParticleSystem>("Dust");
			// Tyre sound and dust run while the car drives, and the dust stops within four seconds
			// of a loss.
			Assert.True(dust.isPlaying);
			Play.Car.lose();
			p.Run("wait 4");
			Assert.False(dust.isPlaying);
		}
	}
}
