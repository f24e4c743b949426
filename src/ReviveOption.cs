/*
 * One revive option, holding its id and its minimum score; it is serializable.
 */
using System;

[Serializable]
public class ReviveOption
{
    public string id;
    public float minimumScoreForRevive;
}
