/// <summary>
/// Adds nothing to FlyoffBinPrize; a separately pooled flyoff type.
/// </summary>
public class FlyoffPopupPrizeWheelPrize : FlyoffBinPrize
{
}
