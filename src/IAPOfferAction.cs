/*
 * Abstract ScriptableObject base whose subclasses parse a setup value, describe and unlock their
 * grant, and say whether buying is allowed, which is true by default.
 */
using UnityEngine;

public abstract class IAPOfferAction : ScriptableObject
{
    public abstract bool initialize(string val);
    public abstract string get_entitlement_description();
    public abstract int get_num_consumables();
    // Called right after a purchase
    public abstract void unlock_from_purchase();

    public abstract bool unlock_from_update();

    public virtual bool can_purchase()
    {
        return true;
    }
    
    public string get_attribute_name()
    {
        object[] attributes =
            GetType().GetCustomAttributes(typeof(IAPOfferActionNameAttribute), false);
        // Yields an empty string unless exactly one name attribute is declared on the concrete
        // type itself, since inherited attributes are not searched.
        if(attributes.Length != 1)
            return string.Empty;
        
        IAPOfferActionNameAttribute attrib = attributes[0] as IAPOfferActionNameAttribute;
        return attrib.OfferName;
    }
}
