/*
 * Base for products bought with player resources; Price returns serialized m_price unless
 * overridden.
 */
using UnityEngine;

public abstract class ProductStandard : ProductBase
{
	[SerializeField]
	private PlayerResourceChangeData m_price;

	public virtual PlayerResourceChangeData Price
	{
		get
		{
			return m_price;
		}
	}
}
