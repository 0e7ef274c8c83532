/*
 * Checks the lower-level rules that the scenario tests rely on: tamper-checked saved values,
 * best-score keeping, action-bar limits, the loss timer, road and speed-camera recycling, traffic
 * timer tiers and the sticker fallback. Each test builds a Play, sometimes with a Server. Private
 * fields and methods are reached through reflection using the Private flags.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The rules that the jobs rest on.</summary>
public class RuleTests
{
	const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

	[Fact]
	public void MemVarRefusesTamperedOrMismatchedValues()
	{
		using (Play p = new Play())
		{
			MemVar saved = new MemVar("t");
			saved.val = 42;
			saved.save();
			MemVar loaded = new MemVar("t");
			loaded.load();
			Assert.Equal(42, loaded.val);
			PlayerPrefs.SetFloat("t_sie", 43);
			loaded.load();
			// Changing the companion _sie entry makes load refuse the value: val reads 0 and the
			// stored entry is reset to 0.
			Assert.Equal(0, loaded.val);
			Assert.Equal(0, PlayerPrefs.GetFloat("t_sie"));

			float[] vars = (float[])typeof(MemVar).GetField("_vars", Private).GetValue(loaded);
			loaded.val = 7;
			// Neither overwriting all three internal copies alike nor changing only one of them
			// gives a readable value; both read back as 0.
			vars[0] = vars[1] = vars[2] = 9;
			Assert.Equal(0, loaded.val);
			loaded.val = 7;
			vars[1] = 8;
			Assert.Equal(0, loaded.val);
		}
	}

	[Fact]
	public void ScoreSystemKeepsHigherLocalBestAndRefusesMalformedAnswers()
	{
		using (Server server = new Server())
		using (Play p = new Play(3, url: server.url))
		{
			p.Run("wait 0.1");
			ScoreSystem scores = ScoreSystem.INSTANCE;
			scores.localMaxScore = 500;
			// The setter keeps the higher value, so 300 does not replace 500.
			scores.localMaxScore = 300;
			Assert.Equal(500, scores.localMaxScore);
			// A comma in the name breaks the comma-separated rows the server returns, so
			// requestScores flags an error and keeps no scores.
			server.Post("act=submit&uid=de-1&name=A,B&score=1&hash1=2&hash2=7");
			scores.requestScores();
			p.Run("wait 0.1");
			Assert.True(scores.error);
			Assert.Empty(scores.scores);
		}
	}

	[Fact]
	public void ActionBarClampsAndLosesAtEmpty()
	{
		using (Play p = new Play(3))
		{
			p.Run("wait 0.1");
			Play.Score.actionBarMultiplier = 0;
			Play.Score.addAction(5);
			p.Run("wait 0.02");
			// Adding 5 clamps the bar at 1, and 1 minus 0.4 leaves 0.6.
			Assert.Equal(1f, Play.Action);
			Play.Score.addAction(-0.4f);
			p.Run("wait 0.02");
			Assert.Equal(0.6f, Play.Action, 3);
			Assert.False(Play.Car.losing);
			Play.Score.addAction(-1);
			// Emptying the bar starts the loss at once, with no frame needed.
			Assert.True(Play.Car.losing);
		}
	}

	/// <summary>
	/// Turns off the bar drain and acceleration so the car coasts at exactly the given speed.
	/// </summary>
	static CarController Coasting(Play p, float speed)
	{
		p.Run("wait 0.02");
		Play.Score.actionBarMultiplier = 0;
		Play.Car.acceleration = 0;
		Play.Car.rigidbody.velocity = new Vector3(0, 0, speed);
		return Play.Car;
	}

	[Fact]
	public void CarLosesOnlyAfterThreeSecondsBelowFortyPercentOfTarget()
	{
		using (Play p = new Play(3))
		{
			CarController car = Coasting(p, 1);
			// At speed 1 the car is not yet losing at 2.8 s but is by 3.1 s.
			p.Run("wait 2.8");
			Assert.False(car.losing);
			p.Run("wait 0.3");
			Assert.True(car.losing);
		}
		using (Play p = new Play(3))
		{
			CarController car = Coasting(p, 5);
			p.Run("wait 4");
			Assert.False(car.losing);
			car.rigidbody.velocity = new Vector3(0, 0, 4.5f);
			p.Run("wait 0.05");
			Assert.True(car.losing);
		}
	}

	[Fact]
	public void RearmostSegmentMovesAheadAndCamerasFollowSchedule()
	{
		using (Play p = new Play(3))
		{
			p.Run("wait 0.02");
			EnviromentController.instance.saherAfter = 2;
			Play.Score.actionBarMultiplier = 0;
			List<int> counts = new List<int>();
			for (int i = 1; i <= 4; i++)
			{
				// Each step moves the car 50 units further, to z 61, 111, 161 and 211, so it
				// passes one more segment each time.
				Play.Car.transform.position = new Vector3(0, 0, 11 + 50 * i);
				p.Run("wait 0.02");
				counts.Add(GameObject.FindGameObjectsWithTag("saher").Length);
			}
			// With saherAfter 2, cameras appear on the second and fourth recycle, first at x -2
			// and then at x 2.
			Assert.Equal(new[] { 0, 1, 1, 2 }, counts);
			Assert.Equal(new[] { new Vector3(-2, 0.75f, 210), new Vector3(2, 0.75f, 310) }, GameObject.FindGameObjectsWithTag("saher").Select(g => g.transform.position));
			// Each recycle moves the rearmost segment 150 ahead, so after four of them 0, 50 and
			// 100 become 200, 250 and 300.
			Assert.Equal(new[] { 200f, 250, 300 }, Engine.Scene().Where(g => g.GetComponent<TerrainObj>() != null).Select(g => g.transform.position.z).OrderBy(z => z));
		}
	}

	[Fact]
	public void NpcTimerShortensWithScoreTiers()
	{
		using (Play p = new Play(3))
		{
			p.Run("wait 0.02");
			NPCSpawner npcs = GameObject.Find("Enviroment").GetComponent<NPCSpawner>();
			// With no random part, the timer shows the tier value alone.
			npcs.spawnFrequencyRand = 0;
			List<float> timers = new List<float>();
			// The running scores are 2999, 3000, 5999, 6000, 9999 and 10000. The timer drops by
			// 0.5 at 3000, 6000 and 10000.
			foreach (int add in new[] { 2999, 1, 2999, 1, 3999, 1 })
			{
				Play.Score.addScore(add);
				typeof(NPCSpawner).GetMethod("resetTimer", Private).Invoke(npcs, null);
				timers.Add((float)typeof(NPCSpawner).GetField("_timer", Private).GetValue(npcs));
			}
			Assert.Equal(new[] { 2, 1.5f, 1.5f, 1, 1, 0.5f }, timers);
		}
	}

	[Fact]
	public void UnknownOrEmptySavedStickerHighlightsNoSticker()
	{
		foreach (string saved in new[] { "gone", "" })
		{
			string prefs = Path.GetTempFileName();
			// Writes the settings file directly, so the host starts with this saved sticker value.
			File.WriteAllText(prefs, "back-sticker\ts" + saved + "\n");
			using (Play p = new Play(2, prefs: prefs))
			{
				p.Run("wait 0.1");
				Assert.Equal(GameObject.Find("no-sticker").transform.position, GameObject.Find("Highlighter").transform.position);
			}
		}
	}
}
