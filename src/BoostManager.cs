/*
 * Holds the Boost components found among its children and schedules boost offers. on_setup fills
 * Boosts, subscribes to the offer accepted and expired events, and starts the offer coroutine.
 * That coroutine polls once a second and counts down while nothing is paused and the world is set
 * up. When the timer runs out, or an active boost is near expiry, it picks an offer, raises the
 * offer event and ends. Accepting or expiring the offer restarts it, and each expiry lengthens the
 * wait.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;

public class BoostManager : MonoBehaviourSingletonVersioned<BoostManager>
{
    /// <summary>
    /// Each poll subtracts 1 from the coroutine's counters, so those counters are in seconds.
    /// </summary>
    const float OFFER_POLL_RATE = 1f;
    const string EXPIRED_OFFERS_SAVE_KEY = "BoostManager::ExpiredOffers";

    #region Variables - Inspector

    [SerializeField] private List<BoostOffer> m_offers;  
    [SerializeField] private float m_expiring_threshold;

    [SerializeField] private float m_default_offer_rate;
    [SerializeField] private float m_max_offer_rate;
    [SerializeField] private float m_expired_step;
    [SerializeField] private int m_expires_until_step;

    [SerializeField] private int m_max_active_boosts;

    #endregion

    #region Variables

    private float m_time_until_offer;
    private int m_expired_offers;

    #endregion

    #region Properties

    public List<Boost> Boosts
    {
        get; private set;
    }

    public bool HasMaxActiveBoosts
    {
        get { return get_active_boosts().Count >= MaxActiveBoosts;}
    }

    public bool IsPaused
    {
        get; set;
    }

    public int MaxActiveBoosts
    {
        get { return m_max_active_boosts; }
    }

    public float TimeUntilOffer
    {
        get { return m_time_until_offer; }
    }

    protected override string SystemSaveKey
    {
        get { return "BoostManager"; }
    }

    public override int SystemVersion
    {
        get { return 1; }
    }

    #endregion

    #region Events

    public static event Action<BoostOffer> on_boost_offer_available_event;

    #endregion

    #region Methods

    public Boost activate_random_boost(BoostActivationType activation_type, float? time = null)
    {
        // When the active-boost limit is reached, try_activate_boost ignores the randomly chosen
        // type and extends a random active boost instead.
        return try_activate_boost(Boosts.get_random_object().BoostType, activation_type, time);
    }

    private void Awake()
    {
        MonoBehaviourSingleton<BoostManager>.Instance = this;
    }

    private float calculate_next_time_until_offer()
    {
        // The step count uses integer division. With a default of 60, a step of 10,
        // m_expires_until_step 3 and 7 expired offers, 7/3 is 2, giving 80 seconds, capped at
        // m_max_offer_rate.
        return Math.Min(m_default_offer_rate + (m_expired_offers / m_expires_until_step) * m_expired_step, m_max_offer_rate);
    }

    public static bool can_be_multiplied(PlayerResourceType type)
    {
        return type == PlayerResourceType.CurrencyPremium ||
               type == PlayerResourceType.CurrencyLimited ||
               type == PlayerResourceType.CurrencyPrimary;
    }

    public List<Boost> get_active_boosts()
    {
        return Boosts.FindAll(x => x.IsActive);
    }

    public Boost get_boost(BoostType type)
    {
        return Boosts.FirstOrDefault(x => x.BoostType == type);
    }

    private Boost get_random_active_boost()
    {
        var active_boosts = get_active_boosts();
        if (active_boosts.Count > 0)
        {
            return active_boosts.get_random_object();
        }
        return null;
    }

    public override void load()
    {
        base.load();
        Boosts.ForEach(x => x.load());
        m_offers.ForEach(x => x.load());
        m_expired_offers = SaveSystem.get_int(EXPIRED_OFFERS_SAVE_KEY);
    }

    private IEnumerator offer_coroutine(float initial_delay = 0f)
    {
        yield return new WaitForSeconds(initial_delay);

        // The grace period of threshold plus one polls must pass before the offer timer moves.
        // Both the grace period and the initial delay are subtracted from the timer so they count
        // toward the wait. A next time of 80, an initial delay of 1 and a threshold of 10 give a
        // grace of 11 and a timer of 68.
        float min_delay = m_expiring_threshold + 1;
        m_time_until_offer = calculate_next_time_until_offer() - initial_delay - min_delay;

        while(true)
        {
            yield return new WaitForSeconds(OFFER_POLL_RATE);

            if (!IsPaused && !Main.IsWorldPaused && Main.IsWorldSetup)
            {
                min_delay--;

                if(min_delay <= 0)
                {
                    // A boost at or under the expiring threshold forces the timer to zero, so the
                    // next decrement triggers an offer on this poll.
                    var expiring_boost = Boosts.Find(x => x.IsActive && x.TimeRemaining <= m_expiring_threshold);
                    if (expiring_boost != null)
                        m_time_until_offer = 0f;

                    m_time_until_offer--;                   

                    if(m_time_until_offer <= 0)
                    {
                        var available_offers = m_offers.FindAll(x => x.LevelRequirement <= MonoBehaviourSingleton<Player>.Instance.Level);
                        // If no offer meets the player's level, the timer restarts and polling
                        // continues.
                        if (available_offers.Count == 0)
                            m_time_until_offer = calculate_next_time_until_offer();
                        else
                        {
                            var active_boosts = Boosts.FindAll(x => x.IsActive);
                            var inactive_boosts = Boosts.FindAll(x => !x.IsActive);
                            // reset restores each offer's configured duration before one is
                            // chosen, clearing any earlier override.
                            available_offers.ForEach(x => x.reset());

                            BoostOffer offer = null;
                            // An expiring boost with a matching offer takes priority, and that
                            // offer lasts as long as the boost still has left.
                            if (expiring_boost != null && available_offers.Exists(x => x.BoostType == expiring_boost.BoostType))
                            {
                                offer = available_offers.Find(x => x.BoostType == expiring_boost.BoostType);
                                offer.Duration = get_boost(offer.BoostType).TimeRemaining;
                            } 
                            else if (active_boosts.Count == 0 || active_boosts.Count >= MaxActiveBoosts)
                                offer = available_offers.get_random_object();
                            else
                            {
                                // With some, but fewer than the maximum, boosts active, offers for
                                // inactive types are preferred. Any available offer is used if
                                // that choice yields null.
                                List<BoostOffer> offers = available_offers.FindAll(y => inactive_boosts.Exists(x => x.BoostType == y.BoostType));
                                offer = offers.get_random_object() ?? available_offers.get_random_object();
                            }
                            if (on_boost_offer_available_event != null)
                                on_boost_offer_available_event(offer);
                            // The coroutine ends here; only the accepted or expired listeners
                            // start a new one.
                            break;
                        }
                    }
                }
            }            
        }
    }

    private void on_boost_offer_accepted_listener(BoostOffer offer)
    {
        // StopAllCoroutines stops every coroutine on this component, so only one offer loop runs
        // at a time.
        StopAllCoroutines();
        StartCoroutine(offer_coroutine());
    }

    private void on_boost_offer_expired_listener(BoostOffer offer)
    {
        // The higher expired count lengthens later waits, and the restart is delayed by the
        // expired offer's duration.
        m_expired_offers++;

        StopAllCoroutines();
        StartCoroutine(offer_coroutine(offer.Duration));
    }

    public void on_setup()
    {
        // Boosts is assigned only here, so on_setup has to run before get_boost, load, save or the
        // activation methods.
        Boosts = new List<Boost>(GetComponentsInChildren<Boost>());

        BoostOffer.on_boost_offer_accepted_event += on_boost_offer_accepted_listener;
        BoostOffer.on_boost_offer_expired_event += on_boost_offer_expired_listener;

        StartCoroutine(offer_coroutine(OFFER_POLL_RATE));
    }

    public override void save()
    {
        base.save();
        Boosts.ForEach(x => x.save());
        m_offers.ForEach(x => x.save());
        SaveSystem.set_int(EXPIRED_OFFERS_SAVE_KEY, m_expired_offers);
    }

    public Boost try_activate_boost(BoostType type, BoostActivationType activation_type, float? time = null)
    {
        Boost boost = null;
        // At the limit, the requested type is ignored and a random active boost is extended
        // instead, so no new boost becomes active.
        if(MonoBehaviourSingleton<BoostManager>.Instance.HasMaxActiveBoosts)
        {
            boost = MonoBehaviourSingleton<BoostManager>.Instance.get_random_active_boost();
        }
        else
        {
            boost = MonoBehaviourSingleton<BoostManager>.Instance.get_boost(type);
        }
        boost.activate(activation_type, time);
        return boost;
    }

    #endregion
}
