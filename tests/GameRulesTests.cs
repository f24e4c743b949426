/*
 * Tests game rules without GameRun: arc filling of the level circle, jump height and timing in a
 * small scene running the game's jump and physics systems, swap-removal in component storage, and
 * clamping of level indices. JumpWorld steps the engine clock and the scene together at 60 frames
 * a second.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class GameRulesTests
{
    private const float FULL_CIRCLE = Mathf.PI * 2f;

    /// <summary>
    /// Runs once, before the first test here, so the file reader is registered before game data is
    /// read.
    /// </summary>
    static GameRulesTests()
    {
        FileService.AddFileReader(new PsdkFileReader());
    }

    [Fact]
    public void FillMergesArcsWrapsAtTwoPiAndCompletesOnce()
    {
        var progress = new LevelProgress();
        var completions = new List<int>();
        progress.OnComplete += completions.Add;

        // The arc 1..2 covers 1/2π of the circle.
        progress.Fill(1f, 2f);
        Assert.Equal(1f / FULL_CIRCLE, progress.TotalFillPercentage, 4);

        // An end below the start wraps past 2π: the fill splits into 0..0.5 and 6..2π, and the
        // arcs stay sorted by start.
        progress.Fill(6f, 0.5f);
        Assert.Equal(new[] { new Vector2(0f, 0.5f), new Vector2(1f, 2f), new Vector2(6f, FULL_CIRCLE) }, progress.Arcs);

        // 0.5..1 bridges 0..0.5 and 1..2 into 0..2, and 1.5..1.5 adds nothing, leaving two arcs:
        // (2 + 2π − 6)/2π ≈ 0.363.
        progress.Fill(0.5f, 1f);
        progress.Fill(1.5f, 1.5f);
        Assert.Equal(2, progress.Arcs.Count);
        Assert.Equal((2f + FULL_CIRCLE - 6f) / FULL_CIRCLE, progress.TotalFillPercentage, 4);
        Assert.Empty(completions);

        // 2..6 closes the last gap; the later 3..4 on a full circle fires no second completion.
        progress.Fill(2f, 6f);
        progress.Fill(3f, 4f);
        Assert.Equal(1f, progress.TotalFillPercentage);
        Assert.Single(completions);

        progress.Reset();
        Assert.Equal(0f, progress.TotalFillPercentage);
        Assert.Empty(progress.Arcs);
    }

    [Fact]
    public void AJumpPeaksAtItsHeightUnderRaiseGravityAndFallsUnderFallGravity()
    {
        // Rising 1 in 0.5 s takes off at 2·1/0.5 = 4 and slows at 4/0.5 = 8; landing in 0.25 s
        // needs a fall gravity of 2·1/0.25² = 32. The termination velocity of 100 is far above the
        // takeoff speed of 4.
        var jump = new Jump { timeToApex = 0.5f, timeToGround = 0.25f, maxHeight = 1f, terminationVelocity = 100f };
        var world = new JumpWorld(jump);
        world.Request(JumpInfo.IsTriggered);

        float maxHeight = 0f;
        int apexFrame = 0;
        int landingFrame = 0;
        for (int frame = 1; frame <= 120 && landingFrame == 0; frame++)
        {
            world.RunFrame();
            if (world.Height > maxHeight)
            {
                maxHeight = world.Height;
                apexFrame = frame;
            }

            if (world.Groundings > 0)
            {
                landingFrame = frame;
            }
        }

        Assert.Equal(1, world.Jumps);
        Assert.Equal(1f, maxHeight, 1);
        // 0.5 s at 1/60 s a frame is frame 30, and 0.25 s more is 15 frames; the ranges allow two
        // or three either way.
        Assert.InRange(apexFrame, 28, 32);
        Assert.InRange(landingFrame - apexFrame, 14, 18);
    }

    [Fact]
    public void LettingGoCutsARisingJumpAndAHeldRequestJumpsAgainOnlyAfterTheDelay()
    {
        var jump = new Jump { timeToApex = 0.5f, timeToGround = 0.5f, maxHeight = 1f, terminationVelocity = 1f, jumpDelayInterval = 0.5f };
        var world = new JumpWorld(jump);
        // A held request, let go after one frame while the jump is still rising.
        world.Request(JumpInfo.IsRequested);
        world.RunFrame();
        world.Release();

        float maxHeight = 0f;
        while (world.Groundings == 0)
        {
            world.RunFrame();
            maxHeight = Mathf.Max(maxHeight, world.Height);
        }

        // One frame at 4 units/s, then cut to 1 unit/s under a raise gravity of 8: about 0.07 + 0.06
        // instead of 1.
        Assert.InRange(maxHeight, 0.1f, 0.2f);

        world.Request(JumpInfo.IsRequested);
        // The delay of 0.5 s is 30 frames, so 25 frames of holding bring no second jump and 35 do.
        for (int frame = 0; frame < 25; frame++)
        {
            world.RunFrame();
        }

        Assert.Equal(1, world.Jumps);
        for (int frame = 0; frame < 10; frame++)
        {
            world.RunFrame();
        }

        Assert.Equal(2, world.Jumps);
    }

    [Fact]
    public void DestroyingAComponentMovesTheLastSlotIntoTheFreedOne()
    {
        var scene = new Scene();
        var positions = new PositionComponent(scene);
        var colliders = new ColliderComponent(scene);
        scene.AddComponent(positions);
        scene.AddComponent(colliders);
        var entities = new List<Entity>();
        for (int i = 0; i < 3; i++)
        {
            Entity entity = EntityUtils.CreateEntityWithComponents(scene, typeof(PositionComponent), typeof(ColliderComponent));
            positions.mPositions[positions.GetComponentIndex(entity).Id] = new Vector2(i, i);
            colliders.mContacts[colliders.GetComponentIndex(entity).Id][entity] = i;
            entities.Add(entity);
        }

        // Destroying the entity in slot 0 moves the last slot, entity 2's, into it in both
        // components, data and owner alike; entity 1 stays in slot 1.
        scene.GetEntityManager().DestroyEntity(entities[0]);

        Assert.Equal(2, positions.GetComponentCount().Id);
        Assert.False(positions.GetComponentIndexOptional(entities[0]).IsValid());
        Assert.Equal(0, positions.GetComponentIndex(entities[2]).Id);
        Assert.Equal(entities[2], positions.GetOwner(new PositionComponent.Index(0)));
        Assert.Equal(new Vector2(2f, 2f), positions.mPositions[0]);
        Assert.Equal(2, colliders.mContacts[colliders.GetComponentIndex(entities[2]).Id][entities[2]]);
        Assert.Equal(new Vector2(1f, 1f), positions.mPositions[positions.GetComponentIndex(entities[1]).Id]);
        // Entity 1 already has a position, so a second CreateComponent gives an invalid index.
        Assert.False(positions.CreateComponent(entities[1]).IsValid());
    }

    [Fact]
    public void LevelIndicesPastTheLastLevelReadTheLastLevel()
    {
        LevelData levelData = LevelData.Instance;

        // Five levels, indices 0 to 4: index 99 reads the same info object as index 4, and index
        // 12 reads the last level's music too.
        Assert.Equal(5, levelData.LevelCount);
        Assert.Equal("Full circle", levelData.GetNarrativeForLevelIndex(99));
        Assert.Same(levelData.GetLevelInfo(4), levelData.GetLevelInfo(99));
        Assert.Equal(Difficulty.Difficult, levelData.GetDifficultyForLevel(2));
        Assert.Equal(Music.Fast, levelData.GetLevelDefinition(12).GetMusic());
    }

    /// <summary>
    /// One jumper on a circle of radius 1, with the game's jump and physics systems.
    /// </summary>
    private class JumpWorld
    {
        private Scene mScene = new Scene();
        private Entity mEntity;

        public int Jumps;
        public int Groundings;

        public JumpWorld(Jump jump)
        {
            // The entity starts at (0, 1), which Height reads as 1 − 1 = 0.
            var levelShape = new LevelShape();
            levelShape.SetRadius(1f);
            mScene.AddObject(levelShape);
            mScene.AddComponent(new PositionComponent(mScene));
            mScene.AddComponent(new PhysicsComponent(mScene));
            mScene.AddComponent(new JumpComponent(mScene));
            var jumpSystem = new JumpSystem(mScene);
            jumpSystem.OnJump += entity => Jumps++;
            jumpSystem.OnGrounded += entity => Groundings++;
            mScene.AddSystem(jumpSystem);
            mScene.AddSystem(new PhysicsSystem(mScene));

            mEntity = EntityUtils.CreateEntityWithComponents(mScene, typeof(PositionComponent), typeof(PhysicsComponent), typeof(JumpComponent));
            var positions = mScene.GetComponent<PositionComponent>();
            positions.mPositions[positions.GetComponentIndex(mEntity).Id] = new Vector2(0f, 1f);
            var jumps = mScene.GetComponent<JumpComponent>();
            jumps.mJumps[jumps.GetComponentIndex(mEntity).Id] = jump;
        }

        public float Height
        {
            get
            {
                var positions = mScene.GetComponent<PositionComponent>();
                return 1f - positions.mPositions[positions.GetComponentIndex(mEntity).Id].y;
            }
        }

        public void Request(JumpInfo request)
        {
            var jumps = mScene.GetComponent<JumpComponent>();
            jumps.mJumpInfo[jumps.GetComponentIndex(mEntity).Id] |= request;
        }

        public void Release()
        {
            var jumps = mScene.GetComponent<JumpComponent>();
            // Clears only IsRequested, leaving the other flags as they were.
            jumps.mJumpInfo[jumps.GetComponentIndex(mEntity).Id] &= ~JumpInfo.IsRequested;
        }

        public void RunFrame()
        {
            // The engine frame comes first, so Time has advanced by 1/60 s before the scene's
            // systems run.
            EngineLoop.RunFrame(1f / 60f);
            mScene.RunFrame();
        }
    }
}
