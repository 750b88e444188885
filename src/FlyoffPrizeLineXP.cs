/// <summary>
/// Resource flyoff with no additions, pooled under its own type.
/// </summary>
public class FlyoffPrizeLineXP : FlyoffPlayerResource
{
}
