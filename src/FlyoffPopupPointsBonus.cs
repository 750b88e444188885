/// <summary>
/// Same particle handling as FlyoffPopupPoints, pooled under its own type.
/// </summary>
public class FlyoffPopupPointsBonus : FlyoffPopupPoints
{
}
