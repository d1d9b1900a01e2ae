/*
 * Checks the moves and pickups of a run. Each test starts a run with the Runs helpers, puts the
 * prop under test in the hero's way or meets one the track lays, plays a few script lines, and
 * checks the game state and the stats. Stats ending in -SESSION count the current run from zero,
 * while the plain totals build on the save, including the starting 100 gems.
 */
using System;
using Facebook.Unity;
using GameAnalyticsSDK;
using UnityEngine;
using Xunit;

public class GameplayTests : GameTest
{
    static CharacterController Hero { get { return CharacterController.Instance; } }

    static int Stat(string name) { return StatsManager.GetStat(name); }

    [Fact]
    public void RunningAddsDistanceAndScoreTimesTheMultiplier()
    {
        // Set before the boot, so the run starts with a multiplier of 2.
        StatsManager.SetStat("ScoreMultiplier", 2);
        Runs.StartRun();
        Runs.Put("Soulgem");
        Play("wait 1");

        float distance = ForwardMovement.Instance.GetDistance();
        Assert.True(distance > 20);
        // The score must be twice the distance plus 5 to 6; at 25 units that is 60 to 62.
        Assert.InRange(ForwardMovement.Instance.Score, (distance + 5) * 2, (distance + 6) * 2);
        Runs.Put("Rock");
        Play("wait 1");
        // The rock ends the run, which stores TravelDistance within 10 units of the reading above.
        Assert.InRange(Stat("TravelDistance"), (int)distance, (int)distance + 10);
    }

    [Fact]
    public void SwipesMoveTheHeroBetweenLanes()
    {
        Runs.StartRun();
        Play("left", "wait 0.5");
        Assert.Equal(1, Hero.laneCursor);
        Assert.Equal(1, Stat("LeftSwipes"));
        // One lane is about 60 degrees round the tube, so a left strafe turns the laner to 50–60
        // degrees and a right strafe back to 0–10.
        Assert.InRange(Hero.laner.transform.localEulerAngles.z, 50f, 60f);

        Play("right", "wait 0.5");
        Assert.Equal(0, Hero.laneCursor);
        Assert.Equal(1, Stat("RightSwipes"));
        Assert.InRange(Hero.laner.transform.localEulerAngles.z, 0f, 10f);
    }

    [Fact]
    public void AJumpInTheFarLaneLandsAndASwipeDownSlamsBack()
    {
        Runs.StartRun();
        CollisionManager.instance.SetGodModeStatus(true); // whatever the first chunk lays in that lane
        // Three lefts put the hero in lane 3, across the tube, before the jump.
        Play("left", "wait 0.3", "left", "wait 0.3", "left", "wait 0.3", "up");
        Assert.Equal(3, Hero.laneCursor);
        Assert.Equal(CharacterController.STATE_JUMPING, Hero.CurrentCharacterState.GetType().Name);
        Assert.Equal(1, Stat("Jumps"));
        Play("wait 1");
        Assert.Equal(CharacterController.STATE_RUNNING, Hero.CurrentCharacterState.GetType().Name);
        Assert.Equal(Hero.defaultPlayerModelY, HeroManager.Instance.charactersHolder.transform.localPosition.y);

        // A down swipe in mid-jump switches to the slam state, which is back to running within
        // half a second.
        Play("up", "wait 0.2", "down");
        Assert.Equal(CharacterController.STATE_JUMPING_DOWN, Hero.CurrentCharacterState.GetType().Name);
        Play("wait 0.5");
        Assert.Equal(CharacterController.STATE_RUNNING, Hero.CurrentCharacterState.GetType().Name);
    }

    [Fact]
    public void SwipingDownShieldsFromACastersBoltOnTheTrack()
    {
        Runs.StartRun();
        // Meets a projectile the track lays, 5 units ahead in the hero's lane.
        Runs.Meet(c => c.CompareTag("Projectile"), 5f);
        Play("down", "wait 0.3");

        Assert.Equal(1, Stat("ProjectileBlocks"));
        // The down swipe counts as a block, not as a weapon swing.
        Assert.Equal(0, Stat("WeaponSwings"));
    }

    [Fact]
    public void TwoQuickKillsPayADoubleKill()
    {
        Runs.StartRun();
        // Pooled, so the mob is placed the way the game places mobs. Four units ahead gives the
        // down swipe time to kill it.
        Runs.Put("Draughool", 4, true);
        Play("down", "wait 0.7");
        // The second kill follows within about a second, which counts as a double kill.
        Runs.Put("Draughool", 4, true);
        Play("down", "wait 0.3");

        Assert.Equal(2, Stat("EnemiesKilled"));
        Assert.Equal(1, Stat("ComboDouble"));
        Assert.True(Stat("Soulgems-SESSION") >= 5);
    }

    [Fact]
    public void WithoutAnAttackTheEnemyKills()
    {
        // GameplayTests has no constructor that clears events, so the list is cleared here before
        // the death event is looked for.
        GameAnalytics.EventsForTest.Clear();
        Runs.StartRun();
        // Placed right on the hero with no swipe, the mob kills him within two frames.
        Runs.Put("Draughool", 0, true);
        Play("", "");

        Assert.IsType<EndGameDelayState>(State);
        Assert.Equal(1, Stat("DeathsEnemy"));
        Assert.Contains(GameAnalytics.EventsForTest, e => e.StartsWith("design:death:") && e.Contains(":mobile:Draughool"));
    }

    [Fact]
    public void TappingRaisesTheShieldAgainstAProjectileAhead()
    {
        Runs.StartRun();
        Runs.Put("Bolt", 3);
        Play("tap", "wait 0.3");

        Assert.IsType<GameRunningState>(State);
        Assert.Equal(1, Stat("ProjectileBlocks"));
    }

    [Fact]
    public void FallingIntoAHoleEndsTheRun()
    {
        Runs.StartRun();
        Runs.Put("FallHole");
        Play("", "");

        Assert.Equal(CharacterController.STATE_FALL, Hero.CurrentCharacterState.GetType().Name);
        Assert.IsType<EndGameDelayState>(State);
    }

    [Fact]
    public void ObstaclesDoNotKillInsideASafeZone()
    {
        Runs.StartRun();
        // Each marker is followed by two frames so the hero passes it before the wall is placed.
        Runs.Put("SafeZoneStart");
        Play("", "");
        Runs.Put("Wall");
        Play("wait 0.2");
        Assert.IsType<GameRunningState>(State);

        Runs.Put("SafeZoneEnd");
        Play("", "");
        Runs.Put("Wall");
        Play("", "");
        Assert.IsType<EndGameDelayState>(State);
    }

    [Fact]
    public void SteppingOnATrapPlateCountsIt()
    {
        Runs.StartRun();
        Runs.Put("SpikeTrap", 4);
        Play("wait 0.1");

        Assert.Equal(1, Stat("TrapsTriggered"));
    }

    [Fact]
    public void AWeaponPerkPaysAfterItsStreak()
    {
        // Equips the axe, by the StableHashCode of its id, before the boot.
        StatsManager.SetStat("CurrentWeaponSven", "SI_SVEN_AXE".StableHashCode());
        Runs.StartRun();
        Play("down", "wait 0.5");
        // Gems picked up on the track are subtracted, so the difference shows only the perk's
        // payment.
        int gems = Stat("Soulgems") - Stat("SoulgemsCollected");
        // Three jumps complete the streak, and the perk pays 5 gems.
        for (int i = 0; i < 3; i++) Play("up", "wait 0.8");

        Assert.Equal(3, Stat("Jumps"));
        Assert.Equal(gems + 5, Stat("Soulgems") - Stat("SoulgemsCollected"));
    }

    [Fact]
    public void ChoosingAHeroAppliesTheDropModifiersOfItsShield()
    {
        Runs.ToMenu();
        // At the menu a left swipe selects SI_ASTRID, whose shield adds L_SILVER_GEMS; swiping
        // back removes the modifier.
        Play("left", "wait 1");

        Assert.Equal("SI_ASTRID".StableHashCode(), Stat("CurrentHero"));
        Assert.True(RewardManager.Instance.DropModifiers.ContainsKey("L_SILVER_GEMS"));
        Play("right", "wait 1");
        Assert.False(RewardManager.Instance.DropModifiers.ContainsKey("L_SILVER_GEMS"));
    }

    [Fact]
    public void JumpingOverTheRockOfASecretSpotGivesItsReward()
    {
        Runs.StartRun();
        Runs.Meet(c => c.GetComponent<SecretTrigger>(), 6f);
        int gems = Stat("Soulgems-SESSION"), runes = Stat("Runes-SESSION");
        Play("up", "wait 0.3");

        Assert.IsType<GameRunningState>(State);
        Assert.Equal(1, Stat("SecretSpots"));
        // The secret spot pays either at least 25 gems or at least 2 runes.
        Assert.True(Stat("Soulgems-SESSION") >= gems + 25 || Stat("Runes-SESSION") >= runes + 2);
    }

    [Fact]
    public void SignedInARunPassesTheFriendsScores()
    {
        // One friend's score of 40 is one a two-second run passes, and the other's 100000 is not.
        FB.SignInForTest("me", "Me", "user_friends", "publish_actions");
        FB.AddFriendForTest("f1", "Freya Olsen", 40);
        FB.AddFriendForTest("f2", "Bo Lind", 100000);
        string log;
        // The finally signs out even if the run throws, so later tests start signed out.
        try { log = Log(() => { Runs.StartRun(); Play("wait 2"); }); }
        finally { FB.SignInForTest(null, null); }

        Assert.Contains("You beat Freya\n (40)", log);
        Assert.DoesNotContain("You beat Bo", log);
    }

    [Fact]
    public void CollectingAGemAddsItToTheGemStats()
    {
        Runs.StartRun();
        Runs.Put("Soulgem");
        Play("", "");

        // 101 is the starting 100 plus the collected gem.
        Assert.Equal(101, Stat("Soulgems"));
        Assert.Equal(1, Stat("SoulgemsCollected"));
        Assert.Equal(1, Stat("GatheredSoulgems"));
    }

    [Theory]
    [InlineData("Rune", "Runes", "RunesCollected")]
    [InlineData("SilverChest", "SilverChests", "SilverChestsCollected")]
    [InlineData("GoldChest", "GoldChests", "GoldChestsCollected")]
    [InlineData("PotionCollectable", "Potions", "Potions")]
    [InlineData("WinterToken", "WE_WinterToken", "WE_WinterToken")]
    public void CollectingAnItemCountsItInItsStats(string prop, string stat, string collected)
    {
        // Read before the boot, so a stat that starts above zero is allowed for.
        int before = Stat(stat);
        Runs.StartRun();
        Runs.Put(prop);
        Play("", "");

        Assert.Equal(before + 1, Stat(stat));
        Assert.Equal(1, Stat(stat + "-SESSION"));
        // For PotionCollectable the total and the collected count are the same stat.
        Assert.Equal(1, Stat(collected));
    }

    [Fact]
    public void TheRunMapsPlaceSoulPacksAndCraterChests()
    {
        Runs.StartRun();
        CollisionManager.instance.SetGodModeStatus(true);
        // By 45 units the first maps must have laid a soul pack and a crater silver chest.
        Runs.RunTo(45);

        Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<SoulPackCollectable>());
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<ChestCollectable>(), c => c.name.StartsWith("SilverChestCrater"));
    }

    [Fact]
    public void TheMagnetPullsInNearbyGems()
    {
        Runs.StartRun();
        Runs.Put("MagnetPowerUp");
        Play("", "");
        Assert.True(Hero.HasActive("Magnet"));
        Assert.Equal(1, Stat("PowerupsCollected"));

        Transform body = CollisionManager.instance.transform;
        // The gem is placed 4 units to the side of the collision body, out of the hero's path, so
        // only the magnet can bring it in.
        InstanceManager.Instance.SpawnPropInstance("Soulgem".StableHashCode(), body.position + body.right * 4, body.rotation);
        Play("wait 0.5");
        Assert.Equal(1, Stat("MagnetizedSoulgems"));
        Assert.Equal(1, Stat("Soulgems-SESSION"));
    }

    [Fact]
    public void WingsFlyTiltSteersAndTheHeroLandsOnALane()
    {
        Runs.StartRun();
        Runs.Put("FlyPowerUp");
        Play("", "", "wait 1");
        Assert.Equal(CharacterController.STATE_FLYING, Hero.CurrentCharacterState.GetType().Name);
        Assert.True(Hero.height.transform.localPosition.y > 5);

        // Tilting for a second steers the flying hero between 30 and 180 degrees round the tube.
        Play("tilt -0.5", "wait 1", "tilt 0");
        float tilted = Hero.laner.transform.localEulerAngles.z;
        Assert.InRange(tilted, 30f, 180f);

        for (int i = 0; i < 300 && Hero.HasState(CharacterController.STATE_FLYING); i++) Play("");
        Assert.Equal(CharacterController.STATE_RUNNING, Hero.CurrentCharacterState.GetType().Name);
        // He lands on the lane nearest the tilt: 110 / 60 = 1.83 rounds to lane 2, and % 6 turns a
        // full 360 degrees back into lane 0.
        Assert.Equal((int)Math.Round(tilted / 60f) % 6, Hero.laneCursor);
        int gems = Stat("SoulgemsCollected");
        // A gem placed on the hero is collected, which shows he is running on a lane again.
        Runs.Put("Soulgem");
        Play("", "");
        Assert.True(Stat("SoulgemsCollected") > gems);
    }

    [Fact]
    public void TheGemMultiplierDoublesGemsWhileItLasts()
    {
        Runs.StartRun();
        Runs.Put("MultiplierPowerUp");
        Play("", "");
        Runs.Put("Soulgem");
        Play("", "");

        Assert.True(Hero.HasActive("Multiplier"));
        // While the multiplier is active, one gem counts as two.
        Assert.Equal(2, Stat("Soulgems-SESSION"));
        Assert.Equal(1, Stat("GemMultipliers"));
    }

    [Fact]
    public void ADoubleTapDrinksAPotionThatAbsorbsOneHit()
    {
        StatsManager.SetStat("Potions", 1);
        Runs.StartRun();
        Play("doubletap");
        Assert.True(Hero.HasActive("Berserk"));
        Assert.Equal(0, Stat("Potions"));
        Assert.Equal(1, Stat("PotionsUsed"));

        // The Berserk potion absorbs the first rock and counts it under BerserksEnvironmentNature.
        // A second rock a second later ends the run.
        Runs.Put("Rock");
        Play("", "");
        Assert.IsType<GameRunningState>(State);
        Assert.Equal(1, Stat("BerserksEnvironmentNature"));
        Play("wait 1");
        Runs.Put("Rock");
        Play("", "");
        Assert.IsType<EndGameDelayState>(State);
    }

    [Fact]
    public void ADoubleTapWithoutPotionsDoesNothing()
    {
        StatsManager.SetStat("Potions", 0);
        Runs.StartRun();
        Play("doubletap");

        Assert.False(Hero.HasActive("Berserk"));
        Assert.Equal(0, Stat("PotionsUsed"));
    }
}
