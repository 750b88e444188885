/*
 * Concrete sale component that inherits all of the premium-currency sale behavior.
 */
using UnityEngine;
public class SaleCurrencyPremium01 : SaleCurrencyPremiumBase 
{

}
