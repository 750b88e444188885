using UnityEngine;

public class LightForWorld : MonoBehaviourSingleton<LightForWorld>
{
    [HideInInspector][SerializeField] private Light m_light;
    [HideInInspector][SerializeField] private Color m_default_color = new Color();
    [HideInInspector][SerializeField] private float m_default_intensity;

    // Awake happens repeatedly due to how our scenes are constructed.
    // Assigning it properly here allows it to be assigned by the first object that is instantiated.
    private void Awake()
    {
        MonoBehaviourSingleton<LightForWorld>.Instance = this;
    }

    public void cache()
    {
        if (m_light == null)
            m_light = GetComponent<Light>();
        m_default_color = m_light.color;
        m_default_intensity = m_light.intensity;
    }

    public Color Color
    {
        get { return m_light.color; }
        set { m_light.color = value; }
    }

    public float Intensity
    {
        get { return m_light.intensity; }
        set { m_light.intensity = value; }
    }

    public void revert()
    {
        m_light.color = m_default_color;
        m_light.intensity = m_default_intensity;
    }
}
