/// <summary>
/// Integer identifiers 1 through 17 for purchasable items, one per constant with no repeats,
/// together with a record tag string ending in an underscore and string names for the WP_ and
/// BIG_GIFT entries. Being const, the values are copied into calling code when it compiles, so
/// changing one requires rebuilding every caller.
/// </summary>
public class ZombiePlayBillingType
{
	public const int BILLING_ID_ONE_MAO = 1;
	public const int BILLING_ID_WP_NINEZEO = 2;
	public const int BILLING_ID_WP_MFOUR = 3;
	public const int BILLING_ID_WP_MTWOFOURNINE = 4;
    public const int BILLING_ID_WP_YANGDAO = 5;
    public const int BILLING_ID_BIG_GIFT = 6;
    public const int BILLING_ID_OFF_GIFT = 7;
    public const int BILLING_ID_CASH_THIRTY = 8;
    public const int BILLING_ID_CASH_TWEENTY = 9;
    public const int BILLING_ID_CASH_TEN = 10;
    public const int BILLING_ID_CASH_SIX = 11;
    public const int BILLING_ID_CASH_TWO = 12;
    public const int BILLING_ID_COIN_THIRTY = 13;
    public const int BILLING_ID_COIN_TWEENTY = 14;
    public const int BILLING_ID_COIN_TEN = 15;
    public const int BILLING_ID_COIN_SIX = 16;
    public const int BILLING_ID_COIN_FOUR = 17;
    public const string BILLING_OFFER_GIFT_PACKAGE_RECORD_TAG = "offer_gift_package_pay_done_";
    public const string BILLING_NAME_WP_NINEZEO = "P90";
    public const string BILLING_NAME_WP_MFOUR = "M4";
    public const string BILLING_NAME_WP_MTWOFOURNINE = "M249";
    public const string BILLING_NAME_WP_YANGDAO = "yangdao";
    public const string BILLING_NAME_BIG_GIFT = "BigGift";
}
