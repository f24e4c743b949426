/*
 * Tutorial sequence with a player, one obstacle and a scripted jump. Restart clears the scene,
 * resets progress, creates both entities and gives the player a TutorialInputComponent with one
 * jump range. TutorialSystem then requests a jump whenever the player's position lies inside that
 * range.
 */
using UnityEngine;

public class TutorialScript2 : TutorialScript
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

        TutorialInputComponent inputComponent = mScene.GetComponent<TutorialInputComponent>();
        // The jump ranges are stored in the component slot returned for the player, so they must
        // be set after this call.
        TutorialInputComponent.Index inputIndex = inputComponent.CreateComponent(player);
        inputComponent.mJumpRanges[inputIndex.Id] = new System.Collections.Generic.List<TutorialInputComponent.JumpRange>
        {
            new TutorialInputComponent.JumpRange
            {
                // Initiation is below termination, so the range is a plain interval between the
                // two values.
                initiationAngle = 5.7595863f,
                terminationAngle = 5.8817596f,
            }
        };
    }
}
