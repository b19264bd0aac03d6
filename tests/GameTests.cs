using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Extensions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test opens a scene through the example's host, as the game starts, and steps its loop.
public class GameTests
{
    static void Run(float seconds)
    {
        for (int i = (int)Math.Round(seconds / 0.02f); i > 0; i--)
            Host.Step(0.02f);
    }

    static void Load(int scene)
    {
        Host.Setup();
        SceneManager.LoadScene(scene);
        Run(0.04f);
    }

    static T Find<T>(string tag = "Untagged", int index = 0)
    {
        return GameObject.FindGameObjectsWithTag(tag).Select(g => g.GetComponent<T>()).Where(c => c != null).ElementAt(index);
    }

    static PlayersMovement Player(int index) { return Find<PlayersMovement>("Player", index); }

    static PlayersMovement InFront(PlayersMovement of, PlayersMovement other, float distance)
    {
        other.transform.position = of.transform.position + of.transform.forward * distance;
        return other;
    }

    static void Kill(Creature creature)
    {
        creature.ChangeStat(StatType.Health, -100);
        Run(1.1f);
    }

    static void Hold(string axis, float seconds)
    {
        Input.Set(axis, 1);
        Run(seconds);
        Input.Set(axis, 0);
    }

    [Fact]
    public void SplashGivesWayToTheMenuAfterSevenSeconds()
    {
        Load(0);
        Run(6.9f);
        Assert.Equal(0, SceneManager.activeScene);
        Run(0.2f);
        Assert.Equal(1, SceneManager.activeScene);
    }

    [Fact]
    public void MenuPlayOpensTheLevelAndQuitStopsTheLoop()
    {
        Load(1);
        Find<MainMenu>().gameObject.SendMessage("Play");
        Run(0.02f);
        Assert.Equal(2, SceneManager.activeScene);
        Load(1);
        Find<MainMenu>().gameObject.SendMessage("Quit");
        Run(0.02f);
        Assert.False(EngineLoop.running);
        EngineLoop.running = true;
    }

    [Fact]
    public void WorldIsGeneratedOnTheTerrainAwayFromTheHomeBaseWithFruitsOnlyWhenAsked()
    {
        Load(2);
        TileSystem tiles = Find<TileSystem>();
        Terrain terrain = tiles.GameTerrain;
        Vector3 home = tiles.HomeBase.transform.position;
        Assert.Equal(terrain.SampleHeight(home), home.y, 1);
        Assert.NotEmpty(tiles.SpawnedObjects);
        Assert.Contains(tiles.SpawnedObjects, item => item.tag == "TerrainItem");
        foreach (GameObject item in tiles.SpawnedObjects)
        {
            Vector3 p = item.transform.position;
            Assert.Equal(terrain.SampleHeight(p), p.y, 3);
            Assert.True(Vector2.Distance(new Vector2(p.x, p.z), new Vector2(home.x, home.z)) >= tiles.NoTreeRange);
        }
        tiles.ClearWorld = 10001;
        Run(0.02f);
        Assert.Empty(tiles.SpawnedObjects);
        Assert.Empty(GameObject.FindGameObjectsWithTag("TerrainItem"));

        tiles.SpawnFruits = false;
        tiles.SpawnChance = 1;
        tiles.GenerateWorld = true;
        Run(0.02f);
        Assert.NotEmpty(tiles.SpawnedObjects);
        Assert.DoesNotContain(tiles.SpawnedObjects, item => item.tag == "TerrainItem");
    }

    [Fact]
    public void FlattenAreaFlattensAroundTheHomeBase()
    {
        Load(2);
        HomeBase home = Find<HomeBase>();
        home.GameTerrain.GetComponent<RandomTerrain>().GenerateTerrain(home.GameTerrain, 8, 1, 1);
        float before = Roughness(home);
        home.FlattenArea = true;
        Run(0.02f);
        Assert.True(Roughness(home) < before / 2);
    }

    // SetupBase levels a patch whose middle lies 11 samples east and 21 south of the base.
    static float Roughness(HomeBase home)
    {
        Terrain terrain = home.GameTerrain;
        Vector3 middle = home.transform.position + new Vector3(11, 0, -21) * (terrain.terrainData.size.x / terrain.terrainData.heightmapWidth);
        float sum = 0;
        for (int x = -5; x <= 5; x++)
            for (int z = -5; z <= 5; z++)
                sum += Math.Abs(terrain.SampleHeight(middle + new Vector3(x, 0, z)) - terrain.SampleHeight(middle));
        return sum;
    }

    [Fact]
    public void StickMovesThePlayerRelativeToItsCameraWithTheHop()
    {
        Load(2);
        Run(0.5f);
        PlayersMovement player = Player(0);
        Vector3 start = player.transform.position;
        Vector3 right = player.GetComponent<GamePadCController>().MyCamera.transform.TransformDirection(Vector3.right);
        Hold("Horiz1", 1);
        Vector3 moved = Vector3.Normalize(player.transform.position - start);
        Assert.True(moved.x * right.x + moved.z * right.z > 0.9f);
        Assert.True(moved.x * player.transform.forward.x + moved.z * player.transform.forward.z > 0.7f);
        Assert.Contains(player.GetComponentInChildren<AudioSource>().played, clip => clip.name == "Slide");
    }

    [Fact]
    public void AttackButtonSwingsAndEnoughHitsKill()
    {
        Load(2);
        PlayersMovement target = InFront(Player(0), Player(1), 1.5f);
        Input.Set("BasicAttack1", 1);
        for (int i = 0; i < 300 && target.GetStat(StatType.Health) > 0; i++)
            Host.Step(0.02f);
        Input.Set("BasicAttack1", 0);
        Assert.Equal(SlimeState.Dying, target.myController.State);
    }

    [Fact]
    public void OneSwingHurtsOneOtherCreatureOnce()
    {
        Load(2);
        PlayersMovement attacker = Player(0), first = InFront(attacker, Player(1), 1.5f), second = InFront(attacker, Player(2), 1.7f);
        Hold("BasicAttack1", 0.1f);
        Run(0.5f);
        Assert.Equal(28, first.GetStat(StatType.Health) + second.GetStat(StatType.Health) + attacker.GetStat(StatType.Health));
    }

    class Counted : Creature
    {
        public int deaths;
        public override void Death() { deaths++; }
    }

    [Fact]
    public void DeathRunsOnceAtOrBelowZeroHealth()
    {
        Counted creature = new GameObject("Counted").AddComponent<Counted>();
        creature.ChangeStat(StatType.Health, -9);
        Assert.Equal(0, creature.deaths);
        creature.ChangeStat(StatType.Health, -1);
        creature.ChangeStat(StatType.Health, -1);
        Assert.Equal(1, creature.deaths);
    }

    [Fact]
    public void FuseTakesInTheNearestWildSlimeAndComesBack()
    {
        Load(2);
        PlayersMovement player = Player(0), slime = Find<PlayersMovement>("Slime");
        slime.transform.position = player.transform.position + Vector3.right;
        Hold("FuzeInput1", 0.1f);
        Run(0.6f);
        Assert.True(slime == null);
        Assert.Equal(14, player.GetStat(StatType.Health));
        Hold("FuzeInput1", 0.1f);
        Run(0.6f);
        Assert.Equal(14, player.GetStat(StatType.Health));
        Assert.Equal(2, player.GetComponentInChildren<AudioSource>().played.Count(clip => clip.name == "Fusion"));
        Assert.True(player.fuzeTriggerable);
    }

    [Fact]
    public void DyingCreaturesShrinkAndGoAndADenTakesItsSlimes()
    {
        Load(2);
        Creature[] dying = { Player(0), Find<PlayersMovement>("Robot"), Find<PlayersMovement>("Slime") };
        foreach (Creature creature in dying)
            creature.ChangeStat(StatType.Health, -100);
        Run(0.5f);
        Assert.All(dying, creature => Assert.True(creature.transform.localScale.x < 0.5f));
        Run(0.6f);
        Assert.All(dying, creature => Assert.True(creature == null));

        SlimeDenCreature den = Find<SlimeDenCreature>("SlimeDen");
        PlayersMovement slime = Find<PlayersMovement>("Slime");
        GameObject queen = den.Queen;
        Kill(den);
        Assert.True(queen == null && slime == null);
    }

    static string[] Rects()
    {
        return GameObject.FindGameObjectsWithTag("Player").Select(p => p.GetComponent<GamePadCController>().MyCamera.rect)
            .Select(r => r.x + " " + r.y + " " + r.width + " " + r.height).ToArray();
    }

    [Fact]
    public void CamerasShareTheScreenAmongTheLivingPlayers()
    {
        Load(2);
        string[] quarters = { "0 0.5 0.5 0.5", "0.5 0.5 0.5 0.5", "0 0 0.5 0.5", "0.5 0 0.5 0.5" };
        Assert.Equal(quarters, Rects());
        Kill(Player(3));
        Assert.Equal(quarters.Take(3), Rects());
        Kill(Player(2));
        Assert.Equal(new[] { "0 0 0.5 1", "0.5 0 0.5 1" }, Rects());
        Kill(Player(1));
        Assert.Equal(new[] { "0 0 1 1" }, Rects());
    }

    [Fact]
    public void PlayerCameraOrbitsItsPlayerWithItsPitchClamped()
    {
        Load(2);
        SmoothFollow follow = Find<SmoothFollow>();
        Hold("RX1", 0.5f);
        Run(1);
        Vector3 offset = Vector3.Normalize(follow.transform.position - follow.target.position);
        Vector3 expected = Quaternion.Euler(follow.WantedRotationAngleX, follow.WantedRotationAngleY, 0) * Vector3.forward;
        Assert.NotEqual(0, follow.WantedRotationAngleY);
        Assert.True(Vector3.Distance(offset, expected) < 0.05f);

        Hold("RY1", 2);
        Assert.Equal(-70, follow.WantedRotationAngleX);
        Input.Set("RY1", -1);
        Run(2);
        Input.Set("RY1", 0);
        Assert.Equal(-5, follow.WantedRotationAngleX);
    }

    [Fact]
    public void SharedCameraFramesEveryPlayer()
    {
        Load(2);
        Player(0).transform.position = new Vector3(-20, 0, 0);
        Run(0.1f);
        SphereCollider area = Find<MultiFollowCamera>().WatchArea;
        foreach (GameObject player in GameObject.FindGameObjectsWithTag("Player"))
            Assert.True(Vector3.Distance(player.transform.position, area.transform.position) <= area.radius);
        Assert.True(Find<MultiFollowCamera>().transform.position.x < 0);
        foreach (GameObject player in GameObject.FindGameObjectsWithTag("Player").Skip(1))
            player.GetComponent<Creature>().ChangeStat(StatType.Health, -100);
        Run(1.1f);
        Assert.Equal(Player(0).transform.position, area.transform.position);
    }

    [Fact]
    public void WildSlimeWaitsThenHopsAroundItsDenWithPauses()
    {
        Load(2);
        SlimeAiCController slime = Find<SlimeAiCController>("Slime");
        Vector3 den = PondSlimeSpawner.GetHomeDen(), start = slime.transform.position;
        Run(4.8f);
        Assert.Equal(start.x, slime.transform.position.x);
        for (int i = 0; i < 2500 && slime.delay <= 0; i++)
            Host.Step(0.02f);
        Assert.InRange(slime.delay, 1, 2);
        Vector2 reached = slime.currentTarget;
        Assert.True(Vector2.Distance(reached, new Vector2(slime.transform.position.x, slime.transform.position.z)) < 1);
        Run(slime.delay - 0.1f);
        Assert.Equal(reached, slime.currentTarget);
        Run(0.2f);
        Vector2 next = slime.currentTarget - new Vector2(den.x, den.z);
        Assert.True(next.magnitude >= 11 && Math.Abs(next.x) <= 15 && Math.Abs(next.y) <= 15);
        slime.aoeOffset = 5;
        Assert.True(System.Threading.Tasks.Task.Run(slime.Start).Wait(2000));
    }

    [Fact]
    public void RobotSeeksTheClosestAttacksAndGivesUp()
    {
        Load(2);
        RobotAiCController robot = Find<RobotAiCController>("Robot");
        robot.AttackPauseTime = robot.AttackLurchTime = 0.05f;
        Player(0).transform.position = robot.transform.position + new Vector3(6, 0, 0);
        Player(1).transform.position = robot.transform.position + new Vector3(-8, 0, 0);
        Run(0.5f);
        Assert.True(robot.transform.forward.x > 0.3f);
        InFront(robot.myCreature as PlayersMovement, Player(0), 1);
        List<AIState> seen = new List<AIState>();
        for (int i = 0; i < 50; i++)
        {
            Thread.Sleep(5);
            Host.Step(0.02f);
            seen.Add(robot.State);
        }
        Assert.Contains(AIState.Seeking, seen.SkipWhile(state => state != AIState.Attacking));
        Player(0).transform.position = Player(1).transform.position = new Vector3(-100, 0, -100);
        Run(0.1f);
        Assert.Equal(AIState.Wandering, robot.State);
        Player(0).transform.position = robot.transform.position + new Vector3(6, 0, 0);
        Run(0.1f);
        UnityEngine.Object.Destroy(Player(0).gameObject);
        Run(0.1f);
        Assert.Equal(AIState.Wandering, robot.State);
    }

    [Fact]
    public void RobotHeadsNearTheDenByChance()
    {
        Host.Setup();
        SceneManager.LoadScene(2);
        Host.Step(0.02f);
        PlayersMovement robot = Find<PlayersMovement>("Robot");
        robot.SightRadius = 2;
        robot.GetComponent<RobotAiCController>().ChanceToSeekBase = 1;
        float before = Vector3.Distance(robot.transform.position, PondSlimeSpawner.GetHomeDen());
        Run(4);
        Assert.True(Vector3.Distance(robot.transform.position, PondSlimeSpawner.GetHomeDen()) < before - 10);
    }

    [Fact]
    public void AnimationEventsPlaySoundsSwitchBoxesAndRearm()
    {
        Load(2);
        Run(0.5f);
        PlayersMovement player = Player(0);
        GameObject model = player.GetComponentInChildren<Animator>().gameObject;
        Assert.True(model.GetComponent<Animator>().GetBool("Spawned"));
        player.hitTriggerable = player.movementTriggerable = player.fuzeTriggerable = false;
        foreach (string e in new[] { "PlaySplat", "EnableAttackCollider", "SetHitTrigger", "SetMovementTriggerable", "SetFuseTrigger" })
            model.SendMessage(e);
        Assert.Equal("Splat", model.GetComponent<AudioSource>().played.Last().name);
        Assert.Contains(model.GetComponent<SlimeAnimatorEvents>().attackBox, GameObject.FindGameObjectsWithTag("Untagged"));
        Assert.True(player.hitTriggerable && player.movementTriggerable && player.fuzeTriggerable);
        model.SendMessage("ForcedDeath");
        Run(0.02f);
        Assert.True(player == null);
    }

    [Fact]
    public void SceneIsWiredInAwakeBeforeItPlays()
    {
        Load(2);
        foreach (GameObject go in new[] { "Player", "Slime", "Robot" }.SelectMany(GameObject.FindGameObjectsWithTag))
        {
            PlayersMovement creature = go.GetComponent<PlayersMovement>();
            Assert.Same(creature, creature.myController.myCreature);
            Assert.DoesNotContain(creature.fusingController, GameObject.FindGameObjectsWithTag("Untagged"));
        }
        Assert.Same(Player(0).transform, Find<SmoothFollow>().transform.parent);
    }

    [Fact]
    public void KeyboardMoverMovesItsObject()
    {
        Load(2);
        Transform mover = Find<TestPlayerInput>().transform;
        Vector3 start = mover.position;
        Input.Set(KeyCode.W, true);
        Run(1);
        Input.Set(KeyCode.W, false);
        Assert.Equal(start.z + 10, mover.position.z, 2);
    }

    [Fact]
    public void RandomHelpersStayInRangeAndPickFromTheSequence()
    {
        int[] items = { 1, 2, 3 };
        for (int i = 0; i < 100; i++)
        {
            Vector3 v = StaticRandom.RandV3(1, 0, 2);
            Assert.True(Math.Abs(v.x) <= 1 && v.y == 0 && Math.Abs(v.z) <= 2);
            Assert.Contains(items.Random(), items);
        }
    }
}
