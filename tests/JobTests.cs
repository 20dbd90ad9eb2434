/*
 * Each test rebuilds a scene through Example.Register and Engine.Load, drives it frame by frame,
 * directly or through Example.Play, and checks objects found by name, their label texts, the sound
 * paths the FMOD stub recorded, Engine's log and loads, and the last frame's GUI controls. Start
 * loads the level, runs one frame so the scene's scripts have started, seeds Random and empties
 * the record lists, so assertions see only what the test caused. Hold keeps a key down for a given
 * number of frames, and Send puts an order straight into the chatbox and presses Return for one
 * frame.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The jobs of shared/JOBS.md, played through the example's scenes and the frame loop.</summary>
public class JobTests
{
	static void Start(int level)
	{
		Example.Register();
		Engine.Load(level);
		Engine.Frame();
		// The seed is set after the first frame, so the draws of later frames repeat from run to
		// run.
		UnityEngine.Random.seed = 1;
		FMOD_StudioSystem.instance.played.Clear();
		Engine.log.Clear();
		Engine.loads.Clear();
	}

	static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
			Engine.Frame();
	}

	static void Hold(KeyCode key, int frames)
	{
		Engine.keys.Add(key);
		Frames(frames);
		Engine.keys.Remove(key);
	}

	/// <summary>
	/// First throws when no live object has the name; a destroyed object leaves Engine.objects at
	/// the end of its frame, so tests that follow a death keep their own reference and compare it
	/// with null.
	/// </summary>
	static GameObject Get(string name) => Engine.objects.First(o => o.name == name);
	static MobScript Mob(string name) => Get(name).GetComponent<MobScript>();
	static string Label(string name) => Get(name).GetComponentInChildren<Text>().text;
	static Vector3 At(string name) => Get(name).transform.position;
	static void Send(string order)
	{
		Get("Chatbox").GetComponent<Chatbox>().currentMessage = order;
		Hold(KeyCode.Return, 1);
	}

	[Fact]
	public void TypedOrderMovesBothTikisUpAndPlaysOrdre()
	{
		Start(1);
		Example.Play("tikis up");
		Frames(20);
		Assert.True(At("Tiki 1").y > 0.5f && At("Tiki 2").y > 0.5f);
		Assert.Equal(0, At("Shaman").y);
		Assert.Equal(new[] { "event:/Ordre" }, FMOD_StudioSystem.instance.played);
	}

	[Fact]
	public void MenuDrawsTitleAndButtonsAndAClickLoadsThatLevel()
	{
		Start(0);
		Assert.Equal(new[] { "Real Tiki's Strategie", "Go Level 1", "Go Level 2" }, Engine.controls.Select(c => c.text));
		// Worked case: the third control spans x 200 to 600 and y 400 to 540, so the click at
		// (400, 450) lands in Go Level 2, which loads index 2 at the end of that frame.
		Assert.Equal(new Rect(200, 400, 400, 140), Engine.controls[2].rect);
		Example.Play("[click 400 450]");
		Assert.Equal(2, Application.loadedLevel);
	}

	[Fact]
	public void ChatBoxEditsSendsAndEscapesToTheMenu()
	{
		Start(1);
		Example.Play("[Backspace]");
		Assert.Empty(FMOD_StudioSystem.instance.played);
		Example.Play("orcs upx[Backspace]");
		Assert.Equal(new[] { "event:/Fail" }, FMOD_StudioSystem.instance.played);
		Assert.Equal("", Engine.controls[0].text);
		Assert.Equal("orcs up", Engine.controls[1].text);
		Assert.True(Engine.controls[1].rect.y < Screen.height - 40);
		Example.Play("[Escape]");
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void HeldLetterRepeatsOnlyAfterTheTimerAndUpArrowRecallsTheLastOrder()
	{
		Start(1);
		Chatbox chatbox = Get("Chatbox").GetComponent<Chatbox>();
		Hold(KeyCode.A, 4);
		Assert.Equal("a", chatbox.currentMessage);
		Hold(KeyCode.A, 2);
		Hold(KeyCode.B, 1);
		Assert.Equal("aab", chatbox.currentMessage);
		Hold(KeyCode.Return, 1);
		Assert.Equal("", chatbox.currentMessage);
		Hold(KeyCode.UpArrow, 1);
		Assert.Equal("aab", chatbox.currentMessage);
		// T still held while I is pressed and let go: T is not added again.
		Hold(KeyCode.Return, 1);
		Engine.keys.Add(KeyCode.T);
		Frames(1);
		Hold(KeyCode.I, 1);
		Hold(KeyCode.T, 1);
		Assert.Equal("ti", chatbox.currentMessage);
	}

	[Fact]
	public void UnitMovesOnItsOrderThenWaitsWandersAndKeepsCalm()
	{
		Start(1);
		Mob("Shaman").TimeBeforeYolo = 1;
		Example.Play("shamans up");
		Assert.Equal(" ", Label("Shaman"));
		Assert.Equal("?", Label("Tiki 1"));
		Frames(60);
		Assert.Equal("?", Label("Shaman"));
		Assert.True(At("Shaman").y > 2);
		Frames(50);
		Assert.Equal("YOLO", Label("Shaman"));
		Send("shamans keep calm");
		Assert.Equal("?", Label("Shaman"));
	}

	[Fact]
	public void OrdersReachOnlyTheirNameAndNeverADyingUnit()
	{
		Start(1);
		GameObject dying = Get("Tiki 1");
		dying.GetComponent<MobScript>().goDie();
		Send("tikis right");
		Frames(4);
		Assert.Equal(-6, dying.transform.position.x);
		Assert.True(At("Tiki 2").x > -4);
		Assert.Equal(-2, At("Shaman").x);
	}

	[Fact]
	public void AttackWithNoCoolGuyWithin15TurnsToWandering()
	{
		Start(1);
		// Moved to x 20, the enemy starts 20 away from the champion at x 0, farther than the 15 in
		// the test's name.
		Get("Enemy").transform.position = new Vector3(20, 0, 0);
		Send("champions up");
		Frames(10);
		Send("champions attack");
		Frames(2);
		Assert.Equal("YOLO", Label("Champion"));
	}

	[Fact]
	public void FightersLoseEachOthersStrengthUntilOneDies()
	{
		Start(1);
		// At 0.5 apart the two 1 by 1 colliders overlap, since 0.5 < 1, and neither is a trigger,
		// so OnCollisionEnter reaches both in the next frame.
		Get("Enemy").transform.position = new Vector3(0.5f, 0, 0);
		Frames(2);
		Assert.Equal("10", Label("Champion"));
		Assert.Equal("6", Label("Enemy"));
		Frames(30);
		Assert.Equal("8", Label("Champion"));
		Assert.Equal("3", Label("Enemy"));
		Frames(30);
		Assert.Equal("?", Label("Champion"));
		Assert.Equal(new[] { "event:/Fight", "event:/Fight", "event:/Die" }, FMOD_StudioSystem.instance.played);
	}

	[Fact]
	public void DyingUnitPlaysDieOnceFadesAndIsLeftOutOfTheRecount()
	{
		Start(1);
		GameObject tiki = Get("Tiki 1");
		tiki.GetComponent<MobScript>().goDie();
		Frames(5);
		Assert.False(tiki.GetComponent<BoxCollider>().enabled);
		Assert.Equal(0.5f, tiki.GetComponent<SpriteRenderer>().color.a, 3);
		Frames(10);
		// Comparing with null uses the stub's equality, under which a destroyed object equals
		// null.
		Assert.True(tiki == null);
		Assert.Equal(new[] { "event:/Die" }, FMOD_StudioSystem.instance.played);
		Assert.Equal("Tikis x 1", Get("Tikis UI").GetComponent<Text>().text);
	}

	[Fact]
	public void AbsentTypeStaysHiddenAndTheLastDeathReloadsTheLevel()
	{
		Example.Register();
		// Start(1) is not used here, so the shaman's type changes before the first frame runs the
		// scripts' Start; the tikis then count three: Tiki 1, Tiki 2 and the shaman.
		Engine.Load(1);
		Mob("Shaman").INTtype = 0;
		Engine.Frame();
		Assert.Equal("Tikis x 3", Get("Tikis UI").GetComponent<Text>().text);
		Engine.loads.Clear();
		// The enemy is tagged CoolGuy, so only the four units die.
		foreach (GameObject mob in GameObject.FindGameObjectsWithTag("Mob"))
			mob.GetComponent<MobScript>().goDie();
		Frames(12);
		Assert.False(Get("Shamans UI").GetComponent<Text>().enabled);
		Assert.True(Get("Lose UI").GetComponent<Text>().enabled);
		Frames(70);
		Assert.Empty(Engine.loads);
		Frames(10);
		// Engine.Load records "index name", so this is the reload of Level 1, coming after frame
		// 82 and by frame 92 counted from the deaths.
		Assert.Equal(new[] { "1 Level 1" }, Engine.loads);
	}

	[Fact]
	public void UnitsWalkingIntoTheWaterDrown()
	{
		Start(1);
		Example.Play("tikis down");
		// Each Play also sends Return, so the order goes out twice.
		Example.Play("tikis down");
		Frames(60);
		Assert.DoesNotContain(Engine.objects, o => o.name.StartsWith("Tiki "));
		Assert.Equal("Tikis x 0", Get("Tikis UI").GetComponent<Text>().text);
	}

	[Fact]
	public void ReachingTheEndLoadsTheNextLevel()
	{
		Start(1);
		Example.Play("tikis up");
		Example.Play("tikis up");
		Frames(60);
		Assert.Equal(2, Application.loadedLevel);
	}

	[Fact]
	public void ShallowsCycleBetweenSolidAndWalkable()
	{
		Start(1);
		BoxCollider box = Get("Shallows").GetComponent<BoxCollider>();
		SpriteRenderer sprite = Get("Shallows").GetComponent<SpriteRenderer>();
		Frames(80);
		Assert.True(box.enabled);
		Assert.Equal(0, sprite.color.a);
		Frames(100);
		Assert.False(box.enabled);
		Frames(20);
		// 0.8 is the maxAlpha that Example gives the shallows.
		Assert.Equal(0.8f, sprite.color.a);
	}

	[Fact]
	public void SignFadesAfterReturnUntilDestroyed()
	{
		Start(1);
		GameObject sign = Get("Sign");
		Example.Play("");
		Assert.Equal(0.8f, sign.GetComponent<SpriteRenderer>().color.a, 3);
		Assert.Equal(0.8f, sign.GetComponentInChildren<Text>().color.a, 3);
		Frames(20);
		Assert.True(sign == null);
	}

	[Fact]
	public void CameraMovesAgainstTheDragAndZoomsWithinLimits()
	{
		Start(1);
		Example.Play("[drag 10 -4]");
		// Worked case: with moveSpeed 0.05, the drag of (10, -4) moves the camera from the origin
		// to (-0.5, 0.2), against the drag.
		Assert.Equal(-0.5f, Camera.main.transform.position.x, 3);
		Assert.Equal(0.2f, Camera.main.transform.position.y, 3);
		// From size 5, eight steps of 1 would overshoot zoomMax 10 and ten steps back would
		// overshoot zoomMin 2, so both asserts check the clamp.
		Example.Play(string.Concat(Enumerable.Repeat("[scroll -1]", 8)));
		Assert.Equal(10, Camera.main.orthographicSize);
		Example.Play(string.Concat(Enumerable.Repeat("[scroll 1]", 10)));
		Assert.Equal(2, Camera.main.orthographicSize);
	}

	[Fact]
	public void DyingEnemyFadesAndIsDestroyed()
	{
		Start(0);
		GameObject enemy = new GameObject("Ennemi");
		BoxCollider box = enemy.AddComponent<BoxCollider>();
		SpriteRenderer sprite = enemy.AddComponent<SpriteRenderer>();
		EnnemiScript script = enemy.AddComponent<EnnemiScript>();
		Frames(2);
		Assert.Equal(1, sprite.color.a);
		script.IsDying = true;
		Frames(3);
		Assert.False(box.enabled);
		Assert.Equal(0.7f, sprite.color.a, 3);
		Frames(8);
		Assert.True(enemy == null);
	}

	[Fact]
	public void DebugInputLogsKeysAndSendsOrcOrders()
	{
		Start(1);
		new GameObject("Debug").AddComponent<SomeInputs>();
		Engine.Frame();
		Mob("Tiki 1").Name = "Orc";
		Example.Play("d");
		Assert.Contains("d", Engine.log);
		Assert.True(At("Tiki 1").x > -6);
		Assert.Equal(-4, At("Tiki 2").x);
	}
}
