/// <summary>
/// Plain data for one tutorial step: its id, name and score.
/// </summary>
public struct TutorialStepInfo
{
    public int stepId;
    public string stepName;
    public int score;
}
