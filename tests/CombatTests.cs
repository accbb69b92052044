using UnityEngine;
using Xunit;

/// <summary>Jobs 8 to 11: hits, shield energy, health and lives, mobs and area damage.</summary>
public class CombatTests {
	/// <summary>
	/// Reads the ship's multiplayercontroller.energ, so the tests check the same Energy object the
	/// controller uses rather than looking one up by type.
	/// </summary>
	static Energy Shield(GameObject ship) {
		return ship.GetComponent<multiplayercontroller>().energ;
	}

	/// <summary>
	/// Holds the button for exactly one frame. Input.NextFrame puts it in both down and held for
	/// that frame only, so GetButtonDown fires once. The button is then released, and the shot gets
	/// the given number of frames to fly and land.
	/// </summary>
	static void Fire(string button, int frames) {
		Input.Hold(button, true);
		Play.Frames(1);
		Input.Hold(button, false);
		Play.Frames(frames);
	}

	/// <summary>
	/// The money=7 given to Host ends at 17, so the kill pays 10. The first shot at full field only
	/// takes the field from 100 to 95 and leaves the mob's 5 health alone. Once the field is set to
	/// 29, the second shot reaches the mob. The plasma clones must all be gone by the end.
	/// </summary>
	[Fact]
	public void PlasmaDrainsAFieldAndThenPaysTheCostOfTheMobItKills() {
		Play.Host("Alice", 110, "money=7");
		mobhealth mob = Play.Spawn(Scenes.turretBot, 0, 10).GetComponent<mobhealth>();
		mob.health = 5;
		Fire("Fire1", 20);
		Assert.Equal(95f, mob.pole.power);
		Assert.Equal(5, mob.health);
		mob.pole.power = 29;
		Fire("Fire1", 20);
		Assert.Equal(0, mob.health);
		Assert.Equal(17, PlayerPrefs.GetInt("money"));
		Assert.NotNull(GameObject.Find("award text(Clone)"));
		Assert.Equal(0, Play.Count("plasma(Clone)"));
	}

	[Fact]
	public void KillingAnotherPlayersShipCountsAKillAnd30() {
		Play.Host("Alice");
		GameObject other = Play.Spawn(Scenes.ship, 0, 10);
		// Owner 2 makes the ship another peer's, so its death counts as a kill for this player.
		other.networkView.owner = 2;
		health life = other.GetComponent<health>();
		Play.Frames(1);
		life.hp = 1;
		Fire("Fire1", 25);
		Assert.Equal(0, life.hp);
		Assert.Equal(30, PlayerPrefs.GetInt("money"));
		Assert.True(Play.Shows("guitext kills: 1"));
	}

	[Fact]
	public void MinesDamageMobsAndShieldsByTheMinesLevel() {
		GameObject ship = Play.Host("Alice", 110, "mines=2");
		mobhealth mob = Play.Spawn(Scenes.turretBot, 0, 20).GetComponent<mobhealth>();
		Play.Spawn(Scenes.mine, 0, 20);
		Play.Spawn(Scenes.mine, 0, 1.2f);
		Play.Frames(1);
		// A mine sits on the turret and another next to the host ship, so one frame shows both
		// kinds of damage at mines level 2: the mob at -2 health, 10 money paid and 46 taken from
		// the shield.
		Assert.Equal(-2, mob.health);
		Assert.Equal(10, PlayerPrefs.GetInt("money"));
		Assert.Equal(100f - 46, Shield(ship).power, 3);
		Assert.Equal(0, Play.Count("mine(Clone)"));
	}

	[Fact]
	public void TurretBulletsAndAsteroidsTakeEnergyFromShieldsFieldsAndMobs() {
		GameObject ship = Play.Host("Alice");
		Play.Spawn(Scenes.turretBullet, 0, 1.2f);
		mobhealth mob = Play.Spawn(Scenes.turretBot, 50, 50).GetComponent<mobhealth>();
		Play.Frames(1);
		Play.Spawn(Scenes.asteroid, 50, 50);
		Play.Frames(1);
		Assert.Equal(85.4f, Shield(ship).power, 3);
		Assert.Equal(0, Play.Count("turret bullet(Clone)"));
		Assert.Equal(-5, mob.health);
		Assert.Equal(85f, mob.pole.power);
	}

	[Fact]
	public void SinglePlayerBulletsTakeHpFromWhatTheyHitAndShootTheTurretDownWithNoScriptThrowing() {
		Play.Start("single");
		health bot = Play.Find<health>("turret bot");
		string printed = Play.Printed(() => {
			Fire("Fire1", 80);
			Assert.Equal(2, bot.hp);
			Assert.Equal(0, Play.Count("bullet(Clone)"));
			for (int i = 0; i < 5; i++) Fire("Fire1", 21);
			Play.Frames(60);
			// A bare Collider on an object of scale 1 is a sphere of radius 0.5 with no body.
			// Placed at x 0.5 in the line of fire, the 40 frames of firing below must leave the
			// count of bullet clones where it was.
			new GameObject("rock").AddComponent<Collider>().transform.position = new Vector3(0.5f, 0, 10);
			int flying = Play.Count("bullet(Clone)");
			Fire("Fire1", 40);
			Assert.Equal(flying, Play.Count("bullet(Clone)"));
		});
		// The overloaded == reports the destroyed turret as null even though the C# reference is
		// still held.
		Assert.True(bot == null);
		Assert.Equal(1, Play.Count("explosion effect(Clone)"));
		// PlayerLoop.Invoke prints a thrown script error by its type name, which ends in Exception
		// for standard exception types, so the captured output must not contain that word.
		Assert.DoesNotContain("Exception", printed);
	}

	[Fact]
	public void TheShieldRechargesToAMaximumByLevelAndDropsBelow20() {
		GameObject ship = Play.Host("Alice", 110, "energylevel=2");
		Energy energy = Shield(ship);
		energy.power = 50;
		Play.Frames(1);
		// At energylevel 2 the shield gains 0.44 per frame: 50 becomes 50.44. Going from 50.44 to
		// the 120 cap takes about 159 frames, so 200 frames must end exactly at 120.
		Assert.Equal(50.44f, energy.power, 3);
		Play.Frames(200);
		Assert.Equal(120f, energy.power);
		energy.power = 15;
		Play.Frames(1);
		// Below 20 power the shield turns off, hides and shrinks to zero scale, and the ship's hp
		// reads 1. Back at 50, the hp is 900 again and the scale is 3.
		Assert.False(energy.shield);
		Assert.False(energy.renderer.enabled);
		Assert.Equal(Vector3.zero, energy.transform.localScale);
		Assert.Equal(1, ship.GetComponent<health>().hp);
		energy.power = 50;
		Play.Frames(1);
		Assert.Equal(900, ship.GetComponent<health>().hp);
		Assert.Equal(new Vector3(3, 3, 3), energy.transform.localScale);
	}

	[Fact]
	public void ADeadShipExplodesAndRespawnsWithALifeLessUntilTheLast() {
		GameObject ship = Play.Host("Alice");
		health life = ship.GetComponent<health>();
		ship.transform.position = new Vector3(5, 0, 5);
		Shield(ship).power = 40;
		life.hp = 0;
		Play.Frames(1);
		Assert.Equal(1, Play.Count("explosion(Clone)"));
		Assert.Equal(9, life.lives);
		// After one death the ship is back at the origin with 9 lives, 900 hp and a full shield.
		// With no lives left, the next death destroys the ship for good.
		Assert.Equal(Vector3.zero, ship.transform.position);
		Assert.Equal(100f, Shield(ship).power, 0);
		Assert.Equal(900, life.hp);
		Play.Frames(1);
		Assert.True(Play.Shows("textmesh lives (0.0, 1.0, 0.0): 9"));
		life.lives = 0;
		life.hp = 0;
		Play.Frames(1);
		Assert.True(ship == null);
	}

	[Fact]
	public void AnotherPeersDeadObjectTakesNoHpFromItsLink() {
		GameObject ship = Play.Host("Alice");
		health part = Play.Spawn(Scenes.ship, 0, 30).GetComponent<health>();
		part.networkView.owner = 2;
		part.player = false;
		part.afterdeath = true;
		part.damageafterdeath = ship.GetComponent<health>();
		Play.Frames(1);
		part.hp = 0;
		Play.Frames(1);
		Assert.Equal(900, ship.GetComponent<health>().hp);
	}

	[Fact]
	public void OfflineDeathReloadsTheLevelAndTheHudShowsHpAndKills() {
		Play.Start("single");
		GameObject ship = GameObject.Find("ship");
		Assert.True(Play.Shows("guitext hp: 900"));
		Play.Find<killcounter>("kills").kills = 2;
		Play.Frames(1);
		Assert.True(Play.Shows("guitext kills: 2"));
		ship.GetComponent<health>().hp = 0;
		// Two frames are needed: the death in the first frame leads to a level load, and
		// Application.FlushLoad kills the whole scene and builds a new one. The old ship then
		// compares equal to null, a new ship is found and the kill count starts again at 0.
		Play.Frames(2);
		Assert.True(ship == null);
		Assert.NotNull(GameObject.Find("ship"));
		Assert.True(Play.Shows("guitext kills: 0"));
	}

	[Fact]
	public void ADeadMobExplodesSinksAndLeavesTheList() {
		Play.Host("Alice");
		GameObject bot = Play.Spawn(Scenes.turretBot, 0, 30);
		Play.Frames(1);
		ObjectManager list = Play.Find<ObjectManager>("chatsystem(Clone)");
		Assert.Contains(bot, list.objects);
		bot.GetComponent<mobhealth>().health = 0;
		Play.Frames(1);
		// A dead mob is first moved up to y 300 and only destroyed in the following frame, and
		// with that it leaves the object list.
		Assert.Equal(300f, bot.transform.position.y);
		Assert.Equal(1, Play.Count("explosion(Clone)"));
		Play.Frames(1);
		Assert.True(bot == null);
		Assert.DoesNotContain(bot, list.objects);
	}

	[Fact]
	public void AWeakFieldIsDestroyed() {
		Play.Host("Alice");
		energyfield field = Play.Spawn(Scenes.turretBot, 0, 30).GetComponent<mobhealth>().pole;
		field.power = 29;
		Play.Frames(2);
		Assert.True(field == null);
		// The field reads as null through the overloaded ==, yet its members still work on the
		// held reference, so the test can still check that its collider was switched off.
		Assert.False(field.collider.enabled);
	}

	[Fact]
	public void AnExplosionHitsAMobsFieldOnceOrTheMobBehindAWeakField() {
		Play.Host("Alice");
		mobhealth mob = Play.Spawn(Scenes.turretBot, 0, 30).GetComponent<mobhealth>();
		Play.Frames(2);
		Play.Spawn(Scenes.explosion, 0, 31);
		Play.Frames(1);
		// One explosion takes 20 from a full field and leaves the mob's 10 health. With the field
		// at 10, the same 20 goes to the mob: 10 becomes -10.
		Assert.Equal(80f, mob.pole.power);
		Assert.Equal(10, mob.health);
		mob.pole.power = 10;
		Play.Spawn(Scenes.explosion, 0, 31);
		Play.Frames(1);
		Assert.Equal(-10, mob.health);
	}

	[Fact]
	public void AnExplosionTakesAShipsShieldOrItsHpOnceTheShieldIsWeak() {
		GameObject ship = Play.Host("Alice");
		Play.Spawn(Scenes.explosion, 1, 0);
		Play.Frames(1);
		Assert.Equal(80.4f, Shield(ship).power, 3);
		Shield(ship).power = 10;
		Play.Frames(1);
		Play.Spawn(Scenes.explosion, 1, 0);
		Play.Frames(1);
		// With the shield at 10, the explosion costs the ship a life: 9 lives left.
		Assert.Equal(9, ship.GetComponent<health>().lives);
	}
}
