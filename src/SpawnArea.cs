/*
 * Picks random spawn points on the horizontal plane around this object, using two rectangles built
 * in Awake from the machine area and the bin area. SpawnAreaData holds each area as a center and a
 * size, with its edges derived from them; its 2D y axis maps to world z. WeightedObjectHelper
 * chooses a zone using a weight that grows with the zone's area, and a point is then drawn inside
 * that zone.
 */
using UnityEngine;

public class SpawnArea : MonoBehaviour
{
    /// <summary>
    /// A rectangle in the same 2D space as SpawnAreaData, weighted by its area.
    /// </summary>
    private class SpawnZone : IWeightedObject
    {
        private const float AREA_MULTIPLIER_FOR_WEIGHT = 10000.0f;

        public float Left { get; set; }
        public float Right { get; set; }
        public float Top { get; set; }
        public float Bottom { get; set; }

        private int m_weight;

        public SpawnZone(float left, float right, float top, float bottom)
        {
            Left = left;
            Right = right;
            Top = top;
            Bottom = bottom;

            // The weight is the area scaled up and cut to an int. For example, a 2 by 3 zone gets
            // weight 60000, so even small zones keep a usable integer weight.
            m_weight = (int)((Right - Left) * (Top - Bottom) * AREA_MULTIPLIER_FOR_WEIGHT);
        }

        int IWeightedObject.Weight { get { return m_weight; } }
    }

    [SerializeField]
    public SpawnAreaData m_machine_area;
    [SerializeField]
    public SpawnAreaData m_bin_area;
    [SerializeField]
    public Transform m_tutorial_position;

    private SpawnZone[] m_spawn_zones;
    private Vector3 m_position = MathHelper.VECTOR3_ZERO;

    public SpawnAreaData BinArea { get { return m_bin_area; } }
    public SpawnAreaData MachineArea { get { return m_machine_area; } }
    public Vector3 TutorialPosition { get { return m_tutorial_position.position; } }

    private void Awake()
    {
        // Cached once, so later moves of this object do not shift the spawn points.
        m_position = transform.position;

        // The first zone spans the machine's full width, from the machine top down to the bin top;
        // the second is the strip right of the bin, between the bin's top and bottom.
        m_spawn_zones = new SpawnZone[] 
        {
            new SpawnZone(MachineArea.Left, MachineArea.Right, MachineArea.Top, BinArea.Top),
            new SpawnZone(BinArea.Right, MachineArea.Right, BinArea.Top, BinArea.Bottom)
        };
    }

    public Vector3 get_random_spawn_position()
    {
        SpawnZone spawn_zone = WeightedObjectHelper.get_random_object(m_spawn_zones);

        if (spawn_zone == null)
        {
            // With no zone chosen, the object's own position is returned.
            return m_position;
        }

        // Zone x offsets world x and zone y offsets world z, while the height stays at the
        // object's y.
        return new Vector3(m_position.x + Random.Range(spawn_zone.Left, spawn_zone.Right), m_position.y, m_position.z + Random.Range(spawn_zone.Bottom, spawn_zone.Top));
    }
}

[System.Serializable]
public class SpawnAreaData
{
    [SerializeField]
    private float m_height = 10.0f;
    [SerializeField]
    private float m_width = 10.0f;
    [SerializeField]
    private Color m_handles_rect_face_color = Color.white;
    [SerializeField]
    private Color m_handles_rect_outline_color = Color.magenta;
    [SerializeField]
    private Vector2 m_center_position = MathHelper.VECTOR2_ZERO;

    /// <summary>
    /// Edges are the center plus or minus half the size. For example, width 10 with center x 0
    /// gives Left -5 and Right 5.
    /// </summary>
    public float Bottom { get { return CenterPosition.y - HeightFromCenter; } }
    public Vector2 CenterPosition { get { return m_center_position; } set { m_center_position = value; } }
    public Color HandlesRectFaceColor { get { return m_handles_rect_face_color; } set { m_handles_rect_face_color = value; } }
    public Color HandlesRectOutlineColor { get { return m_handles_rect_outline_color; } set { m_handles_rect_outline_color = value; } }
    public float Height { get { return m_height; } set { m_height = value; } }
    public float HeightFromCenter { get { return m_height * 0.5f; } }
    public float Left { get { return CenterPosition.x - WidthFromCenter; } }
    public float Right { get { return CenterPosition.x + WidthFromCenter; } }
    public float Top { get { return CenterPosition.y + HeightFromCenter; } }
    public float Width { get { return m_width; } set { m_width = value; } }
    public float WidthFromCenter { get { return m_width * 0.5f; } }
}
