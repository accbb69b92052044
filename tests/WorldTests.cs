/*
 * Checks enemies, effects and name tags, spawning prefabs from Scenes at chosen spots and counting
 * frames to compare angles, distances, scales and texture offsets. Single-player tests use the
 * scene's own ship and turret bot. Hosted tests use Play.Host with three frames and bot waves
 * switched off. The wave test starts the server itself so that Events stays enabled.
 */
using System.Collections;
using UnityEngine;
using Xunit;

/// <summary>Jobs 12 to 14: enemies, effects and name tags.</summary>
public class WorldTests {
	[Fact]
	public void TheTurretSweepsFindsTheShipByItsRayAimsAndFiresEachReload() {
		Play.Start("single");
		Transform turret = Play.Child(GameObject.Find("turret bot"), "turret").transform;
		Play.Frames(10);
		// After 10 frames of sweeping the turret faces 22 degrees, and once it finds the ship it
		// turns to 180 and fires.
		Assert.Equal(22f, turret.rotation.eulerAngles.y, 2);
		Assert.True(Play.Until(() => Play.Count("turret bullet(Clone)") == 1, 5));
		Assert.Equal(180f, turret.rotation.eulerAngles.y, 2);
		// 29 frames after the first shot there is still one bullet and the 30th frame adds the
		// second, so the reload takes 30 frames.
		Play.Frames(29);
		Assert.Equal(1, Play.Count("turret bullet(Clone)"));
		Play.Frames(1);
		Assert.Equal(2, Play.Count("turret bullet(Clone)"));
		// With the bullets removed and the ship moved to x 200, the turret resumes sweeping from
		// 180 and reaches 184 three frames later.
		foreach (turretbullet shot in PlayerLoop.All<turretbullet>()) Object.Destroy(shot.gameObject);
		GameObject.Find("ship").transform.position = new Vector3(200, 0, 0);
		Play.Frames(3);
		Assert.Equal(184f, turret.rotation.eulerAngles.y, 2);
	}

	[Fact]
	public void AGhostChasesTheShipItsTurretFound() {
		GameObject ship = Play.Host("Alice", 3);
		GameObject ghost = Play.Spawn(Scenes.ghostBot, 0, 30);
		// After 100 frames the ghost has the ship as its target, and the next 10 frames must close
		// exactly 1 unit, 0.1 per frame.
		Play.Frames(100);
		Assert.NotNull(ghost.GetComponent<GhostAI>().player);
		float distance = Vector3.Distance(ghost.transform.position, ship.transform.position);
		Play.Frames(10);
		Assert.Equal(distance - 1, Vector3.Distance(ghost.transform.position, ship.transform.position), 3);
	}

	[Fact]
	public void AnAsteroidDriftsAtAWholeRandomSpeedAndSpins() {
		Play.Host("Alice", 3);
		GameObject asteroid = Play.Spawn(Scenes.asteroid, 500, 500);
		Play.Frames(11);
		Vector3 v = asteroid.rigidbody.velocity;
		// 0.22 / 11 frames = 0.02 seconds per frame, so the asteroid must sit at its spawn point
		// plus velocity times 0.22, and its yaw of 11 degrees means a spin of 1 degree per frame.
		Assert.InRange(Vector3.Distance(new Vector3(500, 0, 500) + v * 0.22f, asteroid.transform.position), 0, 0.001f);
		Assert.Equal((int)v.x, v.x);
		Assert.InRange(v.z, -100, 99);
		Assert.Equal(11f, asteroid.transform.rotation.eulerAngles.y, 2);
	}

	[Fact]
	public void TheServerSendsWavesOfBotsByStageAndHazardsAtRandomIntervals() {
		Play.Start("connect");
		GUI.Type(1, Play.FreePort().ToString());
		GUI.Click("Start Server");
		RandomEventScript events = Play.Find<RandomEventScript>("Events");
		// 102 frames let the first wave spawn 50 turret bots and set the stage to 1.
		Play.Frames(102);
		Assert.Equal(50, Play.Count("turret bot(Clone)"));
		Assert.Equal(1, events.stage);
		// Zeroing both timers makes the next frame spawn 50 ghost bots and an asteroid at (50, 0,
		// 50) without advancing the stage, and period is redrawn between 201 and 400.
		events.spawnperiod = 0;
		events.period = 0;
		Play.Frames(1);
		Assert.Equal(50, Play.Count("ghost bot(Clone)"));
		Assert.Equal(1, events.stage);
		Assert.Equal(new Vector3(50, 0, 50), GameObject.Find("asteroid(Clone)").transform.position);
		Assert.InRange(events.period, 201, 400);
	}

	[Fact]
	public void AwardTextsSwellAndShrinkEachPeriod() {
		Play.Host("Alice", 3);
		Transform text = Play.Spawn(Scenes.award, 0, 0).transform;
		Play.Frames(10);
		// The scale swells to 1.5 at 10 frames and is back to 1 at 20.
		Assert.Equal(1.5f, text.localScale.x, 4);
		Play.Frames(10);
		Assert.Equal(1f, text.localScale.y, 4);
	}

	[Fact]
	public void SpritesScrollEverySkippedFrameAndPlayAnimStepsThroughAnAnimation() {
		Play.Start("single");
		GameObject explosion = Play.Spawn(Scenes.explosion, 50, 50);
		Material material = explosion.renderer.material;
		Play.Frames(10);
		// The offset reaches 1 at 10 frames and wraps to 0 two frames later.
		Assert.Equal(1f, material.mainTextureOffset.x);
		Play.Frames(2);
		Assert.Equal(0f, material.mainTextureOffset.x);
		spriteanimation sprite = explosion.GetComponent<spriteanimation>();
		Assert.Equal(12, sprite.length);
		IEnumerator anim = sprite.PlayAnim(1, false);
		// Four MoveNext steps of PlayAnim(1, false) reach offset 0.5 and pause on a
		// WaitForSeconds.
		for (int i = 0; i < 4; i++) anim.MoveNext();
		Assert.Equal(0.5f, material.mainTextureOffset.x);
		Assert.IsType<WaitForSeconds>(anim.Current);
		// Starting a second animation ends the first, whose next MoveNext returns false, and
		// setting breakanim to 1 ends the second.
		IEnumerator next = sprite.PlayAnim(0, true);
		next.MoveNext();
		next.MoveNext();
		Assert.False(anim.MoveNext());
		sprite.breakanim = 1;
		Assert.False(next.MoveNext());
	}

	[Fact]
	public void TheGlowFacesTheCameraTheBackgroundFollowsAndTheSingleCameraGoesToItsAim() {
		GameObject ship = Play.Host("Alice", 3);
		Transform glow = Play.Child(ship, "glow").transform;
		// The glow faces the camera at yaw 180, and its first child starts fully transparent.
		Assert.Equal(180f, glow.rotation.eulerAngles.y, 2);
		Assert.Equal(0f, glow.GetChild(0).renderer.material.color.a);
		ship.transform.position = new Vector3(5, 0, 7);
		Play.Frames(1);
		// The background follows the ship 10 units below it.
		Assert.Equal(new Vector3(5, -10, 7), Play.Child(ship, "background").transform.position);

		Play.Start("single");
		Input.SetAxis("Vertical", 1);
		Play.Frames(5);
		// After 5 frames of thrust the single-player camera must be within 0.125 of the ship's aim
		// child.
		Assert.InRange(Vector3.Distance(Play.Child(GameObject.Find("ship"), "aim").transform.position, GameObject.Find("Camera").transform.position), 0, 0.125f);
	}

	[Fact]
	public void NameTagsShowTheSavedNameOnTheOwnersPeer() {
		GameObject ship = Play.Host("Alice", 3);
		Assert.Equal("Alice", Play.Child(ship, "name").GetComponent<TextMesh>().text);
		// A name tag spawned with Network.Instantiate in group 0 must take the saved name within
		// one frame.
		var tag = (GameObject)Network.Instantiate(Scenes.nameTag, Vector3.zero, Quaternion.identity, 0);
		Play.Frames(1);
		Assert.Equal("Alice", tag.GetComponent<TextMesh>().text);
	}

	[Fact]
	public void TagsFollowTheirPlayersAfterOneIsDeleted() {
		Play.Host("Alice", 3);
		playeruchet count = Play.Find<playeruchet>("playercount");
		var players = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			// Three ships at x 10, 20 and 30, each registered with its own tag.
			players[i] = Play.Spawn(Scenes.ship, 10 * i + 10, 0);
			count.AddPlayer(players[i], "p" + i);
		}
		GameObject gone = count.texts[1];
		Play.Frames(1);
		// DeletePlayer(2) must destroy the tag that was texts[1] and leave two tags, which then
		// follow players 0 and 2 to their new spots.
		count.DeletePlayer(2);
		players[0].transform.position = new Vector3(1, 0, 1);
		players[2].transform.position = new Vector3(3, 0, 3);
		Play.Frames(1);
		Assert.True(gone == null);
		Assert.Equal(2, count.texts.Count);
		Assert.Equal(new Vector3(1, 0, 1), count.texts[0].transform.position);
		Assert.Equal(new Vector3(3, 0, 3), count.texts[1].transform.position);
	}

	[Fact]
	public void AnObjectThatFollowsAPlayerIsListedWithThePlayerTexts() {
		Play.Start("connect");
		GameObject label = new GameObject("label");
		label.AddComponent<followplayer>();
		// Adding followplayer to an object is enough for playercount to list it after one frame.
		Play.Frames(1);
		Assert.Contains(label, Play.Find<playeruchet>("playercount").texts);
	}
}
