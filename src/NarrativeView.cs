/*
 * Shows the shared Narrative in a speech bubble. Init takes it from the Scene and subscribes;
 * every change reveals the view and copies the icon, text and subtext, and a level start, cancel
 * or game over hides it again.
 */
using UnityEngine;
using UnityEngine.UI;

public class NarrativeView : MonoBehaviour
{
    [SerializeField]
    private GameRunController mGameController;
    [SerializeField]
    private NarrativeIcons mNarrativeIcons;
    [SerializeField]
    private Image mIcon;
    [SerializeField]
    private Text mText;
    [SerializeField]
    private Text mSubtext;
    [SerializeField]
    private GameObject mBubbleParticles;

    private Narrative mNarrative;

    /// <summary>
    /// Starts hidden, so only the first narrative change shows it. The subscriptions are plain C#
    /// events, so they still fire while the object is inactive.
    /// </summary>
    private void Awake()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Must run before the object is destroyed, since OnDestroy unsubscribes through mNarrative,
    /// which is set only here.
    /// </summary>
    public void Init(Scene scene)
    {
        mNarrative = scene.GetObject<Narrative>();
        mNarrative.OnNarrativeChanged += OnTextChanged;
        mGameController.OnLevelStarted += OnLevelStarted;
        mGameController.OnGameCancelled += OnGameCancelled;
        mGameController.OnGameOver += OnGameOver;
    }

    private void OnDestroy()
    {
        mNarrative.OnNarrativeChanged -= OnTextChanged;
        mGameController.OnLevelStarted -= OnLevelStarted;
        mGameController.OnGameCancelled -= OnGameCancelled;
        mGameController.OnGameOver -= OnGameOver;
    }

    private void OnTextChanged()
    {
        gameObject.SetActive(true);
        // Bubble particles run only for the Next icon.
        mBubbleParticles.SetActive(mNarrative.Icon == NarrativeIcon.Next);
        mIcon.enabled = mNarrative.Icon != NarrativeIcon.None;
        // Enum values at or beyond the sprite count keep the previous sprite; for example, icon
        // value 3 with three sprites changes nothing.
        if (mNarrative.Icon < (NarrativeIcon)mNarrativeIcons.Sprites.Length)
        {
            mIcon.sprite = mNarrativeIcons.Sprites[(int)mNarrative.Icon];
        }
        mText.text = mNarrative.Text;
        mSubtext.text = mNarrative.Subtext;
    }

    private void OnLevelStarted(LevelMode levelMode)
    {
        Hide();
    }

    private void OnGameCancelled()
    {
        Hide();
    }

    private void OnGameOver()
    {
        Hide();
    }

    private void Hide()
    {
        gameObject.SetActive(false);
        mBubbleParticles.SetActive(false);
    }
}
