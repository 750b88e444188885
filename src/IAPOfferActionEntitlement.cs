/*
 * One-time unlocks can be bought only while not yet owned and always report zero consumables;
 * subclasses cannot override either rule.
 */
using UnityEngine;

public abstract class IAPOfferActionEntitlement : IAPOfferAction
{
    protected abstract bool is_entitlement_unlocked();

    public sealed override bool can_purchase()
    {
        return !is_entitlement_unlocked();
    }
    
    public sealed override int get_num_consumables()
    {
        return 0;
    }
}
