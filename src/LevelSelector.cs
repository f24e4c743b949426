/*
 * Restarts the current level as a new run: Awake finds the GameRunController once, then
 * RestartLevel closes the open popup and starts ProfileState.CurrentLevel.
 */
using UnityEngine;

public class LevelSelector : MonoBehaviour
{
    private GameRunController mGameRunController;

    private void Awake()
    {
        mGameRunController = FindObjectOfType<GameRunController>();
    }

    public void RestartLevel()
    {
        PopupManager.Instance.ClosePopup();
        mGameRunController.StartLevel(ProfileState.CurrentLevel, LevelMode.New, 4.712389f);
    }
}
