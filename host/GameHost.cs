/*
 * Reads text commands one line at a time and turns each into engine input: frame steps, mouse
 * presses, the Escape key, direct button and toggle clicks, scroll drags, network and
 * rewarded-video switches, ad closes, engagement answers and a printed state report. The
 * constructor must run before any command, because it sets the prefs folder, builds the scene
 * between BeginSceneLoad and EndSceneLoad, and runs one frame. Press, release, back and drag set
 * their input and then run frames so the game sees it during a frame. Click and PrintState read
 * the SceneBuilder's Bindings, Popups and view references. While PsdkStandIn.AdOnScreen is
 * non-null, touches, the back key, clicks and drags do not reach the game.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using TabTale.Plugins.PSDK;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Plays the game's scene from text commands, one a line: the engine's frames, the user's taps,
/// clicks, drags and keys, the device's network, and the ads the SDK shows.
/// </summary>
public class GameHost
{
    /// <summary>
    /// Each RunFrame step is 1/60 s, so "frames 60" advances one second of game time.
    /// </summary>
    private const float FRAME_TIME = 1f / 60f;
    /// <summary>
    /// A drag is spread over 15 steps; for example, a drag of 300 moves the scroll by 20 per step.
    /// </summary>
    private const int DRAG_FRAMES = 15;

    /// <summary>
    /// Kept after construction because Click and PrintState look up controls, popups and views
    /// through it.
    /// </summary>
    private SceneBuilder mSceneBuilder = new SceneBuilder();

    /// <summary>
    /// Builds and starts the game, then runs the commands until the input ends or the game quits.
    /// </summary>
    public static void Run(TextReader input, string prefsFolder)
    {
        // Constructing the host builds the scene and runs its first frame before any line is read.
        var host = new GameHost(prefsFolder);
        string line;
        // The quit flag is checked before each ReadLine, so once the game asks to quit, no further
        // input is consumed.
        while (!EngineLoop.IsQuitRequested && (line = input.ReadLine()) != null)
        {
            host.Execute(line);
        }
    }

    public GameHost(string prefsFolder)
    {
        // The prefs folder is set before any scene object is created.
        EngineLoop.SetPrefsFolder(prefsFolder);
        EngineLoop.BeginSceneLoad();
        // Build sits between BeginSceneLoad and EndSceneLoad, so every object and field is in
        // place before the load is ended.
        mSceneBuilder.Build();
        EngineLoop.EndSceneLoad();
        // One frame runs so the freshly loaded scene has been updated once before the first
        // command.
        RunFrames(1);
    }

    public void Execute(string line)
    {
        // A null separator splits on any whitespace, and RemoveEmptyEntries drops the gaps, so "
        // tap   " yields just "tap". Blank lines and lines whose first word starts with # are
        // skipped without an echo.
        string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
            return;
        }

        // Each command is echoed as "> command" so the output shows every command followed by its
        // results.
        Console.WriteLine("> " + line.Trim());
        switch (words[0])
        {
            case "frames":
                // "frames" needs a count as its second word; without one, words[1] is out of range
                // and the call throws.
                RunFrames(int.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "tap":
                // A tap is a press frame followed by a release frame, two frames in all.
                Press();
                Release();
                break;
            case "press":
                Press();
                break;
            case "release":
                Release();
                break;
            case "back":
                // With an ad on screen the key is never set, but a frame still runs. In both cases
                // Escape is cleared after that frame, so it is down for exactly one frame.
                if (PsdkStandIn.AdOnScreen != null)
                {
                    Console.WriteLine("the back key lands on the ad");
                }
                else
                {
                    EngineLoop.SetKey(KeyCode.Escape, true);
                }

                RunFrames(1);
                EngineLoop.SetKey(KeyCode.Escape, false);
                break;
            case "click":
                Click(words);
                break;
            case "drag":
                Drag(words[1], float.Parse(words[2], CultureInfo.InvariantCulture));
                break;
            case "close":
                // CloseAd gets true unless the second word is exactly "early"; "close" on its own
                // passes true.
                PsdkStandIn.CloseAd(words.Length < 2 || words[1] != "early");
                break;
            case "net":
                // Any word other than "on" switches reachability off.
                EngineLoop.SetInternetReachable(words[1] == "on");
                break;
            case "rv":
                PsdkStandIn.SetRvAvailable(words[1] == "on");
                break;
            case "engagement":
                // "engagement none" passes null. Otherwise the answer is a one-entry dictionary
                // keyed by the second word, whose value is the third word as a string or an empty
                // string; "engagement reward 5" gives {reward: "5"}.
                Dictionary<string, object> parameters = null;
                if (words[1] != "none")
                {
                    parameters = new Dictionary<string, object> { { words[1], words.Length > 2 ? words[2] : string.Empty } };
                }

                PsdkStandIn.AnswerEngagement(parameters);
                break;
            case "resume":
                PsdkStandIn.Resume();
                break;
            case "state":
                PrintState();
                break;
            default:
                // Unknown commands are reported on the output and the loop goes on.
                Console.WriteLine("unknown command: " + words[0]);
                break;
        }
    }

    /// <summary>
    /// Stops early once a quit is requested, so "frames 100" can run fewer frames; a count of zero
    /// or less runs none.
    /// </summary>
    private static void RunFrames(int count)
    {
        for (int i = 0; i < count && !EngineLoop.IsQuitRequested; i++)
        {
            EngineLoop.RunFrame(FRAME_TIME);
        }
    }

    /// <summary>
    /// An ad covers the whole screen, so a finger on it never reaches the game.
    /// </summary>
    private static void Press()
    {
        // The frame runs even when the touch lands on the ad, so time still passes.
        if (PsdkStandIn.AdOnScreen != null)
        {
            Console.WriteLine("the touch lands on the ad");
        }
        else
        {
            EngineLoop.SetMouseButton(true);
        }

        RunFrames(1);
    }

    private static void Release()
    {
        // The button is cleared even if the matching press landed on an ad.
        EngineLoop.SetMouseButton(false);
        RunFrames(1);
    }

    /// <summary>
    /// words[1] is the name of the handler's GameObject, which is not always the control's own
    /// name. words[2] is the handler method, and the optional words[3] is the toggle value. The
    /// handler is fired directly, with no frame run.
    /// </summary>
    private void Click(string[] words)
    {
        if (words.Length < 3)
        {
            Console.WriteLine("usage: click OBJECT METHOD [VALUE]");
            return;
        }

        // If two bindings share the same object and method, the one registered first in Bindings
        // wins.
        SceneBuilder.Binding binding = mSceneBuilder.Bindings.FirstOrDefault(
            candidate => candidate.objectName == words[1] && candidate.method == words[2]);
        if (binding == null)
        {
            Console.WriteLine(string.Format("no button or toggle calls {0} on {1}", words[2], words[1]));
            return;
        }

        string refusal = GetClickRefusal(binding.control);
        if (refusal != null)
        {
            Console.WriteLine(string.Format("click refused: {0}/{1} {2}", words[1], binding.control.name, refusal));
            return;
        }

        // The value defaults to false when it is omitted. bool.Parse accepts "true" or "false" in
        // any case and throws on anything else. Buttons ignore the value.
        bool value = words.Length > 3 && bool.Parse(words[3]);
        var toggle = binding.control as Toggle;
        // Setting a toggle to the state it already has is reported instead of done, so any click
        // that goes through changes the toggle.
        if (toggle != null && toggle.isOn == value)
        {
            Console.WriteLine(string.Format("{0} is already {1}", toggle.name, value ? "on" : "off"));
            return;
        }

        binding.invoke(value);
    }

    /// <summary>
    /// Checks run in a fixed order: ad, inactive in the hierarchy, behind the top popup, not
    /// interactable. The first one that fails supplies the text, and null means the click may go
    /// ahead.
    /// </summary>
    private string GetClickRefusal(Selectable control)
    {
        if (PsdkStandIn.AdOnScreen != null)
        {
            return "is not on screen: an ad covers it";
        }

        if (!control.gameObject.activeInHierarchy)
        {
            return "is not on screen";
        }

        // "Top" is the last popup with activeSelf set in the Popups array order, not the order in
        // which popups were opened. If the menu (index 0) and the tutorial (index 1) are both
        // open, the tutorial counts as the top.
        GameObject topPopup = mSceneBuilder.Popups.LastOrDefault(popup => popup.activeSelf);
        // Unity's IsChildOf is true for any descendant, so controls nested deep inside the top
        // popup still pass.
        if (topPopup != null && !control.transform.IsChildOf(topPopup.transform))
        {
            return "is behind the popup";
        }

        return control.interactable ? null : "is not interactable";
    }

    private void Drag(string objectName, float deltaX)
    {
        GameObject target = EngineLoop.FindGameObject(objectName);
        ScrollRect scrollRect = target != null ? target.GetComponent<ScrollRect>() : null;
        // Refuses if no object has that name, if it has no ScrollRect, if it is inactive, or if an
        // ad is on screen.
        if (scrollRect == null || !target.activeInHierarchy || PsdkStandIn.AdOnScreen != null)
        {
            Console.WriteLine(string.Format("drag refused: {0} is not a scroll on screen", objectName));
            return;
        }

        // One event object is shared by the begin, drag and end calls, so OnEndDrag sees the last
        // step's delta.
        var eventData = new PointerEventData();
        foreach (var handler in target.GetComponents<IBeginDragHandler>())
        {
            handler.OnBeginDrag(eventData);
        }

        // A drag of -600 becomes 15 steps of -40.
        float step = deltaX / DRAG_FRAMES;
        for (int i = 0; i < DRAG_FRAMES; i++)
        {
            // A frame runs before each step, so a whole drag takes 16 frames including the one
            // before OnEndDrag.
            RunFrames(1);
            // The content is moved directly, and only then are the drag handlers told about the
            // same delta.
            scrollRect.ScrollBy(step);
            eventData.delta = new Vector2(step, 0f);
            foreach (var handler in target.GetComponents<IDragHandler>())
            {
                handler.OnDrag(eventData);
            }
        }

        RunFrames(1);
        foreach (var handler in target.GetComponents<IEndDragHandler>())
        {
            handler.OnEndDrag(eventData);
        }

        var pagingScroll = target.GetComponent<PagingScroll>();
        if (pagingScroll != null)
        {
            // CurrentPage is zero-based and printed from 1.
            Console.WriteLine("page: " + (pagingScroll.CurrentPage + 1));
        }
    }

    private void PrintState()
    {
        var state = new StringBuilder();
        state.AppendLine("title: " + Visibility(mSceneBuilder.TitleScreen.gameObject));
        // FindText searches inactive children too, so the HUD text is found even while hidden.
        var progressText = FindText(mSceneBuilder.GameRunView.gameObject, "ProgressText");
        state.AppendLine("hud: " + Visibility(progressText.gameObject));
        // The badge colour is reported only while the progress text is active in the hierarchy.
        if (progressText.gameObject.activeInHierarchy)
        {
            state.AppendLine("hud badge: " + FindImage(mSceneBuilder.GameRunView.gameObject, "CurrentLevelImage").color);
        }

        // While the post-game screen is visible, the suffix is "(next)" if the Next image is
        // enabled and "(retry)" otherwise.
        string result = mSceneBuilder.PostGameRunScreen.gameObject.activeInHierarchy ?
            (FindImage(mSceneBuilder.PostGameRunScreen.gameObject, "Next").enabled ? " (next)" : " (retry)") : string.Empty;
        state.AppendLine("post-game screen: " + Visibility(mSceneBuilder.PostGameRunScreen.gameObject) + result);
        state.AppendLine("narrative: " + Visibility(mSceneBuilder.NarrativeView.gameObject));
        state.AppendLine("ad: " + (PsdkStandIn.AdOnScreen ?? "none"));
        var openPopups = mSceneBuilder.Popups.Where(popup => popup.activeSelf).Select(popup => popup.name).ToList();
        state.AppendLine("popup: " + (openPopups.Count > 0 ? string.Join(", ", openPopups) : "none"));

        // The canvas is taken as the title screen's parent; SceneBuilder places the title screen
        // directly under it.
        var canvas = mSceneBuilder.TitleScreen.transform.parent.gameObject;
        // Without includeInactive, only texts under active objects are visited. Texts that are
        // empty, disabled, fully transparent or named ProgressHelperText are also left out.
        foreach (var text in canvas.GetComponentsInChildren<Text>())
        {
            if (!string.IsNullOrEmpty(text.text) && text.enabled && text.color.a > 0f && text.name != "ProgressHelperText")
            {
                state.AppendLine(string.Format("text {0}: {1}", Path(text.transform), text.text));
            }
        }

        // Only exceptions are listed: controls that are not interactable, and toggles that are
        // off. Interactable buttons and toggles that are on are not printed.
        foreach (var control in canvas.GetComponentsInChildren<Selectable>())
        {
            var toggle = control as Toggle;
            if (!control.interactable)
            {
                state.AppendLine(string.Format("not interactable: {0}", Path(control.transform)));
            }
            else if (toggle != null && !toggle.isOn)
            {
                state.AppendLine(string.Format("off: {0}", Path(control.transform)));
            }
        }

        // Lists enabled images whose name ends in ComingSoon, found only under active children of
        // the post-game screen.
        foreach (var image in mSceneBuilder.PostGameRunScreen.GetComponentsInChildren<Image>())
        {
            if (image.enabled && image.name.EndsWith("ComingSoon"))
            {
                state.AppendLine("tip: " + image.name);
            }
        }

        AppendTutorialPages(state);
        AppendWorld(state);

        // Index 0 is music, 1 is sound and 2 is the aux source, the order SceneBuilder builds them
        // in. The music clip name and "(looped)" appear only while it plays.
        AudioSource[] sources = mSceneBuilder.AudioSources;
        state.AppendLine(string.Format(CultureInfo.InvariantCulture, "music: {0}{1} volume {2}",
            sources[0].isPlaying && sources[0].clip != null ? sources[0].clip.name : "none",
            sources[0].isPlaying && sources[0].loop ? " (looped)" : string.Empty, sources[0].volume));
        state.AppendLine(string.Format(CultureInfo.InvariantCulture, "sound volume {0}, steps {1} volume {2}",
            sources[1].volume, sources[2].isPlaying ? "playing" : "stopped", sources[2].volume));
        Console.Write(state.ToString());
    }

    private void AppendWorld(StringBuilder state)
    {
        // The player is the owner of PlayerComponent entry 0 in the main run's scene.
        Scene scene = mSceneBuilder.GameRunController.Scene;
        var playerComponent = scene.GetComponent<PlayerComponent>();
        if (playerComponent.GetComponentCount().Id > 0)
        {
            Entity player = playerComponent.GetOwner(new PlayerComponent.Index(0));
            var positionComponent = scene.GetComponent<PositionComponent>();
            Vector2 position = positionComponent.mPositions[positionComponent.GetComponentIndex(player).Id];
            // The height is Radius minus position.y: with Radius 5 and y 4.5 it prints 0.5.
            // position.x is printed as the angle.
            float height = scene.GetObject<LevelShape>().Radius - position.y;
            state.AppendLine(string.Format(CultureInfo.InvariantCulture, "player: angle {0:0.000} height {1:0.000} {2}",
                position.x, height, playerComponent.mIsAlive[0] ? "alive" : "dead"));
        }
        else
        {
            state.AppendLine("player: none");
        }

        // A SortedDictionary prints entity types in alphabetical order, each with its count.
        var counts = new SortedDictionary<string, int>();
        var definitionComponent = scene.GetComponent<EntityDefinitionComponent>();
        for (var i = new EntityDefinitionComponent.Index(0); i < definitionComponent.GetComponentCount(); ++i)
        {
            string type = EntityUtils.GetEntityTypeString(definitionComponent.mEntityDefinitions[i.Id].entityType);
            counts[type] = counts.TryGetValue(type, out int count) ? count + 1 : 1;
        }

        // The BlinkComponent count is stored under "indicator" and replaces any entity type that
        // produced the same string.
        int indicators = scene.GetComponent<BlinkComponent>().GetComponentCount().Id;
        if (indicators > 0)
        {
            counts["indicator"] = indicators;
        }

        state.AppendLine("entities: " + (counts.Count > 0 ?
            string.Join(", ", counts.Select(pair => pair.Key + " " + pair.Value)) : "none"));
        // The level is printed from 1, and the fill fraction is scaled, so 0.375 prints as
        // "37.5%".
        state.AppendLine(string.Format(CultureInfo.InvariantCulture, "level {0} fill {1:0.0}%",
            ProfileState.CurrentLevel + 1, scene.GetObject<LevelProgress>().TotalFillPercentage * 100f));
        // Only active images under LevelView whose name starts with "Arc" are counted. Their
        // fillAmount values are summed, so arcs of 0.5 and 0.25 give 75.0%.
        var arcs = mSceneBuilder.LevelView.GetComponentsInChildren<Image>().Where(image => image.name.StartsWith("Arc")).ToList();
        state.AppendLine(string.Format(CultureInfo.InvariantCulture, "ring: {0} arcs drawn, {1:0.0}% filled",
            arcs.Count, arcs.Sum(arc => arc.fillAmount) * 100f));
    }

    /// <summary>
    /// Each page of the tutorial popup runs a scene of its own.
    /// </summary>
    private void AppendTutorialPages(StringBuilder state)
    {
        // includeInactive is true, so the pages are reported even while the tutorial popup is
        // closed.
        var pages = mSceneBuilder.Popups[(int)Popup.Tutorial].GetComponentsInChildren<TutorialController>(true);
        var pagingScroll = mSceneBuilder.Popups[(int)Popup.Tutorial].GetComponentInChildren<PagingScroll>(true);
        // The current page is printed only while the paging scroll is active in the hierarchy.
        if (pagingScroll.gameObject.activeInHierarchy)
        {
            state.AppendLine("tutorial page: " + (pagingScroll.CurrentPage + 1));
        }

        for (int i = 0; i < pages.Length; i++)
        {
            // Reads TutorialController's non-public instance field mScene, so that field must keep
            // its name and type Scene.
            var scene = (Scene)typeof(TutorialController).GetField("mScene", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(pages[i]);
            var positionComponent = scene.GetComponent<PositionComponent>();
            var movementComponent = scene.GetComponent<MovementComponent>();
            // A page whose scene has no PositionComponent is skipped, but numbering still uses i +
            // 1, so the page numbers after it keep their places.
            if (positionComponent == null)
            {
                continue;
            }

            string player = "none";
            // In tutorial scenes the player is the owner of MovementComponent entry 0, not a
            // PlayerComponent entry.
            if (movementComponent.GetComponentCount().Id > 0)
            {
                Entity entity = movementComponent.GetOwner(new MovementComponent.Index(0));
                Vector2 position = positionComponent.mPositions[positionComponent.GetComponentIndex(entity).Id];
                player = string.Format(CultureInfo.InvariantCulture, "angle {0:0.000} height {1:0.000}",
                    position.x, scene.GetObject<LevelShape>().Radius - position.y);
            }

            // The entity count printed here is the number of PositionComponent entries.
            state.AppendLine(string.Format(CultureInfo.InvariantCulture, "tutorial {0}: player {1}, entities {2}, fill {3:0.0}%",
                i + 1, player, positionComponent.GetComponentCount().Id, scene.GetObject<LevelProgress>().TotalFillPercentage * 100f));
        }
    }

    private static string Visibility(GameObject gameObject)
    {
        return gameObject.activeInHierarchy ? "visible" : "hidden";
    }

    private static Text FindText(GameObject root, string name)
    {
        // First searches inactive children too, and throws if no Text has that name.
        return root.GetComponentsInChildren<Text>(true).First(text => text.name == name);
    }

    private static Image FindImage(GameObject root, string name)
    {
        return root.GetComponentsInChildren<Image>(true).First(image => image.name == name);
    }

    /// <summary>
    /// Joins names with "/" up to, but not including, the root. Title under TitleScreen under the
    /// root Canvas gives "TitleScreen/Title".
    /// </summary>
    private static string Path(Transform transform)
    {
        string path = transform.name;
        for (Transform parent = transform.parent; parent != null && parent.parent != null; parent = parent.parent)
        {
            path = parent.name + "/" + path;
        }

        return path;
    }
}
