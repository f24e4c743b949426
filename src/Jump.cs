/*
 * Jump tuning values, with the launch velocity and the rise and fall gravities derived from them.
 */
using System;
using UnityEngine;

[Serializable]
public class Jump
{
    public float timeToApex = 1f;
    public float timeToGround = 1f;
    public float maxHeight = 10f;

    public float jumpSpeedIncreaseFactor = 1f;
    public float jumpDelayInterval = 0.35f;
    
    public float terminationVelocity;

    public float GetJumpVelocity()
    {
        // Works out to 2 × maxHeight / timeToApex, so the defaults give 10 + 20 × 1 × 0.5 = 20.
        return maxHeight / timeToApex + GetRaiseGravity() * timeToApex * 0.5f;
    }

    public float GetRaiseGravity()
    {
        // The defaults give 2 × 10 / 1 = 20, and GetFallGravity uses timeToGround the same way.
        return 2f * maxHeight / (timeToApex * timeToApex);
    }

    public float GetFallGravity()
    {
        return 2f * maxHeight / (timeToGround * timeToGround);
    }
}
