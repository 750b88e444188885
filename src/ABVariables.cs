/*
 * Declares one static, read-only tunable per setting, each built from a dotted key string and an
 * in-code value of type float, int, bool, string, or a float or int array. The dotted prefixes
 * group related settings (BoostDurations, MachineCosts, GemSaleVariables and others). Several keys
 * do not match their field names, so search by key when tracing a value. The fields are created by
 * static initialization, and initialize only records, once, that it was called.
 */
using UnityEngine;

public class ABVariables
{
	/// <summary>
	/// The six boost durations all hold 60 in code. Fast rope, magnet claw and resource multiplier
	/// each have a plain key and an IAP key, so tuning one of a pair leaves the other unchanged.
	/// </summary>
	public static readonly ABVariableFloat BOOST_DURATION_FAST_ROPE                            = new ABVariableFloat      ("BoostDurations.FastRope",           60f     );
	public static readonly ABVariableFloat BOOST_DURATION_IAP_FAST_ROPE                        = new ABVariableFloat      ("BoostDurations.IAPFastRope",            60f     );
	public static readonly ABVariableFloat BOOST_DURATION_IAP_MAGNET_CLAW                      = new ABVariableFloat      ("BoostDurations.IAPMagnetClaw",          60f     );
	public static readonly ABVariableFloat BOOST_DURATION_IAP_RESOURCE_MULTIPLIER              = new ABVariableFloat      ("BoostDurations.IAPResourceMultiplier",  60f     );
	public static readonly ABVariableFloat BOOST_DURATION_MAGNET_CLAW                          = new ABVariableFloat      ("BoostDurations.MagnetClaw",             60f     );
	public static readonly ABVariableFloat BOOST_DURATION_RESOURCE_MULTIPLIER                  = new ABVariableFloat      ("BoostDurations.ResourceMultiplier",     60f     );
	/// <summary>
	/// Boost prices in code are fast rope 5, resource multiplier 10 and magnet claw 15. These are
	/// ints, unlike the float durations above.
	/// </summary>
	public static readonly ABVariableInt   BOOST_PRICE_FAST_ROPE                               = new ABVariableInt        ("BoostPrices.FastRope",               5      );
	public static readonly ABVariableInt   BOOST_PRICE_MAGNET_CLAW                             = new ABVariableInt        ("BoostPrices.MagnetClaw",            15      );
	public static readonly ABVariableInt   BOOST_PRICE_RESOURCE_MULTIPLIER                     = new ABVariableInt        ("BoostPrices.ResourceMultiplier",    10      );
	/// <summary>
	/// The key is GlobalXPMultiplier rather than anything like the field name. The in-code value of
	/// 1 leaves whatever it multiplies unchanged.
	/// </summary>
	public static readonly ABVariableFloat CANT_MAKE_UP_MY_MIND_XP_MULTIPLIER                  = new ABVariableFloat      ("GlobalXPMultiplier",                1f      );
	/// <summary>
	/// The key is ClawsUnlockLevel, which differs from the field name.
	/// </summary>
	public static readonly ABVariableInt   CAPSULE_CLAW_UNLOCK_LEVEL                           = new ABVariableInt        ("ClawsUnlockLevel",                  10      );
	/// <summary>
	/// In the mystery box group, the default of 70 sits between the min of 20 and the max of 400.
	/// The grabs-until-unlocked count of 400 equals the max. The variance of 0.5 is the only float
	/// in the group.
	/// </summary>
	public static readonly ABVariableFloat CAPSULE_MYSTERY_REWARD_GRAB_VARIANCE                = new ABVariableFloat      ("MysteryBox.GrabVariance",           0.5f    );
	public static readonly ABVariableInt   CAPSULE_MYSTERY_REWARD_GRABS_DECLINE_STEP           = new ABVariableInt        ("MysteryBox.GrabsDeclineStep",       10      );
	public static readonly ABVariableInt   CAPSULE_MYSTERY_REWARD_GRABS_DEFAULT                = new ABVariableInt        ("MysteryBox.GrabsDefault",           70      );
	public static readonly ABVariableInt   CAPSULE_MYSTERY_REWARD_GRABS_MAX                    = new ABVariableInt        ("MysteryBox.GrabsMax",               400     );
	public static readonly ABVariableInt   CAPSULE_MYSTERY_REWARD_GRABS_MIN                    = new ABVariableInt        ("MysteryBox.GrabsMin",               20      );
	public static readonly ABVariableInt   CAPSULE_MYSTERY_REWARD_UNLOCK_GRABS                 = new ABVariableInt        ("MysteryBox.GrabsUntilUnlocked",     400     );
	/// <summary>
	/// Claw upgrade inputs are base cost 10, level multiplier 20 and level exponent 1.2, all
	/// floats. The ceiling multiple of 20 is an int, so it takes whole numbers only.
	/// </summary>
	public static readonly ABVariableFloat CLAW_UPGRADE_BASE_COST                              = new ABVariableFloat      ("ClawUpgrades.BaseCost",              10f     );
	public static readonly ABVariableInt		 CLAW_UPGRADE_CEILING_MULTIPLE														 = new ABVariableInt				("ClawUpgrades.CeilingMultiple",			 20			 );
	public static readonly ABVariableFloat CLAW_UPGRADE_LEVEL_EXPONENT                         = new ABVariableFloat      ("ClawUpgrades.LevelExponent",         1.2f    );
	public static readonly ABVariableFloat CLAW_UPGRADE_LEVEL_MULTIPLIER                       = new ABVariableFloat      ("ClawUpgrades.LevelMultiplier",       20f     );
	/// <summary>
	/// The coin-capacity switch is off in code and is paired with a multiplier of 1.
	/// </summary>
	public static readonly ABVariableBool  CURRENCY_LIMITED_MAX_AVAILABILITY                   = new ABVariableBool       ("MaximumCoinCapacity.Availability",  false   );
	public static readonly ABVariableFloat CURRENCY_LIMITED_MAX_MULTIPLIER                     = new ABVariableFloat      ("MaximumCoinCapacity.Multiplier",    1f      );
	/// <summary>
	/// CoinShopBonusModifier has no dotted group prefix, unlike the package keys that follow it.
	/// </summary>
	public static readonly ABVariableFloat CURRENCY_LIMITED_SHOP_BONUS_MODIFIER                = new ABVariableFloat      ("CoinShopBonusModifier",             0.5f    );
	/// <summary>
	/// The coin shop has six packages, each an amount multiplier paired with a gem price. Per gem,
	/// variant 1 gives 1/25 = 0.04, variant 2 gives 3.5/40 ≈ 0.088, variant 3 gives ≈ 0.124,
	/// variant 4 gives ≈ 0.152, variant 5 gives 0.27 and variant 6 gives ≈ 0.317. The ratio
	/// therefore rises with every tier, and changing one half of a pair moves that tier's ratio.
	/// </summary>
	public static readonly ABVariableFloat CURRENCY_LIMITED_VARIANT_1_AMOUNT_MULTIPLIER        = new ABVariableFloat      ("CoinShopPackages.Variant1CapacityMultiplier",  1f      );
	public static readonly ABVariableInt   CURRENCY_LIMITED_VARIANT_1_PRICE                    = new ABVariableInt        ("CoinShopPackages.Variant1PriceGems",25      );
	public static readonly ABVariableFloat CURRENCY_LIMITED_VARIANT_2_AMOUNT_MULTIPLIER        = new ABVariableFloat      ("CoinShopPackages.Variant2CapacityMultiplier",  3.5f    );
	public static readonly ABVariableInt   CURRENCY_LIMITED_VARIANT_2_PRICE                    = new ABVariableInt        ("CoinShopPackages.Variant2PriceGems",40      );
	public static readonly ABVariableFloat CURRENCY_LIMITED_VARIANT_3_AMOUNT_MULTIPLIER        = new ABVariableFloat      ("CoinShopPackages.Variant3CapacityMultiplier",  9.333f  );
	public static readonly ABVariableInt   CURRENCY_LIMITED_VARIANT_3_PRICE                    = new ABVariableInt        ("CoinShopPackages.Variant3PriceGems",75      );
	public static readonly ABVariableFloat CURRENCY_LIMITED_VARIANT_4_AMOUNT_MULTIPLIER        = new ABVariableFloat      ("CoinShopPackages.Variant4CapacityMultiplier",  22.755f );
	public static readonly ABVariableInt   CURRENCY_LIMITED_VARIANT_4_PRICE                    = new ABVariableInt        ("CoinShopPackages.Variant4PriceGems",150     );
	public static readonly ABVariableFloat CURRENCY_LIMITED_VARIANT_5_AMOUNT_MULTIPLIER        = new ABVariableFloat      ("CoinShopPackages.Variant5CapacityMultiplier",  67.5f   );
	public static readonly ABVariableInt   CURRENCY_LIMITED_VARIANT_5_PRICE                    = new ABVariableInt        ("CoinShopPackages.Variant5PriceGems",250     );
	public static readonly ABVariableFloat CURRENCY_LIMITED_VARIANT_6_AMOUNT_MULTIPLIER        = new ABVariableFloat      ("CoinShopPackages.Variant6CapacityMultiplier",  158.333f);
	public static readonly ABVariableInt   CURRENCY_LIMITED_VARIANT_6_PRICE                    = new ABVariableInt        ("CoinShopPackages.Variant6PriceGems",500     );
	/// <summary>
	/// Facebook invites are on in code, with a key limiting them to 10 per day.
	/// </summary>
	public static readonly ABVariableBool  FACEBOOK_INVITE_AVAILABILITY                        = new ABVariableBool       ("Facebook.InviteAvailability",       true    );
	public static readonly ABVariableInt   FACEBOOK_INVITE_LIMIT_PER_DAY                       = new ABVariableInt        ("Facebook.InviteLimitPerDay",        10      );
	/// <summary>
	/// This float array starts with two zeros and rises through 0.02 up to 0.0975. It reaches 0.1
	/// at index 14 and stays flat after that, so no entry is ever smaller than the one before it.
	/// </summary>
	public static readonly ABVariableArrayFloat GRAB_FAIL_RATES                                = new ABVariableArrayFloat ("GrabFailRates",                     new float[] {0, 0, 0.02f, 0.035f, 0.05f, 0.06f, 0.07f, 0.075f, 0.08f, 0.085f, 0.09f, 0.0925f, 0.095f, 0.0975f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f});
	/// <summary>
	/// In the GemSaleVariables group, base 700 lies between the MIN entry (300) and the MAX entry
	/// (20000). RANGE is 0.5 and BIAS is 2.
	/// </summary>
	public static readonly ABVariableFloat GRAB_VALUE_BASE                                     = new ABVariableFloat      ("GemSaleVariables.GRAB_VALUE_BASE",                        700f    );
	public static readonly ABVariableFloat GRAB_VALUE_BIAS                                     = new ABVariableFloat      ("GemSaleVariables.GRAB_VALUE_BIAS",                        2f      );  
	/// <summary>
	/// Most influences come as a MODIFIER and EXPONENT pair. The modifiers are signed: lapsed buyer
	/// −150, sale purchases −250, no-sale purchases 620 and sales ignored 500. The exponents run
	/// from 0.72 to 2.4. The lapsed-buyer threshold (14) and the previous-purchase modifier (150)
	/// have no exponent partner.
	/// </summary>
	public static readonly ABVariableFloat GRAB_VALUE_LAPSED_BUYER_EXPONENT                    = new ABVariableFloat      ("GemSaleVariables.GRAB_VALUE_LAPSED_BUYER_EXPONENT",       0.72f    );  
	public static readonly ABVariableFloat GRAB_VALUE_LAPSED_BUYER_MODIFIER                    = new ABVariableFloat      ("GemSaleVariables.GRAB_VALUE_LAPSED_BUYER_MODIFIER",       -150f   );  
	public static readonly ABVariableFloat GRAB_VALUE_LAPSED_BUYER_THRESHOLD                   = new ABVariableFloat      ("GemSaleVariables.GRAB_VALUE_LAPSED_BUYER_THRESHOLD",      14f     );
	public static readonly ABVariableFloat GRAB_VALUE_MAX                                      = new ABVariableFloat      ("GemSaleVariables.GRAB_VALUE_MAX",                         20000f  );  
	public static readonly ABVariableFloat GRAB_VALUE_MIN                                      = new ABVariableFloat      ("GemSaleVariables.GRAB_VALUE_MIN",                         300f    );  
	public static readonly ABVariableFloat GRAB_VALUE_NO_SALE_PURCHASES_EXPONENT               = new ABVariableFloat      ("GemSaleVariables.GRAB_VALUE_NO_SALE_PURCHASES_EXPONENT",  1.25f   );  
	public static readonly ABVariableFloat GRAB_VALUE_NO_SALE_PURCHASES_MODIFIER               = new ABVariableFloat      ("GemSaleVariables.GRAB_VALUE_NO_SALE_PURCHASES_MODIFIER",  620f    );  
	public static readonly ABVariableFloat GRAB_VALUE_PREVIOUS_PURCHASE_MODIFIER               = new ABVariableFloat      ("GemSaleVariables.GRAB_VALUE_PREVIOUS_PURCHASE_MODIFIER",  150f    );
	public static readonly ABVariableFloat GRAB_VALUE_RANGE                                    = new ABVariableFloat      ("GemSaleVariables.GRAB_VALUE_RANGE",                       0.5f    );  
	public static readonly ABVariableFloat GRAB_VALUE_SALE_PURCHASES_EXPONENT                  = new ABVariableFloat      ("GemSaleVariables.GRAB_VALUE_SALE_PURCHASES_EXPONENT",     0.74f    );  
	public static readonly ABVariableFloat GRAB_VALUE_SALE_PURCHASES_MODIFIER                  = new ABVariableFloat      ("GemSaleVariables.GRAB_VALUE_SALE_PURCHASES_MODIFIER",     -250f   );  
	public static readonly ABVariableFloat GRAB_VALUE_SALES_IGNORED_EXPONENT                   = new ABVariableFloat      ("GemSaleVariables.GRAB_VALUE_SALES_IGNORED_EXPONENT",      2.4f    );
	public static readonly ABVariableFloat GRAB_VALUE_SALES_IGNORED_MODIFIER                   = new ABVariableFloat      ("GemSaleVariables.GRAB_VALUE_SALES_IGNORED_MODIFIER",      500f    );  
	/// <summary>
	/// The key is CoinIAPAvailability, which differs from the field name. It is on in code.
	/// </summary>
	public static readonly ABVariableBool  IAP_CURRENCY_LIMITED_AVAILABILITY                   = new ABVariableBool       ("CoinIAPAvailability",					true		);
	/// <summary>
	/// The interstitial settings are a master availability flag, a caching flag and a global
	/// cooldown, followed by one availability flag per placement. Every flag is true in code.
	/// </summary>
	public static readonly ABVariableBool  INTERSTITIAL_AVAILABILITY                           = new ABVariableBool       ("InterstitialAvailability",          true    );
	public static readonly ABVariableBool  INTERSTITIAL_CACHING_ENABLED                        = new ABVariableBool       ("InterstitialCachingEnabled",        true    );
	/// <summary>
	/// The cooldown key states its unit as seconds; the in-code value is 30.
	/// </summary>
	public static readonly ABVariableFloat INTERSTITIAL_GLOBAL_COOLDOWN_SECONDS                = new ABVariableFloat      ("InterstitialGlobalCooldownSeconds", 30f     );
	/// <summary>
	/// Each per-placement key ends with its placement name: game start, idle, machine changed,
	/// machine complete, not enough coins, on quit, prize line complete, and the claws, machine
	/// enter, machine exit, prize lines and shop screens.
	/// </summary>
	public static readonly ABVariableBool  INTERSTITIAL_PLACEMENT_AVAILABILITY_GAME_START      = new ABVariableBool       ("InterstitialPlacementAvailability.GameStart",         true);
	public static readonly ABVariableBool  INTERSTITIAL_PLACEMENT_AVAILABILITY_IDLE            = new ABVariableBool       ("InterstitialPlacementAvailability.Idle",         true);
	public static readonly ABVariableBool  INTERSTITIAL_PLACEMENT_AVAILABILITY_MACHINE_CHANGED = new ABVariableBool       ("InterstitialPlacementAvailability.MachineChanged",         true);
	public static readonly ABVariableBool  INTERSTITIAL_PLACEMENT_AVAILABILITY_MACHINE_COMPLETE= new ABVariableBool       ("InterstitialPlacementAvailability.MachineComplete",         true);
	public static readonly ABVariableBool  INTERSTITIAL_PLACEMENT_AVAILABILITY_NOT_ENOUGH_COINS= new ABVariableBool       ("InterstitialPlacementAvailability.NotEnoughCoins",         true);
	public static readonly ABVariableBool  INTERSTITIAL_PLACEMENT_AVAILABILITY_ON_QUIT         = new ABVariableBool       ("InterstitialPlacementAvailability.OnQuit",         true);
	public static readonly ABVariableBool  INTERSTITIAL_PLACEMENT_AVAILABILITY_PRIZE_LINE_COMPLETE      = new ABVariableBool       ("InterstitialPlacementAvailability.PrizeLineComplete",         true);
	public static readonly ABVariableBool  INTERSTITIAL_PLACEMENT_AVAILABILITY_SCREEN_CLAWS    = new ABVariableBool       ("InterstitialPlacementAvailability.ScreenClaws",         true);
	public static readonly ABVariableBool  INTERSTITIAL_PLACEMENT_AVAILABILITY_SCREEN_MACHINE_ENTER = new ABVariableBool       ("InterstitialPlacementAvailability.ScreenMachineEnter",         true);
	public static readonly ABVariableBool  INTERSTITIAL_PLACEMENT_AVAILABILITY_SCREEN_MACHINE_EXIT = new ABVariableBool       ("InterstitialPlacementAvailability.ScreenMachineExit",         true);
	public static readonly ABVariableBool  INTERSTITIAL_PLACEMENT_AVAILABILITY_SCREEN_PRIZE_LINES = new ABVariableBool       ("InterstitialPlacementAvailability.ScreenPrizeLines",         true);
	public static readonly ABVariableBool  INTERSTITIAL_PLACEMENT_AVAILABILITY_SCREEN_SHOP     = new ABVariableBool       ("InterstitialPlacementAvailability.ScreenShop",         true);
	/// <summary>
	/// The quit placement is addressed by the string "game_quit" rather than by a boolean switch.
	/// </summary>
	public static readonly ABVariableString INTERSTITIAL_QUIT_PLACEMENT_ID                     = new ABVariableString     ("InterstitialQuitPlacementId",                          "game_quit");
	/// <summary>
	/// Interstitials unlock at level 4 in code.
	/// </summary>
	public static readonly ABVariableInt   INTERSTITIALS_UNLOCK_LEVEL                          = new ABVariableInt        ("InterstitialsUnlockLevel",          4       );
	/// <summary>
	/// DisabledMetricEvents holds a string, and SendLeanplumMetrics is a separate on/off switch, on
	/// in code.
	/// </summary>
	public static readonly ABVariableString LEANPLUM_DISABLED_EVENTS                           = new ABVariableString     ("DisabledMetricEvents", string.Empty);
	public static readonly ABVariableBool  LEANPLUM_METRICS_ENABLED                            = new ABVariableBool       ("SendLeanplumMetrics",               true);
	/// <summary>
	/// Machine cost and unlock level pairs are boardwalk 7 at 18, deep sea 10 at 30, lost ruins 14
	/// at 40, fantasy land 20 at 48 and starry nile 30 at 56. Arcade costs 5 and has no unlock key.
	/// Taken in unlock order, each later machine costs more. The fields are sorted by name, not by
	/// unlock level.
	/// </summary>
	public static readonly ABVariableInt MACHINE_ARCADE_COST                                   = new ABVariableInt        ("MachineCosts.ArcadeCost",            5      );
	public static readonly ABVariableInt MACHINE_BOARDWALK_COST                                = new ABVariableInt        ("MachineCosts.BoardwalkCost",         7      );
	public static readonly ABVariableInt MACHINE_BOARDWALK_UNLOCK_LEVEL                        = new ABVariableInt        ("MachineUnlockLevels.BoardwalkUnlockLevel", 18      );
	public static readonly ABVariableInt MACHINE_DEEP_SEA_COST                                 = new ABVariableInt        ("MachineCosts.DeepSeaCost",         10      );
	public static readonly ABVariableInt MACHINE_DEEP_SEA_UNLOCK_LEVEL                         = new ABVariableInt        ("MachineUnlockLevels.DeepSeaUnlockLevel", 30      );
	public static readonly ABVariableInt MACHINE_FANTASY_LAND_COST                             = new ABVariableInt        ("MachineCosts.FantasyLandCost",      20      );
	public static readonly ABVariableInt MACHINE_FANTASY_LAND_UNLOCK_LEVEL                     = new ABVariableInt        ("MachineUnlockLevels.FantasyLandUnlockLevel", 48      );
	public static readonly ABVariableInt MACHINE_LOST_RUINS_COST                               = new ABVariableInt        ("MachineCosts.LostRuinsCost",        14      );
	public static readonly ABVariableInt MACHINE_LOST_RUINS_UNLOCK_LEVEL                       = new ABVariableInt        ("MachineUnlockLevels.LostRuinsUnlockLevel",  40      );
	public static readonly ABVariableInt MACHINE_STARRY_NILE_COST                              = new ABVariableInt        ("MachineCosts.StarryNileCost",       30      );
	public static readonly ABVariableInt MACHINE_STARRY_NILE_UNLOCK_LEVEL                      = new ABVariableInt        ("MachineUnlockLevels.StarryNileUnlockLevel", 56      );
	/// <summary>
	/// Notifications are capped at 4 per day, at least 2 hours apart. Sending all 4 therefore needs
	/// a span of at least 6 hours: 0, 2, 4 and 6.
	/// </summary>
	public static readonly ABVariableInt NOTIFICATIONS_MAX_PER_DAY                             = new ABVariableInt        ("Notifications.MaxPerDay",       4);
	public static readonly ABVariableInt NOTIFICATIONS_MIN_HOURS_BETWEEN                       = new ABVariableInt        ("Notifications.MinHoursBetween", 2);
	/// <summary>
	/// Prize wheel values in code are jackpot base 250, jackpot increment 5 and spin cost 25.
	/// </summary>
	public static readonly ABVariableInt PRIZE_WHEEL_JACKPOT_BASE                              = new ABVariableInt        ("PrizeWheel.JackpotBase",            250     );
	public static readonly ABVariableInt PRIZE_WHEEL_JACKPOT_INCREMENT                         = new ABVariableInt        ("PrizeWheel.JackpotIncrement",       5       );
	public static readonly ABVariableInt PRIZE_WHEEL_SPIN_COST                                 = new ABVariableInt        ("PrizeWheel.SpinCost",               25      );
	/// <summary>
	/// The key ends in ACTIVATION_MAX_CURRENCY_PREMIUM, which differs from the field name. Both
	/// sale activation values are 250 in code.
	/// </summary>
	public static readonly ABVariableInt SALE_ACTIVATION_CURRENCY_PREMIUM                      = new ABVariableInt        ("GemSaleVariables.ACTIVATION_MAX_CURRENCY_PREMIUM", 250     );
	public static readonly ABVariableInt SALE_ACTIVATION_GRABS_DEFAULT                         = new ABVariableInt        ("GemSaleVariables.SALE_ACTIVATION_GRABS_DEFAULT",  250     );
	/// <summary>
	/// This int array holds 0, 500, 1000, 2000 and 4000: the first entry needs nothing, and each
	/// step after 500 doubles.
	/// </summary>
	public static readonly ABVariableArrayInt STARTER_PACK_GRAB_REQUIREMENTS                   = new ABVariableArrayInt   ("StarterPackGrabRequirements",       new int[] {0, 500, 1000, 2000, 4000} );
	/// <summary>
	/// For the Beldarex button highlight, the activate threshold (5) is below the deactivate
	/// threshold (8) in code, and the highlight switch is on.
	/// </summary>
	public static readonly ABVariableInt BELDAREX_BUTTON_HIGHLIGHT_ACTIVATE_THRESHOLD            = new ABVariableInt        ("Beldarex.ButtonHighlightActivateThreshold", 5       );
	public static readonly ABVariableInt BELDAREX_BUTTON_HIGHLIGHT_DEACTIVATE_THRESHOLD          = new ABVariableInt        ("Beldarex.ButtonHighlightDeactivateThreshold", 8       );
	public static readonly ABVariableBool BELDAREX_BUTTON_HIGHLIGHT_ENABLED                      = new ABVariableBool       ("Beldarex.ButtonHighlightEnabled",     true    );
	public static readonly ABVariableInt BELDAREX_REWARD_METHOD                                  = new ABVariableInt        ("BeldarexRewardMethod",                1       );
	/// <summary>
	/// The key is CoinCollectionFTUE, which differs from the field name. It is off in code.
	/// </summary>
	public static readonly ABVariableBool	USE_TUTORIAL_SCREEN_MACHINE_01_FIRST_SESSION         = new ABVariableBool       ("CoinCollectionFTUE",				  false    );
	/// <summary>
	/// Video ad caching is on. The GemsPerVideoCompleted key carries an in-code value of 4.
	/// </summary>
	public static readonly ABVariableBool  VIDEO_AD_CACHING_ENABLED                            = new ABVariableBool       ("VideoAdCachingEnabled",             true    );
	public static readonly ABVariableInt   VIDEO_CURRENCY_PREMIUM_REWARD_AMOUNT                = new ABVariableInt        ("GemsPerVideoCompleted",             4       );

        /// <summary>
        /// This is a static guard, so it is shared by every caller for the lifetime of the app
        /// domain.
        /// </summary>
        private static bool s_initialize_called = false;
        /// <summary>
        /// The first call sets the guard. Later calls find it already true and change nothing, so
        /// calling this repeatedly is harmless.
        /// </summary>
        public static void initialize()
        {
            if (!s_initialize_called)
            {
                s_initialize_called = true;
            }
        }
}
