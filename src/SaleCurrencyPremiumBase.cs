/*
 * Runs a timed premium-currency sale whose remaining seconds and grab-count threshold are kept in
 * SaveSystem. process_sale_receiver checks are_sale_conditions_met, starts the sale through
 * activate_internal and toggles each sale offer against its base offer. activate_internal starts a
 * 30-minute countdown only when none is running, and a coroutine then lowers the saved time once
 * per second. When the time runs out, the coroutine raises the ended event and sets a new grab
 * threshold from the current attempt count.
 */
using System.Collections;
using UnityEngine;

public abstract class SaleCurrencyPremiumBase : MonoBehaviour
{

    private const float DEACTIVATION_COROUTINE_POLL_RATE = 1;
    private const string SALE_ACTIVATION_GRAB_COUNT_SAVE_KEY = "SaleCurrencyPremium::SaleActivationGrabCount";
    /// <summary>
    /// 30 × 60 = 1800 seconds.
    /// </summary>
    private const float SALE_DURATION_SECONDS = 30 * 60;
    private const string TIME_REMAINING_SECONDS_SAVE_KEY = "SaleCurrencyPremium::TimeRemainingSeconds";
    public static event System.Action on_currency_premium_sale_ended_event;
    public static event System.Action on_currency_premium_sale_started_event;
    /// <summary>
    /// Amount of previously purchased Sale Currency that will be fulfilled through grab count.
    /// <p>Format: 0.99 = 99% of last premium currency purchase amount</p>
    /// </summary>
    private static float PreviousPurchaseGrabValue
    {
        get
        {
            ProductIAPCurrencyPremium productCurrencyPremium = MonoBehaviourSingleton<ProductManager>.Instance.get_last_product_purchased<ProductIAPCurrencyPremium>();

            if (productCurrencyPremium != null && productCurrencyPremium.LastPurchaseDateSale >= productCurrencyPremium.LastPurchaseDateNoSale)
            {
                return ABVariables.GRAB_VALUE_PREVIOUS_PURCHASE_MODIFIER.Value;
            }

            return 0;
        }
    }
    public static int SaleActivationGrabCount
    {
        get
        {
            if (!SaveSystem.has_key(SALE_ACTIVATION_GRAB_COUNT_SAVE_KEY, SaveKeyType.Other))
            {
                // The first read seeds the threshold; for example, 40 attempts plus a default of
                // 10 requires 50 attempts.
                SaveSystem.set_int(SALE_ACTIVATION_GRAB_COUNT_SAVE_KEY, Statistics.NumGrabAttempts + ABVariables.SALE_ACTIVATION_GRABS_DEFAULT.Value);
            }

            return SaveSystem.get_int(SALE_ACTIVATION_GRAB_COUNT_SAVE_KEY);
        }
        private set
        {
            SaveSystem.set_int(SALE_ACTIVATION_GRAB_COUNT_SAVE_KEY, value);
        }
    }

    public static float TimeRemainingSeconds
    {
        get
        {
            return SaveSystem.get_float(TIME_REMAINING_SECONDS_SAVE_KEY);
        }
        private set
        {
            SaveSystem.set_float(TIME_REMAINING_SECONDS_SAVE_KEY, value);
        }
    }

    public static bool are_sale_conditions_met()
    {
        //a running sale bypasses the normal conditions
        if (TimeRemainingSeconds <= 0)
        {
            // With no running sale, a premium balance above the threshold blocks it. For example,
            // a threshold of 100 blocks a balance of 101 but allows 100.
            if (MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(PlayerResourceType.CurrencyPremium) > ABVariables.SALE_ACTIVATION_CURRENCY_PREMIUM.Value)
            {
                //player has too much premium currency to enable sale
                return false;
            }

            // The grab requirement is met once attempts reach the saved threshold, for example 50
            // of 50.
            if (Statistics.NumGrabAttempts < SaleActivationGrabCount)
            {
                //player has not met grab count requirement to enable sale
                return false;
            }
        }

        return true;
    }

    private IEnumerator check_for_deactivation_coroutine()
    {
        while (TimeRemainingSeconds > 0)
        {
            // Each poll lowers the saved time by 1, so a countdown resumed with time already saved
            // continues from there.
            yield return new WaitForSeconds(DEACTIVATION_COROUTINE_POLL_RATE);

            TimeRemainingSeconds--;
        }

        if (on_currency_premium_sale_ended_event != null)
        {
            on_currency_premium_sale_ended_event();
        }

        // The loop can leave a negative value; for example, an early end at 0.5 drops to −0.5, and
        // this stores 0.
        TimeRemainingSeconds = 0;
        SaleActivationGrabCount = Statistics.NumGrabAttempts + get_next_grab_requirement();
    }

    protected void activate_internal()
    {
        //begin counting down to deactivation
        if (TimeRemainingSeconds <= 0)
        {
            // A sale already running keeps its saved time and raises no started event.
            TimeRemainingSeconds = SALE_DURATION_SECONDS;

            if (on_currency_premium_sale_started_event != null)
            {
                on_currency_premium_sale_started_event();
            }
        }

        // Stopping first prevents two countdowns from both lowering the saved time.
        StopAllCoroutines();
        StartCoroutine(check_for_deactivation_coroutine());
    }

    protected void deactivate_internal()
    {

    }

    public static void debug_apply_conditions()
    {
        if (Statistics.NumGrabAttempts < SaleActivationGrabCount)
        {
            // Raises attempts to the threshold so the grab requirement passes.
            Statistics.NumGrabAttempts = SaleActivationGrabCount;
        }

        PlayerResource premiumCurrencyResource = MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_resource(PlayerResourceType.CurrencyPremium);
    }

    public static void debug_end_early(float seconds)
    {
        // The running countdown ends at its next poll once this drops to zero or below.
        TimeRemainingSeconds = seconds;
    }

    private int get_next_grab_requirement()
    {
        int nextGrabRequirement = 0;

        return nextGrabRequirement;
    }

    private float get_next_grab_requirement_base()
    {
        float nextGrabRequirementBase = 0;

        return nextGrabRequirementBase;
    }

    // Sent by the IAPManager that carries this sale: starts it when its conditions hold, and while it runs
    // its sale offers (CurrencyPremiumSale*) stand in for their base offers (CurrencyPremiumVariant*).
    private void process_sale_receiver()
    {
        if (should_activate()) activate_internal(); else deactivate_internal();
        foreach (IAPOffer offer in IAPManager.Instance)
        {
            if (offer.Name.StartsWith("CurrencyPremiumSale"))
            {
                // Sale and base offers are enabled in opposite ways, and a missing base offer is
                // simply skipped.
                offer.OfferEnabled = TimeRemainingSeconds > 0;
                IAPOffer base_offer = IAPManager.Instance.get_offer_by_name(offer.Name.Replace("Sale", "Variant"));
                if (base_offer != null) base_offer.OfferEnabled = TimeRemainingSeconds <= 0;
            }
        }
    }

    public bool should_activate()
    {
        return are_sale_conditions_met();
    }
}
