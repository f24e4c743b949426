/*
 * Tutorial sequence with a player, two obstacles and one scripted jump range. Restart clears the
 * scene, resets progress, creates the three entities and gives the player a
 * TutorialInputComponent. TutorialSystem requests a jump while the player's position lies in that
 * range.
 */
using UnityEngine;

public class TutorialScript3 : TutorialScript
{
    private Scene mScene;
    [SerializeField]
    private Factory mFactory;

    public override void Init(Scene scene)
    {
        mScene = scene;
        mFactory.Init(scene);
        Restart();
    }

    public override void Restart()
    {
        mScene.GetEntityManager().DestroyAllEntities();
        mScene.GetObject<LevelProgress>().Reset();
        Entity player = mFactory.CreateTutorialPlayer(3.5342917f,
                                                      new Vector2(0.2f, 0.2f));

        mFactory.CreateTutorialObstacle(5.9777527f,
                                        new Vector2(0.2f, 0.2f));
        // This second obstacle uses a different size, 0.3 by 0.4, instead of 0.2 by 0.2.
        mFactory.CreateTutorialObstacle(0.30543262f,
                                        new Vector2(0.3f, 0.4f));

        TutorialInputComponent inputComponent = mScene.GetComponent<TutorialInputComponent>();
        TutorialInputComponent.Index inputIndex = inputComponent.CreateComponent(player);
        inputComponent.mJumpRanges[inputIndex.Id] = new System.Collections.Generic.List<TutorialInputComponent.JumpRange>
        {
            new TutorialInputComponent.JumpRange
            {
                // Initiation exceeds termination, so IsPositionInJumpRange treats the range as
                // wrapping around: positions at or above 5.7595863 or at or below 1.0471976
                // request a jump.
                initiationAngle = 5.7595863f,
                terminationAngle = 1.0471976f,
            }
        };
    }
}
