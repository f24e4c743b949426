using System;

/// <summary>
/// A handle to an entity of a Scene. Ids start at 1, so the default value is invalid.
/// </summary>
public struct Entity : IEquatable<Entity>
{
    private const int INVALID_ID = 0;

    private readonly int mId;

    public Entity(int id)
    {
        mId = id;
    }

    public bool IsValid()
    {
        return mId != INVALID_ID;
    }

    public static Entity Invalid()
    {
        return new Entity(INVALID_ID);
    }

    public bool Equals(Entity other)
    {
        return mId == other.mId;
    }

    public override bool Equals(object obj)
    {
        return obj is Entity && Equals((Entity)obj);
    }

    public override int GetHashCode()
    {
        return mId;
    }

    public static bool operator ==(Entity left, Entity right)
    {
        return left.mId == right.mId;
    }

    public static bool operator !=(Entity left, Entity right)
    {
        return left.mId != right.mId;
    }
}
