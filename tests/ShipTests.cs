/*
 * Checks ship movement and weapons on one peer by holding axes and buttons for counted frames and
 * comparing exact positions, energy values and counts of spawned objects. Axis sets an axis and
 * runs frames, while Hold presses a button, runs frames and releases it, so each assertion
 * reflects a fixed number of frames. Changing per-frame speeds, costs or reload times breaks these
 * numbers.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 6 and 7: flying and weapons.</summary>
public class ShipTests {
	static void Axis(string name, float value, int frames) {
		Input.SetAxis(name, value);
		Play.Frames(frames);
	}

	static void Hold(string button, int frames) {
		Input.Hold(button, true);
		Play.Frames(frames);
		Input.Hold(button, false);
	}

	[Fact]
	public void TheShipThrustsCoastsToAStopAndReverses() {
		Transform ship = Play.Host("Alice").transform;
		// Thrust from rest for 20 frames moves the ship 2.0625. Coasting adds 0.9375 to reach 3,
		// and 20 reversed frames carry it back exactly 2.0625 to 0.9375, so the coast ends at
		// rest.
		Axis("Vertical", 1, 20);
		Assert.Equal(2.0625f, ship.position.z, 4);
		Assert.True(Play.Shows("guitext xcoordtext: x:0y:2"));
		Axis("Vertical", 0, 30);
		Assert.Equal(3f, ship.position.z, 4);
		Axis("Vertical", -1, 20);
		Assert.Equal(0.9375f, ship.position.z, 4);
	}

	[Fact]
	public void BoostDoublesTheSpeedWhileEnergyLastsAndStrafingMovesSideways() {
		GameObject ship = Play.Host("Alice");
		Energy energy = ship.GetComponent<multiplayercontroller>().energ;
		Input.SetAxis("Vertical", 1);
		// Vertical stays at 1 while Jump is held, so boost and thrust act together, and after 10
		// boosted frames energy must read 97.
		Hold("Jump", 10);
		Assert.Equal(2.5f, ship.transform.position.z, 4);
		Assert.Equal(97f, energy.power, 3);
		// With power set to 10, one more boosted frame moves the ship 0.125 further, to 2.625.
		energy.power = 10;
		Input.Hold("Jump", true);
		Play.Frames(1);
		Assert.Equal(2.625f, ship.transform.position.z, 4);
		Input.SetAxis("Vertical", 0);
		Axis("Horz", 1, 8);
		Assert.Equal(1f, ship.transform.position.x, 3);
	}

	[Fact]
	public void TheSinglePlayerShipTurnsAndThrustsAlongItsHeading() {
		Play.Start("single");
		Transform ship = GameObject.Find("ship").transform;
		// 45 frames of turning reach 90 degrees, 2 degrees per frame, so the following thrust runs
		// along x and covers the same 2.0625.
		Axis("Horizontal", 1, 45);
		Assert.Equal(90f, ship.rotation.eulerAngles.y, 2);
		Input.SetAxis("Horizontal", 0);
		Axis("Vertical", 1, 20);
		Assert.Equal(2.0625f, ship.position.x, 4);
		Assert.Equal(0f, ship.position.z, 3);
		Assert.True(Play.Child(ship.gameObject, "engine1").GetComponent<Renderer>().enabled);
	}

	[Fact]
	public void PlasmaCostsEnergyByLevelAndWaitsForTheReload() {
		// The host runs 100 frames with plasma level 5 saved; 12 held frames of Fire1 must fire
		// only two shots.
		GameObject ship = Play.Host("Alice", 100, "level1=5");
		Hold("Fire1", 12);
		Assert.Equal(2, Play.Count("plasma(Clone)"));
		Assert.Equal(92.8f, ship.GetComponent<multiplayershoot>().energ.power, 3);
	}

	[Fact]
	public void TheLaserDrainsEnergyFieldsAndIsDrawnUntilReleased() {
		GameObject ship = Play.Host("Alice");
		// The turret bot sits 10 units ahead, and its energy field is the laser's target.
		energyfield field = Play.Spawn(Scenes.turretBot, 0, 10).GetComponent<mobhealth>().pole;
		LineRenderer line = Play.Child(ship, "laser").GetComponent<LineRenderer>();
		Hold("Fire2", 4);
		Assert.Equal(90f, field.power, 3);
		Assert.Equal(99.2f, ship.GetComponent<multiplayercontroller>().energ.power, 3);
		// While Fire2 is held the beam runs from z 1 to z 7.5, and one frame after release it
		// collapses onto its start point.
		Assert.Equal(new[] { new Vector3(0, 0, 1), new Vector3(0, 0, 7.5f) }, line.positions);
		Play.Frames(1);
		Assert.Equal(new[] { new Vector3(0, 0, 1), new Vector3(0, 0, 1) }, line.positions);
		Input.Hold("Fire2", true);
		Play.Frames(2);
		// Moving the field's bot 50 units aside takes it off the beam, which must then have no
		// length even though Fire2 is still held.
		field.transform.parent.position = new Vector3(50, 0, 10);
		Play.Frames(2);
		Assert.Equal(new[] { new Vector3(0, 0, 1), new Vector3(0, 0, 1) }, line.positions);
	}

	[Fact]
	public void MinesAreLaidBehindForEnergy() {
		GameObject ship = Play.Host("Alice");
		Hold("Fire3", 1);
		Transform mine = GameObject.Find("mine(Clone)").transform;
		// One frame of Fire3 lays one mine, and 10 frames later it sits at z -2.4.
		Assert.Equal(80.4f, ship.GetComponent<multiplayercontroller>().energ.power, 3);
		Play.Frames(10);
		Assert.Equal(-2.4f, mine.position.z, 3);
	}

	[Fact]
	public void TheSinglePlayerGunFiresOncePerPress() {
		Play.Start("single");
		Hold("Fire1", 5);
		Assert.Equal(1, Play.Count("bullet(Clone)"));
		// 2 + 3 * 0.28 = 2.84 is where the only bullet of the press must be after five held
		// frames.
		Assert.Equal(2f + 3 * 0.28f, GameObject.Find("bullet(Clone)").transform.position.z, 3);
	}
}
