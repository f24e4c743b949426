/*
 * Runs scripted games through GameRun, with saved prefs choosing the level, and checks the printed
 * log for level elements, the death sequence, the revive popup with its rewarded video, and the
 * fail path; two tests drive ReviveConfig and the collider component directly. Output is split at
 * each "> state" marker so each check reads only its stretch of play.
 */
using TabTale.Plugins.PSDK;
using UnityEngine;
using Xunit;

public class DeathAndReviveTests
{
    /// <summary>
    /// Without input the player of level 2 dies at its rectangle with the line 37% filled.
    /// </summary>
    private const string DIE_IN_LEVEL_2 = GameRun.START_LEVEL + "frames 250\n";

    [Fact]
    public void TheLevelFilesElementsAppearFireAndBounce()
    {
        // currentLevel is zero-based: 1 is the level printed as Level 2 below. After the split,
        // states[0] is the text before the first marker and each later piece runs to the next, so
        // states[1] also covers the 45 frames after the first report.
        string cannonLevel = new GameRun().WithPrefs("\"currentLevel\":2").Play(GameRun.START_LEVEL + "frames 90\nstate\nframes 45\nstate\n");
        string[] states = cannonLevel.Split("> state");
        Assert.Contains("entities: cannon 1, indicator 1", states[1]);
        Assert.Contains("[Audio] CannonShot", states[1]);
        Assert.Contains("entities: cannon 1, projectile 1, triangle 1", states[2]);

        string reboundLevel = new GameRun().WithPrefs("\"currentLevel\":3").Play(GameRun.START_LEVEL + "frames 128\nstate\nframes 200\n");
        Assert.Contains("entities: perimeterCannon 1, projectile 1, rebound 1", reboundLevel);
        // The report catches the player alive and in the air, at least 0.1 high; the projectile
        // kills it in the 200 frames after.
        Assert.Matches("player: angle 0\\.5[0-9]+ height 0\\.[1-9][0-9]+ alive", reboundLevel);
        Assert.Contains("terminationReason=projectile_0", reboundLevel);
    }

    [Fact]
    public void TouchingAnObstacleKillsOnceAndTheDeathClipLeadsToTheFailedLevel()
    {
        // No engagement answer means the default minimum of 0.5, so the death at 37% gets no
        // revive and goes to the fail ad; back is pressed while it shows, then close dismisses it.
        string output = new GameRun().WithPrefs("\"currentLevel\":1").Play(DIE_IN_LEVEL_2 + "state\nback\nclose\nstate\n");

        // One Death sound over the whole run, so the kill is not repeated in later frames.
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(output, "\\[Audio\\] Death\n"));
        Assert.Contains("[Handheld] Vibrate\n[Audio] Death\n[Audio] DeathVoice", output);
        Assert.Contains("reviveOffered=notOffered, terminationReason=rectangle_0}", output);
        string[] states = output.Split("> state");
        Assert.Contains("ad: fail", states[1]);
        Assert.Contains("music: DeathMusic (looped)", states[1]);
        Assert.Contains("the back key lands on the ad", states[1]);
        Assert.DoesNotContain("mainScreen", states[1]);
        Assert.Contains("title: hidden", states[2]);
        Assert.Contains("post-game screen: visible (retry)", states[2]);
        Assert.Contains("text PostGameRunScreen/CurrentLevel: Level 2", states[2]);
    }

    [Fact]
    public void NoVibrationWhenItIsSwitchedOff()
    {
        string output = new GameRun().WithPrefs("\"currentLevel\":1,\"isVibrationEnabled\":0").Play(DIE_IN_LEVEL_2);

        Assert.Contains("[Audio] Death", output);
        Assert.DoesNotContain("Vibrate", output);
    }

    [Fact]
    public void AVideoClosedEarlyKeepsTheOfferAndOneWatchedGoesOnFromTheDeathThenASecondDeathFails()
    {
        // Option B lowers the minimum to 0.3, so 37% is offered. states[1] holds the first report,
        // click and early close; states[2] the second report, click and full close; states[3] the
        // last report and 600 frames ending in a second death.
        string output = new GameRun().WithPrefs("\"currentLevel\":1").Play("engagement normerixVersion B\n" + DIE_IN_LEVEL_2 + "state\n" +
                                            "click RevivePopup OnReviveButtonClicked\nclose early\nstate\n" +
                                            "click RevivePopup OnReviveButtonClicked\nclose\nstate\nframes 600\n");

        string[] states = output.Split("> state");
        Assert.Contains("reviveOffered=offered, terminationReason=rectangle_0}", states[0]);
        Assert.Contains("[PSDK] LogEvent rvImpression {location=revivePopup, rvOrigin=playerDeath, rvType=revive, userScore=37, rvAvailable=1}", states[0]);
        Assert.Contains("[PSDK] Close rewardedVideo early", states[1]);
        Assert.DoesNotContain("rvWatched", states[1]);
        Assert.Contains("popup: RevivePopup", states[2]);
        Assert.Contains("[PSDK] Show rewardedVideo", states[2]);
        Assert.Contains("[PSDK] LogEvent rvWatched {location=revivePopup, rvOrigin=playerDeath, rvType=revive, userScore=37}", states[2]);
        Assert.Contains("missionStartedType=revive, userScore=37}", states[2]);
        Assert.DoesNotContain("preLevel", states[2]);
        // The revive keeps the level's progress: the fill is still 37%, not reset.
        Assert.Contains("player: angle 0.7", states[3]);
        Assert.Contains("alive", states[3]);
        Assert.Contains("fill 37.", states[3]);
        Assert.Contains("reviveOffered=alreadyUsed", states[3]);
    }

    [Fact]
    public void NoThanksFailsTheLevelAndRetryStartsItAgainFromNothing()
    {
        string output = new GameRun().WithPrefs("\"currentLevel\":1").Play("engagement normerixVersion B\n" + DIE_IN_LEVEL_2 +
                                            "click RevivePopup OnNoThanksButtonClicked\nclose\nstate\n" +
                                            "click PostGameRunScreen OnStartLevelClicked\nstate\n");

        string[] states = output.Split("> state");
        Assert.Contains("[PSDK] Show fail", states[0]);
        Assert.Contains("post-game screen: visible (retry)", states[1]);
        // The retry's mission start comes from the click after the first report, so it falls in
        // states[1], with a score of 0.
        Assert.Contains("missionStartedType=retry, userScore=0}", states[1]);
        Assert.Contains("level 2 fill 0.0%", states[2]);
        // 4.712 is 3π/2 to three places; with fill 0.0% and height 0, nothing of the failed try is
        // kept.
        Assert.Contains("player: angle 4.712 height 0.000 alive", states[2]);
    }

    [Fact]
    public void TheBackKeyOnTheRevivePopupFailsTheLevel()
    {
        string output = new GameRun().WithPrefs("\"currentLevel\":1").Play("engagement normerixVersion B\n" + DIE_IN_LEVEL_2 + "back\nstate\n");

        Assert.Contains("popup: none", output);
        Assert.Contains("[PSDK] Show fail", output);
    }

    [Fact]
    public void TheReviveDecisionReportsTheFirstUnmetCondition()
    {
        // With option B the score of 37% clears 0.3, so the missing video is the first unmet
        // condition.
        Assert.Contains("reviveOffered=rvNotAvailable", new GameRun().WithPrefs("\"currentLevel\":1").Play("engagement normerixVersion B\nrv off\n" + DIE_IN_LEVEL_2));
        // Below the minimum comes first, whatever the video's availability.
        Assert.Contains("reviveOffered=notOffered", new GameRun().WithPrefs("\"currentLevel\":1").Play("rv off\n" + DIE_IN_LEVEL_2));
        // The difficult third level takes 0.1 off the default 0.5: a death at 42% is offered.
        Assert.Matches("userScore=4[0-9], reviveOffered=offered", new GameRun().WithPrefs("\"currentLevel\":2").Play(GameRun.START_LEVEL + "frames 250\n"));
        // An answer without the option's key falls back to the default option.
        Assert.Contains("reviveOffered=notOffered", new GameRun().WithPrefs("\"currentLevel\":1").Play("engagement none\n" + DIE_IN_LEVEL_2));
    }

    [Fact]
    public void TheEngagementAnswerPicksAReviveOptionOrTheDefault()
    {
        // Loads the revive_settings asset from the SDK manager into the static ReviveConfig, then
        // switches options by id; an unknown id falls back to the default's 0.5, not B's 0.3.
        ReviveConfig.SetReviveSettings(JsonUtility.FromJson<ReviveSettings>(PSDKMgr.Instance.GetAssetFile("revive_settings")));
        ReviveConfig.UseOptionId("B");
        Assert.Equal(0.3f, ReviveConfig.GetMinimumScoreForRevive());
        ReviveConfig.UseOptionId("unknown");
        Assert.Equal(0.5f, ReviveConfig.GetMinimumScoreForRevive());
        ReviveConfig.UseOptionId("C");
        ReviveConfig.UseDefaultOption();
        Assert.Equal(0.5f, ReviveConfig.GetMinimumScoreForRevive());
    }

    [Fact]
    public void ContactsAreCountedPerOtherEntityOnEnterAndExit()
    {
        // One player entity and one obstacle entity, the obstacle made of two GameObjects, each a
        // circle of radius 0.5.
        var scene = new Scene();
        var colliders = new ColliderComponent(scene);
        scene.AddComponent(colliders);
        Entity player = EntityUtils.CreateEntityWithComponents(scene, typeof(ColliderComponent));
        Entity obstacle = EntityUtils.CreateEntityWithComponents(scene, typeof(ColliderComponent));
        GameObject playerObject = CreateColliderObject(player, scene, new Vector3(0f, 0f, 0f));
        GameObject obstacleObject = CreateColliderObject(obstacle, scene, new Vector3(5f, 0f, 0f));
        GameObject secondPart = CreateColliderObject(obstacle, scene, new Vector3(5f, 0f, 0f));
        // Read once and checked after each frame, so the component updates this same dictionary in
        // place.
        var contacts = colliders.mContacts[colliders.GetComponentIndex(player).Id];

        EngineLoop.RunFrame(0.1f);
        Assert.Empty(contacts);

        obstacleObject.transform.localPosition = new Vector3(0.5f, 0f, 0f);
        secondPart.transform.localPosition = new Vector3(-0.5f, 0f, 0f);
        EngineLoop.RunFrame(0.1f);
        // Both parts sit 0.5 from the player, under the reach of 0.5 + 0.5 = 1, so each side
        // counts 2 contacts with the other entity; at distance 5 before, there were none.
        Assert.Equal(2, contacts[obstacle]);
        Assert.Equal(2, colliders.mContacts[colliders.GetComponentIndex(obstacle).Id][player]);

        secondPart.transform.localPosition = new Vector3(5f, 0f, 0f);
        EngineLoop.RunFrame(0.1f);
        Assert.Equal(1, contacts[obstacle]);

        Object.Destroy(obstacleObject);
        EngineLoop.RunFrame(0.1f);
        EngineLoop.RunFrame(0.1f);
        // With one part destroyed and the other away, the count reaches 0 and the entry is removed
        // rather than kept at 0.
        Assert.Empty(contacts);
        Object.Destroy(playerObject);
        Object.Destroy(secondPart);
    }

    /// <summary>
    /// Binds the collider to the given entity through Collision, so several objects can stand for
    /// one entity.
    /// </summary>
    private static GameObject CreateColliderObject(Entity entity, Scene scene, Vector3 position)
    {
        var gameObject = new GameObject("Collider");
        gameObject.AddComponent<CircleCollider2D>().radius = 0.5f;
        gameObject.AddComponent<Collision>().Init(entity, scene);
        gameObject.transform.localPosition = position;
        return gameObject;
    }
}
