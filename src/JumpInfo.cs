using System;

[Flags]
public enum JumpInfo
{
    None = 0,
    /// <summary>
    /// Set while the jump input is held.
    /// </summary>
    IsRequested = 1,
    /// <summary>
    /// A tap: kept until a jump takes off, so a release before the jump starts still jumps once.
    /// </summary>
    IsTriggered = 2,
    IsGrounded = 4,
}
