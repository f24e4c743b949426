/*
 * Redraws only when marked dirty, which happens when an offscreen texture is set, a colour changes
 * or a progress event arrives. LateUpdate then recolours and rescales the circle images, lays out
 * one image per filled arc and renders the camera once. Arc images are cloned from the template as
 * needed and are kept afterwards, with the spare ones hidden. Init subscribes to the scene's
 * colours and progress, and OnDestroy unsubscribes from both.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Draws the level's circle and its filled arcs in the level's colours.
/// </summary>
public class LevelView : MonoBehaviour
{
    private const float FULL_CIRCLE = Mathf.PI * 2f;

    [SerializeField]
    private Camera mCamera;
    [SerializeField]
    private Image mShape;
    [SerializeField]
    private Image mLine;
    [SerializeField]
    private Image mShadow;
    /// <summary>
    /// An inactive image that each filled arc is copied from.
    /// </summary>
    [SerializeField]
    private Image mArcTemplate;

    private LevelColors mLevelColors;
    private LevelProgress mLevelProgress;
    private LevelShape mLevelShape;
    private List<Image> mArcs = new List<Image>();
    private bool mIsDirty;

    public void Init(Scene scene)
    {
        mLevelColors = scene.GetObject<LevelColors>();
        mLevelProgress = scene.GetObject<LevelProgress>();
        mLevelShape = scene.GetObject<LevelShape>();
        mLevelColors.OnColorsChanged += OnLevelColorsChanged;
        mLevelProgress.OnProgress += OnLevelProgress;
    }

    private void OnDestroy()
    {
        mLevelColors.OnColorsChanged -= OnLevelColorsChanged;
        mLevelProgress.OnProgress -= OnLevelProgress;
    }

    public void SetOffscreenTexture(RenderTexture offscreenTexture)
    {
        mCamera.targetTexture = offscreenTexture;
        mIsDirty = true;
    }

    private void OnLevelColorsChanged()
    {
        mIsDirty = true;
    }

    private void OnLevelProgress(float start, float end)
    {
        mIsDirty = true;
    }

    private void LateUpdate()
    {
        if (mIsDirty)
        {
            Draw();
        }
    }

    private void Draw()
    {
        // The flag is cleared first, so the next change marks the view for another redraw.
        mIsDirty = false;
        mCamera.backgroundColor = mLevelColors.BackgroundColor;
        // The images are scaled by the diameter, so a radius of 1.5 gives a scale of 3 on x and y.
        var scale = new Vector3(mLevelShape.Radius * 2f, mLevelShape.Radius * 2f, 1f);
        mShape.color = mLevelColors.Color1;
        mShape.transform.localScale = scale;
        mLine.color = mLevelColors.LineColor;
        mLine.transform.localScale = scale;
        mShadow.color = mLevelColors.ShadowColor;
        mShadow.transform.localScale = scale;

        IList<Vector2> arcs = mLevelProgress.Arcs;
        while (mArcs.Count < arcs.Count)
        {
            // Clones are placed under the template's parent, beside it.
            mArcs.Add(Instantiate(mArcTemplate, mArcTemplate.transform.parent));
        }

        for (int i = 0; i < mArcs.Count; i++)
        {
            bool isFilled = i < arcs.Count;
            mArcs[i].gameObject.SetActive(isFilled);
            if (isFilled)
            {
                mArcs[i].color = mLevelColors.Color2;
                // fillAmount is the arc's share of the circle and the rotation places its start;
                // an arc from π/2 to π fills 0.25 and is rotated by 90°.
                mArcs[i].fillAmount = (arcs[i].y - arcs[i].x) / FULL_CIRCLE;
                mArcs[i].transform.localRotation = Quaternion.Euler(0f, 0f, arcs[i].x * Mathf.Rad2Deg);
                mArcs[i].transform.localScale = scale;
            }
        }

        // The camera is rendered here by hand, once for each redraw.
        mCamera.Render();
    }
}
