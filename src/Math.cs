public static class Math
{
    /// <summary>
    /// Brings value into [0, length), e.g. 7 in a length of 2π gives about 0.72 and -1 gives about
    /// 5.28.
    /// </summary>
    public static float Wrap(float value, float length)
    {
        float wrapped = value % length;
        if (wrapped < 0f)
        {
            wrapped += length;
        }

        return wrapped >= length ? 0f : wrapped;
    }
}
