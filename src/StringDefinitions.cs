/*
 * Holds the game's player-facing text as enum-keyed lookup tables and constant format templates,
 * and turns game objects into display strings. The build_* methods inspect an objective, reward,
 * resource type or bonus type, pick the matching table entry or literal, and fill its placeholders
 * with string.Format. build_string and build_plurality sit underneath most of them to produce
 * number-plus-noun text. Several builders read live state from singletons such as the player,
 * resource manager, machine manager and prize line manager, so their output changes as the game is
 * played. When nothing matches, most builders return the ERROR_TODO template filled with the
 * value's name instead of throwing. get_loading_screen_string keeps its last pick in static state.
 */
using UnityEngine;

using System.Collections.Generic;
using System;

public static class StringDefinitions
{
	/// <summary>
	/// Flavour line for each machine, keyed by machine type; this class only declares the table and
	/// never reads it.
	/// </summary>
	public static readonly Dictionary<MachineType,string> MACHINE_CHARACTER_TEXT	= new Dictionary<MachineType, string>()
	{
		{ MachineType.Arcade, "Set a high score at the local Arcade!" },
		{ MachineType.Boardwalk, "Take a stroll on the Boardwalk and enjoy the seaside attractions!" },
		{ MachineType.DeepSea, "Explore an underwater wonderland filled with sunken treasure!" },
		{ MachineType.LostRuins, "Discover hidden riches deep within the jungle!" },
		{ MachineType.FantasyLand, "Experience an adventure fit for a king!" },
		{ MachineType.StarryNile, "Roam the sands in search of ancient secrets!" },
		{ MachineType.Invalid, "TODO: MachineType.Invalid Character Text" },
	};
	/// <summary>
	/// Boost descriptions keyed by boost type; they are plain text with no placeholders.
	/// </summary>
	public static readonly Dictionary<BoostType, string>			DESCRIPTIONS_BOOST				= new Dictionary<BoostType, string>(){
		{ BoostType.ResourceMultiplier, "Doubles the rewards inside treasure capsules!" }, 
		{ BoostType.MagnetClaw, "Grab multiple items at once with a magnetized claw!" }, 
		{ BoostType.FastRope, "Increases claw speed for faster item collection!" }, 
		};
	/// <summary>
	/// Long descriptions of claw bonuses. DISPLAY_NAMES_CLAW_BONUS below holds the short names for
	/// the same keys.
	/// </summary>
	public static readonly Dictionary<ClawBonusType,string>		DESCRIPTIONS_CLAW_BONUS			= new Dictionary<ClawBonusType, string>(){
		{ ClawBonusType.PlayerResourceRandom, "Each grab has a chance to award Coins, Tickets, and XP!  Higher levels give more resources!" }, 
		{ ClawBonusType.BoostResourceMultiplier, "Each grab has a chance to give you the Resource Doubler Boost!  Higher levels add extra time to the boost!" }, 
		{ ClawBonusType.BoostMagnetClaw, "Each grab has a chance to give you the Magnet Claw Boost!  Higher levels add extra time to the boost!" }, 
		{ ClawBonusType.BoostFastRope, "Each grab has a chance to give you the Fast Claw Boost!  Higher levels add extra time to the boost!" }, 
		{ ClawBonusType.Random, "Each grab has a chance to cause random effects!  Higher levels activate more powerful effects!" }, 
		{ ClawBonusType.PowerTornado, "Each grab has a chance to spawn a rampaging tornado that collects items!  Higher levels create longer lasting tornadoes!" }, 
		{ ClawBonusType.PowerSpawnUncommonLoot, "Each grab has a chance to spawn rare items for you to collect!  Higher levels increase the chance for more rare items to appear!" }, 
		{ ClawBonusType.PowerExplosion, "Each grab has a chance to explode, sending items flying!  Higher levels increase the chance for more explosions!" }, 
		{ ClawBonusType.PowerAcquisitionRandom, "Each grab has a chance to collect several random items from the machine!  Higher levels increase the chance to collect even more items!" }, 
		{ ClawBonusType.PowerLightning, "Each grab has a chance to cause lightning to strike nearby treasure capsules and collect them!  Higher levels increase the chance for more lightning strikes!" }, 
		};
	/// <summary>
	/// Short claw bonus names, read only through build_string(ClawBonusType), which falls back to
	/// ERROR_TODO for a key not listed here.
	/// </summary>
	public static readonly Dictionary<ClawBonusType,string>		DISPLAY_NAMES_CLAW_BONUS		= new Dictionary<ClawBonusType, string>(){
		{ ClawBonusType.PlayerResourceRandom, "Lucky Loot" }, 
		{ ClawBonusType.BoostResourceMultiplier, "Capsule Hunter" }, 
		{ ClawBonusType.BoostMagnetClaw, "Magnetic Grip" }, 
		{ ClawBonusType.BoostFastRope, "Hyperdrive" }, 
		{ ClawBonusType.Random, "Wild Card" }, 
		{ ClawBonusType.PowerTornado, "Clawnado" }, 
		{ ClawBonusType.PowerSpawnUncommonLoot, "Rare Reward" }, 
		{ ClawBonusType.PowerExplosion, "Explosive Grabs" }, 
		{ ClawBonusType.PowerAcquisitionRandom, "Multi-Collect" }, 
		{ ClawBonusType.PowerLightning, "Lightning Storm" }, 
		};
	/// <summary>
	/// Singular tag names, chosen by build_string(LootTag, int) when the quantity is 1 or less.
	/// </summary>
	private static readonly Dictionary<LootTag,string>				LOOT_TAG_NAME_SINGULAR			= new Dictionary<LootTag, string>(){
		{ LootTag.Bear, "Bear" }, 
		{ LootTag.Dog, "Dog" }, 
		{ LootTag.Cat, "Cat" }, 
		{ LootTag.Bird, "Bird" }, 
		{ LootTag.Pony, "Pony" }, 
		{ LootTag.Monkey, "Monkey" }, 
		{ LootTag.Food, "Food" }, 
		{ LootTag.Fish, "Fish" }, 
		{ LootTag.Mouse, "Mouse" }, 
		{ LootTag.Bunny, "Bunny" }, 
		{ LootTag.Reptile, "Reptile" }, 
		};
	/// <summary>
	/// Plural tag names, chosen when the quantity is above 1. Irregular forms such as Mice are
	/// spelled out, and Food is the same in both tables.
	/// </summary>
	private static readonly Dictionary<LootTag,string>				LOOT_TAG_NAME_PLURAL			= new Dictionary<LootTag, string>(){
		{ LootTag.Bear, "Bears" }, 
		{ LootTag.Dog, "Dogs" }, 
		{ LootTag.Cat, "Cats" }, 
		{ LootTag.Bird, "Birds" }, 
		{ LootTag.Pony, "Ponies" }, 
		{ LootTag.Monkey, "Monkeys" }, 
		{ LootTag.Food, "Food" }, 
		{ LootTag.Fish, "Fishes" }, 
		{ LootTag.Mouse, "Mice" }, 
		{ LootTag.Bunny, "Bunnies" }, 
		{ LootTag.Reptile, "Reptiles" }, 
		};
	/// <summary>
	/// Full resource descriptions. For CurrencyLimited, {0} takes the grab cost and {1} the collect
	/// amount. For XP, {0} takes the progress text. For PrizeWheelSpin, {0} takes the count and {1}
	/// the noun. The other entries are returned as they are.
	/// </summary>
	private static Dictionary<PlayerResourceType,string>			DESCRIPTIONS_RESOURCES			= new Dictionary<PlayerResourceType, string>(){
		{ PlayerResourceType.CurrencyLimited, "Each grab costs you {0} on this machine. You get more Coins over time, and you can collect them from the machine selection screen!\n\nCoin Bonus: {1} " }, 
		{ PlayerResourceType.CurrencyPrimary, "Tickets are used to upgrade your Claw!  Collect capsules or exchange Prizes to get more!" }, 
		{ PlayerResourceType.CurrencyPremium, "Gems are used to spin the Prize Wheel and to purchase Coins and Boosts." }, 
		{ PlayerResourceType.XP, "Collect items to gain XP and Level Up!\nThis will unlock features and new Machines with unique Prizes!\n\nLevel Progress:\n{0} XP" }, 
		{ PlayerResourceType.PrizeWheelSpin, "You have {0} {1}!" }, 
		};
	/// <summary>
	/// Brief resource descriptions. They are used when the brief flag is set, and always for
	/// CurrencyLimited when no machine logic is running; that CurrencyLimited entry takes only the
	/// collect amount in {0}.
	/// </summary>
	private static readonly Dictionary<PlayerResourceType,string>	DESCRIPTIONS_RESOURCES_BRIEF	= new Dictionary<PlayerResourceType, string>(){
		{ PlayerResourceType.CurrencyLimited, "Use Coins to make grabs and collect items.\n\nCoin Bonus: {0} Coins" }, 
		{ PlayerResourceType.CurrencyPrimary, "Tickets are used to upgrade your Claw!" }, 
		{ PlayerResourceType.CurrencyPremium, "Gems are used to purchase Coins, Boosts, and to spin the Prize Wheel" }, 
		{ PlayerResourceType.XP, "Gain more XP by collecting items and you will level up over time!" }, 
		{ PlayerResourceType.PrizeWheelSpin, "{0} {1}!" }, 
		};
	/// <summary>
	/// Full prize line bonus descriptions, picked when build_description(PrizeLineBonusType) is
	/// called without the brief flag.
	/// </summary>
	private static readonly Dictionary<PrizeLineBonusType,string>	DESCRIPTIONS_PRIZE_LINE_BONUS	= new Dictionary<PrizeLineBonusType, string>(){
		{ PrizeLineBonusType.RegenAmount, "Increases the number of Coins in your Coin Bonus!\nHigher ranks increase this more!" }, 
		{ PrizeLineBonusType.RegenTotalTime, "Increases how fast your Coin Bonus is ready to collect!\nHigher ranks increase this more!" }, 
		{ PrizeLineBonusType.AcquisitionResourceLimited, "Increases the number of Coins in Capsules!\nHigher ranks increase this more!" }, 
		{ PrizeLineBonusType.AcquisitionResourcePrimary, "Increases the number of Tickets in Capsules!\nHigher ranks increase this more!" }, 
		{ PrizeLineBonusType.AcquisitionRewardXp, "Increases the XP gained from all items!\nHigher ranks increase this more!" }, 
		{ PrizeLineBonusType.ImprovedClawFind, "Increases the chance to find better Claws!\nHigher ranks further improve average Claw quality!" }, 
		{ PrizeLineBonusType.SpawnRandomRarePrize, "Increases the number of rare Prizes that appear!\nHigher ranks increase this more!" }, 
		{ PrizeLineBonusType.BoostDurationResourceMultiplier, "Increases the duration of collected Resource Doubler Boosts!\nHigher ranks increase this more!" }, 
		{ PrizeLineBonusType.BoostDurationMagnetClaw, "Increases the duration of collected Magnet Claw Boosts!\nHigher ranks increase this more!" }, 
		{ PrizeLineBonusType.BoostDurationFastRope, "Increases the duration of collected Fast Claw Boosts!\nHigher ranks increase this more!" }, 
		};
	/// <summary>
	/// Brief prize line bonus descriptions for the same keys, picked when brief is true.
	/// </summary>
	private static readonly Dictionary<PrizeLineBonusType,string>	DESCRIPTIONS_PRIZE_LINE_BONUS_BRIEF	= new Dictionary<PrizeLineBonusType, string>(){
		{ PrizeLineBonusType.RegenAmount, "More Coins in your Coin Bonus!" }, 
		{ PrizeLineBonusType.RegenTotalTime, "Coin Bonus is ready faster!" }, 
		{ PrizeLineBonusType.AcquisitionResourceLimited, "More Coins in Capsules!" }, 
		{ PrizeLineBonusType.AcquisitionResourcePrimary, "More Tickets in Capsules!" }, 
		{ PrizeLineBonusType.AcquisitionRewardXp, "More XP gained from all items!" }, 
		{ PrizeLineBonusType.ImprovedClawFind, "Increases the chance to find better Claws!" }, 
		{ PrizeLineBonusType.SpawnRandomRarePrize, "More rare Prizes appear!" }, 
		{ PrizeLineBonusType.BoostDurationResourceMultiplier, "Resource Doubler Boost lasts longer!" }, 
		{ PrizeLineBonusType.BoostDurationMagnetClaw, "Magnet Claw Boost lasts longer!" }, 
		{ PrizeLineBonusType.BoostDurationFastRope, "Fast Claw Boost lasts longer!" }, 
		};
	/// <summary>
	/// Tips and joke lines drawn at random by get_loading_screen_string.
	/// </summary>
	private static readonly List<string>							LOADING_TEXT					= new List<string>(){
		"Prize Line bonuses grow stronger with each rank.", 
		"Prize Line bonuses are combined across machines!", 
		"Spin the Prize Wheel for amazing rewards!", 
		"The Prize Wheel's Jackpot increases with every spin!", 
		"Capsules contain random rewards.", 
		"The number of stars on a Prize show how rare it is.", 
		"You can toggle sound on and off in the options menu.", 
		"Receiving a boost more than once will extend its duration.", 
		"Check back often to get free coins from your Coin Bonus!", 
		"Each machine has a different Coin cost to grab.", 
		"Come play every day to get a daily reward!", 
		"If you miss a day, your daily reward resets.", 
		"Use Tickets to upgrade your Claw!", 
		"Claws can have up to 4 different special abilities!", 
		"Tornadoes collect items for you!", 
		"Explosions can toss items into the collection bin!", 
		"Lightning Strikes only open Capsules!", 
		"You can sell extra Prizes and Claws for Tickets!", 
		"Collect up to 4 items at once with the Magnet Claw Boost!", 
		"The Treasure Doubler Boost doubles Capsule rewards!", 
		"Glowing capsules have double rewards!", 
		"The Fast Claw Boost helps you collect items faster!", 
		"Higher level machines give you better rewards!", 
		"Add Facebook friends to permanently increase your Coin Bonus!", 
		"Each machine has 36 Trophies to collect!", 
		"Collecting Prize Line Trophies gives you powerful bonuses!", 
		"Collect your Coin Bonus on the machine selection screen.", 
		"Filling Machine...", 
		"Arranging Prizes...", 
		"Minting Coins...", 
		"Printing Tickets...", 
		"Polishing Gems...", 
		"Collect 'em all!", 
		"Do you even lift?", 
		"Claw-dropping action!", 
		"Gripping gameplay!", 
		"Fun is up for grabs!", 
		"You can't escape the long arm of the claw!", 
		"Good luck, have fun!", 
		};
	
	/// <summary>
	/// Index of the loading line returned last. It starts at -1, which no draw can produce, so the
	/// first call accepts any index.
	/// </summary>
	private static int s_last_string_index = -1;
	
	/// <summary>
	/// The currency names below are returned by build_plurality, singular for a quantity of exactly
	/// one and the plural form otherwise.
	/// </summary>
	public const string CURRENCY_LIMITED = "Coin";
	public const string CURRENCY_LIMITED_PLURAL = "Coins";
	public const string CURRENCY_PREMIUM = "Gem";
	public const string CURRENCY_PREMIUM_PLURAL = "Gems";
	public const string CURRENCY_PRIMARY = "Ticket";
	public const string CURRENCY_PRIMARY_PLURAL = "Tickets";
	public const string DEBUG_DESCRIPTION_NETWORK_CONNECTED = "Connected to Internet";
	public const string DEBUG_DESCRIPTION_NETWORK_LOST = "Lost Internet Connection";
	public const string DEBUG_DESCRIPTION_OFFER_WALL = "Did you complete\nan offer?";
	public const string DEBUG_DESCRIPTION_VIDEO_AD = "Did you watch\nthe video ad?";
	public const string DEBUG_TITLE_OFFER_LOOP_SUPPRESSED = "Offer Loop Suppressed";
	public const string DEBUG_TITLE_OFFER_WALL = "Offer Wall";
	public const string DEBUG_TITLE_VIDEO_AD = "Video Ad";
	/// <summary>
	/// The constants from here on are format templates; {0} and {1} are filled by callers through
	/// string.Format, so the number of arguments must match the placeholders.
	/// </summary>
	public const string DESCRIPTION_AD_REMOVAL = "Any purchase of {0} removes ads forever!";
	/// <summary>
	/// Shows current level over maximum; DESCRIPTION_CLAW_LEVEL_MAX shows the level alone.
	/// </summary>
	public const string DESCRIPTION_CLAW_LEVEL = "Level {0} / {1}";
	public const string DESCRIPTION_CLAW_LEVEL_MAX = "Level {0}";
	public const string DESCRIPTION_CLAW_MAXED = "Fully Upgraded!";
	public const string DESCRIPTION_CLAWS_COMING_SOON = "Claw customization is coming! Check back soon!";
	public const string DESCRIPTION_CLAWS_LOCKED = "Unlocks at level {0}!\n\nCollect and upgrade Claws with awesome special powers!";
	public const string DESCRIPTION_CLAWS_LOW_INVENTORY = "First collect a Claw capsule, then you can upgrade its unique special abilities!";
	public const string DESCRIPTION_COMPLETE = "Complete";
	public const string DESCRIPTION_CONFIRM_PURCHASE = "Purchase {0} for {1}?";
	public const string DESCRIPTION_CONFIRM_SELL = "Sell {0} for {1}?";
	public const string DESCRIPTION_CONNECT_FOR_MISSIONS = "Connect to the Internet for more Missions!";
	public const string DESCRIPTION_CURRENCY_LIMITED_AT_MAX = "You cannot collect your Bonus until you have less than {0} Coins.";
	public const string DESCRIPTION_CURRENCY_OFFER_INCOMPLETE = "Completed offers may take some time to process.";
	public const string DESCRIPTION_CURRENCY_OFFER_SUCCESS = "Complete more offers to earn more!";
	public const string DESCRIPTION_EARNED = "You earned a {0}!";
	public const string DESCRIPTION_EARNED_PLURAL = "You earned {0}!";
	public const string DESCRIPTION_FACEBOOK_APP_REQUEST = "Come play Prize Claw 2 with me!";
	public const string DESCRIPTION_FACEBOOK_INVITE_MAXED = "You've reached the Max Coin Bonus from friends!";
	public const string DESCRIPTION_FACEBOOK_LOGIN = "Connect to Facebook for perks from your friends!";
	public const string DESCRIPTION_FACEBOOK_LOGIN_REWARD = "Connect to Facebook for an instant reward and perks as your friends join too!";
	public const string DESCRIPTION_FACEBOOK_LOGOUT = "Disconnect from Facebook?\n\nYou'll miss out on great bonuses from your friends!";
	public const string DESCRIPTION_FACEBOOK_NEXT_REWARD = "Next upgrade with 1 new friend!";
	public const string DESCRIPTION_FACEBOOK_NEXT_REWARD_PLURAL = "Next upgrade with {0} new friends!";
	public const string DESCRIPTION_FREE_CURRENCY_LOCKED = "You can earn more {0} for FREE once you reach level {1}!";
	public const string DESCRIPTION_INCOMPLETE = "Incomplete";
	public const string DESCRIPTION_LEVEL_CAP = "You have reached the MAX level! Go outside and stretch your legs, you've earned it!";
	public const string DESCRIPTION_LOGIN_REWARD = "{0}\nShare your achievement with your friends!";
	public const string DESCRIPTION_MACHINE_COMPLETE = "{0} Completed!";
	public const string DESCRIPTION_MAX_BOOSTS = "You may have {0} active Boosts.";
	public const string DESCRIPTION_MISSION_SYSTEM_LOCKED = "Missions unlock\nat level {0}!";
	public const string DESCRIPTION_MISSIONS_COMING_SOON = "Missions are coming! Check back soon!";
	public const string DESCRIPTION_MISSIONS_LEVEL_LOCKED = "More Missions\nunlock at level {0}!";
	public const string DESCRIPTION_NUM_BOOSTS = "{0} Boosts";
	public const string DESCRIPTION_NUM_VIDEOS_TO_GO = "{0} videos to go!";
	public const string DESCRIPTION_ONE_VIDEO_TO_GO = "1 video to go!";
	public const string DESCRIPTION_PLAYER_RESOURCE_OVERFLOW = "You've maxed your resource!\n\n{0}";
	public const string DESCRIPTION_PRIZE_LINE_STATUS = "{0} of {1}";
	public const string DESCRIPTION_PRIZE_WHEEL = "SPIN the Prize Wheel for a chance to win rare PRIZES and more!";
	public const string DESCRIPTION_UNLOCK_LEVEL = "Unlocks at\nLevel {0}";
	public const string DESCRIPTION_WATCH_MORE_VIDEOS = "Watch more videos and earn more {0}!";
	public const string DESCRIPTION_WATCH_VIDEOS_CANCELLED = "You must finish watching the video to earn {0}.";
	public const string DESCRIPTION_YOU_WON = "You won a {0}!";
	public const string DESCRIPTION_YOU_WON_PLURAL = "You won {0}!";
	public const string ERROR_BILLING_NOT_AVAILABLE = "Billing is not yet available.";
	public const string ERROR_CANT_ACTIVATE_CLAW = "Could not activate claw!";
	public const string ERROR_CANT_SELL_LAST_CLAW = "You can't sell your last Claw!";
	public const string ERROR_CANT_SELL_LAST_PRIZE = "You can't sell your last {0}!";
	public const string ERROR_CANT_UPGRADE_ATTRIBUTE = "Can't update attribute!\nIt's already {0} / {1}.";
	public const string ERROR_INVENTORY_FULL = "Inventory Full!";
	public const string ERROR_MAX_BOOSTS_ACTIVE = "You already have the maximum amount of active Boosts!";
	public const string ERROR_NO_INTERNET = "Internet Connection Required";
	public const string ERROR_NOT_ENOUGH_CURRENCY_LIMITED = "You don't have enough Coins.\n\nThis machine costs {0} each grab.\n\nWait or buy some more!";
	public const string ERROR_NOT_ENOUGH_CURRENCY_PREMIUM = "You don't have enough Gems.\n\nBuy some more!";
	public const string ERROR_NOT_ENOUGH_CURRENCY_PRIMARY = "You don't have enough Tickets.\n\nCollect more capsules or sell some Prizes.";
	public const string ERROR_OVER_BIN = "Can't grab over the collection bin.";
	/// <summary>
	/// Fallback template used throughout this class. Callers put the unmatched value's ToString
	/// into {0}, so an unhandled type shows up as readable text instead of an exception.
	/// </summary>
	public const string ERROR_TODO = "TODO: {0}";
	public const string FACEBOOK_DESCRIPTION_CLAW_MAXED = "I fully upgraded my {0} to Level {1}!";
	public const string FACEBOOK_DESCRIPTION_INVITE_LIMIT = "You have sent the max number of invites for today.\n\nSend some more tomorrow!";
	public const string FACEBOOK_DESCRIPTION_JACKPOT = "I hit the Jackpot on the Prize Wheel!";
	public const string FACEBOOK_DESCRIPTION_LEVEL_UP = "I reached Level {0}!";
	public const string FACEBOOK_DESCRIPTION_LOGIN_REWARD = "I collected {0} for playing today!";
	public const string FACEBOOK_DESCRIPTION_MACHINE_COMPLETE = "I finally completed all of my {0} collections!";
	public const string FACEBOOK_DESCRIPTION_MACHINE_UNLOCKED = "I just unlocked the {0} machine!";
	public const string FACEBOOK_FEED_NAME_CLAW_MAXED = "Claw Upgraded";
	public const string FACEBOOK_FEED_NAME_JACKPOT = "Jackpot!";
	public const string FACEBOOK_FEED_NAME_LEVEL_UP = "Level Up";
	public const string FACEBOOK_FEED_NAME_LOGIN_REWARD = "Loyalty Bonus";
	public const string FACEBOOK_FEED_NAME_MACHINE_COMPLETE = "{0} Completed";
	public const string FACEBOOK_FEED_NAME_MACHINE_UNLOCKED = "{0} Unlocked";
	public const string FLYOFF_NEW_CLAW = "New Claw!";
	public const string LABEL_CONNECTING = "Connecting...";
	public const string LABEL_FACEBOOK_INVITE_FRIENDS = "Invite Friends";
	public const string LABEL_FACEBOOK_LOGIN = "Connect";
	public const string LABEL_FACEBOOK_LOGOUT = "Logout";
	public const string LABEL_GOOGLE_LOGIN = "Sign in";
	public const string LABEL_GOOGLE_LOGOUT = "Sign out";
	/// <summary>
	/// Singular and plural minute labels; the caller chooses between them.
	/// </summary>
	public const string LABEL_MINUTE = "{0} Minute";
	public const string LABEL_MINUTES = "{0} Minutes";
	public const string PRIZE_WHEEL_SPIN = "Free Spin";
	public const string PRIZE_WHEEL_SPIN_PLURAL = "Free Spins";
	public const string RESOURCE_XP = "XP";
	public const string TITLE_CLAWS = "Claws";
	public const string TITLE_CONGRATULATIONS = "Congratulations!";
	public const string TITLE_ERROR = "Error";
	public const string TITLE_EXCHANGE_PRIZE = "Exchange one {0}\nfor {1} Tickets";
	public const string TITLE_FACEBOOK = "Facebook";
	public const string TITLE_FACEBOOK_APP_REQUEST = "Invite friends to play Prize Claw 2!";
	public const string TITLE_FACEBOOK_SHARE = "Share with Friends";
	public const string TITLE_INVALID_GRAB = "Invalid Grab";
	public const string TITLE_MISSIONS = "Missions";
	public const string TITLE_NOT_ENOUGH = "Not Enough {0}!";
	public const string TITLE_PLAYER_RESOURCE_OFFER = "Want more {0}?";
	public const string TITLE_PURCHASE = "Purchase";
	public const string TITLE_SELECT_SAVED_GAME = "Select Saved Game";
	public const string TITLE_SELL = "Sell";
	
	/// <summary>
	/// Builds a bonus line from a fixed bracketed prefix, a plus sign, the quantity with group
	/// separators and the pluralised resource name. For example, CurrencyLimited and 1500 give the
	/// prefix followed by "+ 1,500 Bonus Coins" under a culture that groups with commas.
	/// </summary>
	public static string build_bonus_string(PlayerResourceType resource_type, int quantity)
	{
		return "[12ff00]+ " + quantity.ToString("N0") + " Bonus " + build_plurality(resource_type, quantity);
	}

	/// <summary>
	/// Turns an objective into its task sentence. The type checks run in order and the first match
	/// returns, so a subclass listed after one of its base types would be caught by the base
	/// branch.
	/// </summary>
	public static string build_description(ObjectiveBase objective)
	{
		// Only acquisition objectives carry a target count. Every other objective gets 0 here,
		// which the "> 1" tests below treat like 1 and the "== 1" tests treat as plural.
		int required_acquisition = (objective is ObjectiveAcquisitionBase) ? (objective as ObjectiveAcquisitionBase).RequiredAcquisition : 0;
		
		if(objective is ObjectiveResource)
		{
			return string.Format("Collect {0}", build_string((objective as ObjectiveResource).ResourceType, required_acquisition));
		}
		if(objective is ObjectiveLoot)
		{
			// If the loot lookup returns null, this branch falls through to the later checks and
			// usually ends at the ERROR_TODO return.
			LootBase loot = GameHelperPC2.get_loot((objective as ObjectiveLoot).LootID);
			if(loot != null)
			{
				// The plural is made by appending "s" to the display name, so a count of 3 gives
				// "Collect 3 <name>s".
				if(required_acquisition > 1) return string.Format("Collect {0} {1}s", required_acquisition, loot.DisplayName);
				else return string.Format("Collect {0}", loot.DisplayName);
			}
		}
		if(objective is ObjectiveAnyPrize)
		{
			if(required_acquisition > 1) return string.Format("Collect {0} Prizes", required_acquisition);
			else return "Collect a Prize";
		}
		if(objective is ObjectiveAnyLoot)
		{
			if(required_acquisition > 1) return string.Format("Collect Any {0} Items", required_acquisition);
			else return "Collect Any Item";
		}
		if(objective is ObjectiveLootTag)
		{
			ObjectiveLootTag loot_tag_objective = objective as ObjectiveLootTag;
			// The tag name is pluralised only when the count is above 1, so 4 Bears gives "Collect
			// 4 Bears" and a count of 1 gives "Collect Any Bear".
			string loot_tag_string = build_string(loot_tag_objective.LootTag, loot_tag_objective.RequiredAcquisition);
			if(required_acquisition == 1)
			{
				return string.Format("Collect Any {0}", loot_tag_string);
			}
			else
			{
				return string.Format("Collect {0} {1}", required_acquisition, loot_tag_string);
			}
		}
		if(objective is ObjectiveAnyCapsule)
		{
			if(required_acquisition > 1) return string.Format("Collect {0} Capsules", required_acquisition);
			else return "Collect a Capsule";
		}
		if(objective is ObjectiveAnyCapsuleResource)
		{
			if(required_acquisition > 1) return string.Format("Collect {0} Treasure Capsules", required_acquisition);
			else return "Collect a Treasure Capsule";
		}
		if(objective is ObjectiveAnyCapsuleBoost)
		{
			if(required_acquisition > 1) return string.Format("Collect {0} Boost Capsules", required_acquisition);
			else return "Collect a Boost Capsule";
		}
		if(objective is ObjectiveAnyLootFromPrizeLine)
		{
			// The prize line supplies its own singular and plural display names, so no "s" is
			// appended here.
			var prize_line = PrizeLineManager.Instance.get_prize_line((objective as ObjectiveAnyLootFromPrizeLine).MachineType, (objective as ObjectiveAnyLootFromPrizeLine).PrizeLineType);
			if(required_acquisition == 1)
			{
				return string.Format("Collect Any {0}", prize_line.DisplayNameSingular);
			}
			else
			{
				return string.Format("Collect {0} {1}", required_acquisition, prize_line.DisplayName);
			}
		}
		if(objective is ObjectiveAnyLootWithAnyBoost)
		{
			if(required_acquisition > 1) return string.Format("Collect {0} Items While Boosted", required_acquisition);
			else return "Collect an Item While Boosted";
		}
		if(objective is ObjectiveBoostLimit)
		{
			// This template has no singular form; a count of 2 reads "Have 2 Boosts Active at
			// Once".
			return string.Format("Have {0} Boosts Active at Once", required_acquisition);
		}
		if(objective is ObjectivePlayerLevel)
		{
			// This always returns the same text; no level number is shown.
			return string.Format("Level Up!");
		}
		if(objective is ObjectiveMachineUnlock)
		{
			Machine machine = MachineManager.Instance.get_machine((objective as ObjectiveMachineUnlock).MachineType);
			return string.Format("Unlock the {0} Machine", machine.DisplayName);
		}
		if(objective is ObjectiveMachineComplete)
		{
			Machine machine = MachineManager.Instance.get_machine((objective as ObjectiveMachineComplete).MachineType);
			return string.Format("Complete the {0} Machine", machine.DisplayName);
		}
		if(objective is ObjectivePrizeLineBonusLevel)
		{
			PrizeLine prize_line = PrizeLineManager.Instance.get_prize_line((objective as ObjectivePrizeLineBonusLevel).MachineType, (objective as ObjectivePrizeLineBonusLevel).PrizeLineType);
			return string.Format("Get the Next {0} Trophy", prize_line.DisplayName);
		}
		if(objective is ObjectiveAnyPrizeLineBonusLevel)
		{
			return "Get a New Prize Line Trophy";
		}
		if(objective is ObjectivePrizeWheelSpin)
		{
			if(required_acquisition > 1) return string.Format("Spin the Prize Wheel {0} Times", required_acquisition);
			else return "Spin the Prize Wheel";
		}
		if(objective is ObjectiveSellAnyPrize)
		{
			return string.Format("Exchange {0} {1} for Tickets", required_acquisition, required_acquisition > 1 ? "Prizes" : "Prize");
		}
		if(objective is ObjectiveAnyClaw)
		{
			// The noun is joined onto the template before formatting, so 3 gives "Collect 3 Claws"
			// and 1 gives "Collect 1 Claw".
			return string.Format("Collect {0} " + (required_acquisition > 1 ? TITLE_CLAWS : "Claw"), required_acquisition);
		}
		if(objective is ObjectiveClawProc)
		{
			return string.Format("Activate {0} Claw " + (required_acquisition > 1 ? "Powers" : "Power"), required_acquisition);
		}
		
		// No branch matched, so the objective's ToString is shown inside the ERROR_TODO template.
		return string.Format(ERROR_TODO, objective.ToString());
	}

	/// <summary>
	/// Turns a reward into a short label. As with objectives, the first matching type check wins.
	/// </summary>
	public static string build_description(RewardBase reward)
	{
		if(reward is RewardResource)
		{
			return build_string((reward as RewardResource).ResourceType, (reward as RewardResource).Amount);
		}
		if(reward is RewardLevelUnlockCapsule)
		{
			// The enum name of the capsule type is followed by "s Unlocked", so the label depends
			// on how the enum member is spelled.
			return string.Format("{0}s Unlocked", (reward as RewardLevelUnlockCapsule).CapsuleType.ToString());
		}
		if(reward is RewardLevelUnlockMachine)
		{
			return string.Format("{0} Machine Unlocked", (reward as RewardLevelUnlockMachine).Machine.DisplayName);
		}
		if(reward is RewardLevelUnlockMissionSlot)
		{
			// Reads the second mission slot. If it is already unlocked the reward is described as
			// an extra slot; otherwise it is treated as unlocking missions as a whole.
			if(MissionManager.Instance.Slots[1].IsUnlocked) return "Mission Slot Unlocked";
			else return "Missions Unlocked";
		}
		if(reward is RewardLoot)
		{
			LootBase loot = GameHelperPC2.get_loot((reward as RewardLoot).LootID);
			// A null loot lookup falls through the remaining checks to the ERROR_TODO return.
			if(loot != null) return loot.DisplayName;
		}
		if(reward is RewardAnyPrize)
		{
			return "Random Prize";
		}
		if(reward is RewardLevelResource)
		{
			// Level-scaled rewards are described at the player's current level through the
			// (RewardLevelResource, int) overload.
			return build_description(reward as RewardLevelResource, MonoBehaviourSingleton<Player>.Instance.Level);
		}

		return string.Format(ERROR_TODO, reward.ToString());
	}
	
	/// <summary>
	/// Describes a resource for tooltips, filling the templates with live values. Types with no
	/// branch here index DESCRIPTIONS_RESOURCES directly and ignore brief; a key missing from that
	/// table makes the indexer throw KeyNotFoundException.
	/// </summary>
	public static string build_description(PlayerResourceType resource_type, bool brief = false)
	{
		if(resource_type == PlayerResourceType.CurrencyLimited)
		{
			// Without running machine logic there is no grab cost to show, so the brief text,
			// which needs only the collect amount, is used. That amount is inserted as a raw
			// number, without group separators.
			if(MachineManager.CurrentLogic == null || brief)
			{
				return string.Format(DESCRIPTIONS_RESOURCES_BRIEF[resource_type], PlayerResourceCurrencyLimited.Instance.CollectAmount);
			}
			else
			{
				// The full text puts the current machine's grab cost in {0}, formatted by the
				// matching build_string overload, and the collect amount with its currency name in
				// {1}.
				return string.Format(	DESCRIPTIONS_RESOURCES[resource_type],
										StringDefinitions.build_string(MachineManager.CurrentMachine.GrabAttemptCost),
										StringDefinitions.build_string(PlayerResourceType.CurrencyLimited, PlayerResourceCurrencyLimited.Instance.CollectAmount));
			}
		}
		if(resource_type == PlayerResourceType.PrizeWheelSpin)
		{
			int amount = MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(PlayerResourceType.PrizeWheelSpin);
			// For example, 3 spins give "You have 3 Free Spins!" and 1 spin gives "You have 1 Free
			// Spin!".
			return string.Format(	brief ? DESCRIPTIONS_RESOURCES_BRIEF[resource_type] : DESCRIPTIONS_RESOURCES[resource_type], amount.ToString("N0"), StringDefinitions.build_plurality(resource_type, amount));
		}
		if(resource_type == PlayerResourceType.XP)
		{
			// At the level cap the text about the cap replaces the progress line in both the brief
			// and full forms.
			if(Player.Instance.IsAtLevelCap) return DESCRIPTION_LEVEL_CAP;
			int amount = MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(PlayerResourceType.XP);
			// Only the full XP template has a placeholder, so the progress text appears only when
			// brief is false; it is never abbreviated here.
			return string.Format(	brief ? DESCRIPTIONS_RESOURCES_BRIEF[resource_type] : DESCRIPTIONS_RESOURCES[resource_type], StringDefinitions.build_xp_progress(amount, false));
		}
		return DESCRIPTIONS_RESOURCES[resource_type];
	}

	/// <summary>
	/// Chooses the brief or full table and looks up the bonus. A missing key gives the ERROR_TODO
	/// text instead of throwing.
	/// </summary>
	public static string build_description(PrizeLineBonusType bonus_type, bool brief = false)
	{
		string description = null;
		if(!(brief ? DESCRIPTIONS_PRIZE_LINE_BONUS_BRIEF : DESCRIPTIONS_PRIZE_LINE_BONUS).TryGetValue(bonus_type, out description))
		{
			return string.Format(ERROR_TODO, bonus_type.ToString());
		}
		return description;
	}

	/// <summary>
	/// The reward amount for the given level is formatted with sign 1, so a positive amount carries
	/// a leading plus, for example "+50 Tickets".
	/// </summary>
	public static string build_description(RewardLevelResource reward, int level)
	{
		return build_string(reward.ResourceType, reward.get_reward(level), 1);
	}

	/// <summary>
	/// Converts a fraction to a whole percent by flooring, padded to two digits. For example, 0.25
	/// gives "25%", 0.129 gives "12%", 0.05 gives "05%" and 1.0 gives "100%", each followed by a
	/// line break and "FREE!".
	/// </summary>
	public static string build_percent_free(float percent)
	{
		return Mathf.FloorToInt(percent * 100).ToString("00") + "%\nFREE!";
	}

	/// <summary>
	/// The default quantity of 2 returns the plural form. The absolute value is taken, so -1 counts
	/// as singular while 0 and every other count are plural.
	/// </summary>
	public static string build_plurality(PlayerResourceType resource_type, int quantity = 2)
	{
		bool plural = Mathf.Abs(quantity) != 1;

		if(resource_type == PlayerResourceType.CurrencyLimited) return plural ? CURRENCY_LIMITED_PLURAL : CURRENCY_LIMITED;
		if(resource_type == PlayerResourceType.CurrencyPrimary) return plural ? CURRENCY_PRIMARY_PLURAL : CURRENCY_PRIMARY;
		if(resource_type == PlayerResourceType.CurrencyPremium) return plural ? CURRENCY_PREMIUM_PLURAL : CURRENCY_PREMIUM;
		// XP has a single form for every quantity.
		if(resource_type == PlayerResourceType.XP) return RESOURCE_XP;
		if(resource_type == PlayerResourceType.PrizeWheelSpin) return plural ? PRIZE_WHEEL_SPIN_PLURAL : PRIZE_WHEEL_SPIN;

		return string.Format(ERROR_TODO, resource_type.ToString());
	}

	/// <summary>
	/// Builds the progress text for an objective's status line. A positive aquisition_override
	/// replaces the stored count, so a caller can preview a value that has not been recorded yet.
	/// </summary>
	public static string build_progress(ObjectiveBase objective, int aquisition_override = 0)
	{
		{
			ObjectiveMachineUnlock machine_unlock_objective = objective as ObjectiveMachineUnlock;
			if(machine_unlock_objective != null)
			{
				Machine machine = MachineManager.Instance.get_machine((machine_unlock_objective).MachineType);
				// Remaining XP is the total XP needed for the machine's unlock level minus the
				// player's current XP, clamped at 0. For example, 5000 needed and 3200 held give
				// "1800 XP to go!", printed without group separators.
				int xp_needed = Mathf.Max(0,Player.Instance.get_total_xp_requirement(machine.UnlockLevel) - PlayerResourceManager.Instance.get_amount(PlayerResourceType.XP));
				return string.Format("{0} {1} to go!", xp_needed, RESOURCE_XP);
			}
		}
		{
			ObjectivePrizeLineBonusLevel prize_line_bonus_objective = objective as ObjectivePrizeLineBonusLevel;
			if(prize_line_bonus_objective != null)
			{
				// A progress value of exactly 1 means done. Otherwise the prize line reports its
				// two counts, which are shown as "remaining / required".
				if(objective.Progress == 1) return DESCRIPTION_COMPLETE;
				PrizeLine prize_line = PrizeLineManager.Instance.get_prize_line(prize_line_bonus_objective.MachineType, prize_line_bonus_objective.PrizeLineType);
				int prizes_remaining = 0, prizes_required = 0;
				prize_line.get_prize_counts(out prizes_remaining, out prizes_required);
				return string.Format("{0} / {1}", prizes_remaining, prizes_required);
			}
		}		
		ObjectiveAcquisitionBase acquisition_objective = objective as ObjectiveAcquisitionBase;
		if(acquisition_objective != null)
		{
			int acquisition = aquisition_override > 0 ? aquisition_override : acquisition_objective.CurrentAcquisition;
			// Only an exact match with the requirement prints Complete; any other count falls
			// through to the remaining-XP or fraction text.
			if(acquisition == acquisition_objective.RequiredAcquisition) return DESCRIPTION_COMPLETE;
			
			ObjectiveResource resource_objective = objective as ObjectiveResource;
			if(objective is ObjectivePlayerLevel || (resource_objective != null && resource_objective.ResourceType == PlayerResourceType.XP))
			{
				// XP-type goals show what is left instead of a fraction. For example, 500 required
				// and 120 gained give "380 XP to go!".
				return string.Format("{0} {1} to go!", acquisition_objective.RequiredAcquisition - acquisition, RESOURCE_XP);
			}
			else
			{
				// Other acquisition goals show current over required, for example "3 / 10".
				return string.Format("{0} / {1}", acquisition, acquisition_objective.RequiredAcquisition);
			}
		}
		// An objective that is neither kind above is judged by its Progress value alone.
		return (objective.Progress == 1) ? DESCRIPTION_COMPLETE : DESCRIPTION_INCOMPLETE;
	}

	public static string build_string(ClawBonusType claw_bonus_type)
	{
		// Unknown claw bonus types produce the ERROR_TODO text.
		if(DISPLAY_NAMES_CLAW_BONUS.ContainsKey(claw_bonus_type)) return DISPLAY_NAMES_CLAW_BONUS[claw_bonus_type];
		return string.Format(ERROR_TODO, claw_bonus_type.ToString());
	}
	public static string build_string(LootTag tag, int quantity)
	{
		string result_string = null;
		// The plural table is used only when the quantity is above 1, so quantities of 0 and 1
		// both read singular.
		if((quantity > 1 ? LOOT_TAG_NAME_PLURAL : LOOT_TAG_NAME_SINGULAR).TryGetValue(tag, out result_string)) return result_string;
		
		return string.Format(ERROR_TODO, tag.ToString());
	}
	public static string build_string(PlayerResourceChangeData data, int sign = 0)
	{
		// These wrappers pass the resource type and amount from a change record or a reward to the
		// core overload, together with the sign flag.
		return build_string(data.ResourceType, data.ChangeAmount, sign);
	}
	public static string build_string(RewardResource reward, int sign = 0)
	{
		return build_string(reward.ResourceType, reward.Amount, sign);
	}
	/// <summary>
	/// Core number-plus-noun formatter. sign adds an explicit + or - before positive quantities; 0
	/// leaves them bare. Negative quantities already carry "-" from N0 formatting. For example,
	/// (CurrencyPrimary, 250, 1) gives "+250 Tickets" and (CurrencyPrimary, 250, -1) gives "-250
	/// Tickets".
	/// </summary>
	public static string build_string(PlayerResourceType resource_type, int quantity, int sign = 0)
	{
		// A single prize wheel spin is shown as the name alone, "Free Spin", with no leading
		// number.
		if(resource_type == PlayerResourceType.PrizeWheelSpin && quantity == 1) return PRIZE_WHEEL_SPIN;
		
		string quantity_string = quantity.ToString("N0");
		if(quantity > 0 && sign != 0) quantity_string = (sign < 0 ? "-" : "+") + quantity_string;

		return quantity_string + " " + build_plurality(resource_type, quantity);
	}

	public static string build_timer(float seconds)
	{
		// Negative time is clamped to zero, and anything longer than seven days returns an empty
		// string, so a timer disappears instead of showing a huge count.
		TimeSpan span = TimeSpan.FromSeconds(Mathf.Max(0, seconds));
		if(		span.TotalDays <= 7) return build_timer(span);
		return string.Empty;
	}
	/// <summary>
	/// Under an hour the format is minutes:seconds, so 125 seconds gives "2:05". Otherwise whole
	/// days are folded into the hour count, so 1 day 2:03:04 gives "26:03:04".
	/// </summary>
	public static string build_timer(TimeSpan span)
	{
		if(span.TotalHours < 1) return string.Format("{0:D1}:{1:D2}", span.Minutes, span.Seconds);
		return string.Format("{0:D1}:{1:D2}:{2:D2}", span.Days * 24 + span.Hours, span.Minutes, span.Seconds);
	}

	public static string build_version_number()
	{
		// Version is printed with one decimal place and Revision as a whole number. For example,
		// 2.1 and 7 give "Version: 2.1.7".
		return	"Version: " + AppInfo.Instance.Version.ToString("0.0") + "." + AppInfo.Instance.Revision.ToString("0");
	}

	/// <summary>
	/// Places each character on its own line for vertical labels. For example, "ABC" gives
	/// "A\nB\nC", and null or empty input gives an empty string.
	/// </summary>
	public static string build_vertical(string source)
	{
		if(string.IsNullOrEmpty(source)) return string.Empty;

		char[] chars = source.ToCharArray();
		// The first character is added before the loop, so the newline goes between characters and
		// never at the end.
		string result = string.Empty + chars[0];
		
		for(int i = 1; i < chars.Length; ++i)
		{
			if(i < chars.Length) result += "\n";
			result += chars[i];
		}

		return result;
	}

	/// <summary>
	/// Shows XP against the total needed for the next level. The level is found from the floored XP
	/// and then incremented by one, and that level's total requirement becomes the denominator.
	/// </summary>
	public static string build_xp_progress(float current_xp, bool abbreviate)
	{
		int result_level = Player.Instance.get_level_from_total_xp(Mathf.FloorToInt(current_xp)) + 1;
		float level_xp_required = Player.Instance.get_total_xp_requirement(result_level);
		// Only values strictly above 10000 are shortened to thousands with at most one decimal
		// place. For example, 12345 against 20000 gives "12.3K / 20K", while 10000 stays "10,000 /
		// ..." in full.
		if(abbreviate && current_xp > 10000)
		{
			current_xp = current_xp / 1000;
			level_xp_required = level_xp_required / 1000;
			return current_xp.ToString("#,##0.#") + "K / " + level_xp_required.ToString("#,##0.#") + "K";
		}
		else
		{
			return current_xp.ToString("N0") + " / " + level_xp_required.ToString("N0");
		}
	}

	public static string build_you_won(RewardBase reward)
	{
		// The singular template is used only for a resource reward with an amount of exactly 1;
		// every other reward, including loot and unlock rewards, uses the plural wording. For
		// example, one prize wheel spin gives "You won a Free Spin!".
		string message_string = (reward is RewardResource && (reward as RewardResource).Amount == 1) ? DESCRIPTION_YOU_WON : DESCRIPTION_YOU_WON_PLURAL;
		return string.Format(message_string, build_description(reward));
	}

	/// <summary>
	/// Picks a random loading line that differs from the previous call's pick and records it in
	/// s_last_string_index for the next call.
	/// </summary>
	public static string get_loading_screen_string()
	{
		int index = 0;
		do
		{
			// Random.Range with integers excludes the upper bound, so the index is 0 to Count-1.
			// The loop draws again whenever it repeats the last index.
			index = UnityEngine.Random.Range(0, LOADING_TEXT.Count);
		}
		while(index == s_last_string_index);
		
		s_last_string_index = index;
		return LOADING_TEXT[index];
	}
}
