/*
 * Tutorial sequence with only a player. Init stores the scene and prepares the factory, then
 * Restart clears all entities, resets level progress and creates the player.
 */
using UnityEngine;

public class TutorialScript1 : TutorialScript
{
    private Scene mScene;
    [SerializeField]
    private Factory mFactory;

    public override void Init(Scene scene)
    {
        mScene = scene;
        mFactory.Init(scene);
        // Runs last because Restart needs both the stored scene and the initialized factory.
        Restart();
    }

    public override void Restart()
    {
        mScene.GetEntityManager().DestroyAllEntities();
        mScene.GetObject<LevelProgress>().Reset();
        mFactory.CreateTutorialPlayer(3.5342917f,
                                      new Vector2(0.2f, 0.2f));
    }
}
