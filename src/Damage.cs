/*
 * An attack sent with the "ApplyDamage" message: how much and who dealt it.
 */
public class Damage
{
	public float damage;
	public object target;

	public Damage(float damage, object target)
	{
		this.damage = damage;
		this.target = target;
	}
}
