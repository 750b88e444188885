/// <summary>
/// Save key kinds separating plain values from bit arrays, vectors, transforms and single transform
/// parts.
/// </summary>
public enum SaveKeyType : int
{
    Other = 0,
    BitArray,
    Vector3,
    Transform,
    Position,
    Rotation,
    Scale,
};
