/*
 * Base for resource flyoffs: on registration it tells the manager which resource its concrete type
 * stands for, unless Invalid, and whether the type is a bonus.
 */
using UnityEngine;

public class FlyoffPlayerResource : FlyoffBase
{
    [SerializeField] protected  PlayerResourceType  m_player_resource_type = PlayerResourceType.Invalid;
    [SerializeField] protected  bool                m_is_bonus             = false;

    protected override void register()
    {
        base.register();

        if (m_player_resource_type != PlayerResourceType.Invalid)
        {
            FlyoffManager.Instance.register_resource(GetType(), m_player_resource_type);
        }

        if (m_is_bonus)
        {
            FlyoffManager.Instance.register_bonus(GetType());
        }
    }
}
