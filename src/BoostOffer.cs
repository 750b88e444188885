/*
 * One configurable boost offer, with a utility weight that drops by a step each time the offer is
 * viewed or accepted, never going below a minimum. The weight is saved per boost type. accept
 * listens for the product's purchase event only around finalize_purchase, so the accepted event
 * fires only if the purchase is reported during that call. reset sets Duration from the configured
 * value, which BoostManager may then override; expire only raises its event.
 */
using System;
using UnityEngine;

[Serializable]
public class BoostOffer : IUtilityObject
{
    private const string OFFER_SAVE_KEY = "BoostManager::Offer";

    #region Variables - Inspector

    [SerializeField] private BoostType m_boost_type;
    [SerializeField] private float m_utility;
    [SerializeField] private float m_utility_min;
    [SerializeField] private float m_utility_step_accept;
    [SerializeField] private float m_utility_step_view;
    [SerializeField] private float m_duration;
    [SerializeField] private int m_level_requirement;

    #endregion

    #region Variables

    private ProductStandardBoost m_product;

    #endregion

    #region Properties

    public BoostType BoostType
    {
        get { return m_boost_type; }
    }

    public float Duration
    {
        get; set;
    }

    public int LevelRequirement
    {
        get { return m_level_requirement; }
    }

    public ProductStandardBoost Product
    {
        get
        {
            // The product lookup is cached once it returns non-null; a null result is retried on
            // the next access.
            if(m_product == null)
                m_product = MonoBehaviourSingleton<ProductManager>.Instance.get_product(m_boost_type, PlayerResourceType.CurrencyPremium);

            return m_product;
        }
    }

    float IUtilityObject.Utility
    {
        get { return m_utility; }
    }

    #endregion

    #region Events 

    public static event Action<BoostOffer> on_boost_offer_accepted_event;
    public static event Action<BoostOffer> on_boost_offer_expired_event;
    public static event Action<BoostOffer> on_boost_offer_viewed_event;

    #endregion

    #region Methods

    public void accept()
    {
        ProductStandardBoost.on_boost_purchased_event += on_boost_purchased_listener;

        // The weight is lowered before the purchase is made: a utility of 5 with a step of 2 and a
        // minimum of 4 becomes 4.
        m_utility = Math.Max(m_utility_min, m_utility - m_utility_step_accept);
        Product.finalize_purchase();

        ProductStandardBoost.on_boost_purchased_event -= on_boost_purchased_listener;
    }

    public void expire()
    {
        if (on_boost_offer_expired_event != null)
            on_boost_offer_expired_event(this);
    }

    public void load()
    {
        // The key appends the type's integer value, and the current serialized utility is the
        // default when nothing is saved.
        m_utility = SaveSystem.get_float(OFFER_SAVE_KEY + (int)m_boost_type, m_utility);
    }

    private void on_boost_purchased_listener(ProductStandardBoost product)
    {
        if (on_boost_offer_accepted_event != null)
            on_boost_offer_accepted_event(this);
    }

    public void reset()
    {
        Duration = m_duration;
    }

    public void save()
    {
        SaveSystem.set_float(OFFER_SAVE_KEY + (int)m_boost_type, m_utility);
    }

    public void view()
    {
        // Viewing lowers the weight by its own step, with the same minimum as accepting.
        m_utility = Math.Max(m_utility_min, m_utility - m_utility_step_view);

        if (on_boost_offer_viewed_event != null)
            on_boost_offer_viewed_event(this);
    }

    #endregion
}
