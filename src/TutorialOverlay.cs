/*
 * A screen overlay with sprite cutouts over tutorial targets. show(targets) keeps one cutout per
 * target by list index: it reuses the serialized sprite first and then clones it. It sizes each
 * cutout from the target's bounds and layer. A click on a cutout runs that target's on_click. For
 * swipable targets, an input event over the cutout also runs it. dismiss hides the cutouts and the
 * overlay, clears the targets and drops the input subscription.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TutorialOverlay : MonoBehaviour
{
    public struct Target
    {
        public UIBasicSprite.Type cutout_type;
        public Action on_click;
        public Bounds bounds;
        public int layer;
        public bool swipable;
    }

    [SerializeField] private UISprite m_cutout;

    /// <summary>
    /// Index i here serves m_targets[i]; the list only grows, starting with the serialized m_cutout
    /// and followed by its clones.
    /// </summary>
    private List<UISprite> m_cutouts = new List<UISprite>();
    private List<Target> m_targets = new List<Target>();

    public void dismiss()
    {
        foreach (UISprite cutout in m_cutouts)
        {
            NGUITools.SetActive(cutout, false);
        }
        NGUITools.SetActive(gameObject, false);
        m_targets.Clear();

        InputHandler.on_input_event -= on_input_listener;
    }

    public void on_cutout_click()
    {
        // Maps the clicked sprite back to its target by index; a cutout with no current target at
        // that index does nothing.
        UISprite cutout = UIButton.current.GetComponent<UISprite>();
        if (cutout != null)
        {
            int index = m_cutouts.IndexOf(cutout);
            if (GameHelper.is_index_valid(m_targets, index))
            {
                Target target = m_targets[index];
                if (target.on_click != null)
                {
                    target.on_click();
                }
            }
        }
    }

    private void on_input_listener(InputEventData data)
    {
        for (int iter = 0; iter < m_targets.Count; ++iter)
        {
            Target target = m_targets[iter];
            if (target.on_click != null)
            {
                Target current = m_targets[iter];
                // For a swipable target, the touch only has to be over its cutout on the Interface
                // layer, as seen by the UI camera, to run on_click.
                if (current.swipable && GameHelper.get_object_from_screen_position(data.CurrentTouchPosition, 1 << LayerDefinitions.Interface, UICamera.mainCamera) == m_cutouts[iter].gameObject)
                {
					m_targets[iter].on_click();
                }
            }
        }
    }

    public void show()
    {
        UIManager.Toaster.faded_background_off();
        NGUITools.SetActive(gameObject, true);
    }

    public void show(Target target)
    {
        Target[] list = { target };
        show(list);
    }

    public void show(Target[] targets)
    {
        show();
        m_targets.Clear();
        m_targets.AddRange(targets);
        // Cutouts left from an earlier, larger call are hidden first; only those with a target are
        // reactivated below.
        foreach (UISprite cutout in m_cutouts)
        {
            NGUITools.SetActive(cutout, false);
        }

        bool swipable = false;
        for (int iter = 0; iter < m_targets.Count; ++iter)
        {
            if (!GameHelper.is_index_valid(m_cutouts, iter))
            {
                // The serialized sprite fills the first slot, and later slots get clones of it.
                if (!m_cutouts.Contains(m_cutout))
                {
                    m_cutouts.Add(m_cutout);
                }
                else
                {
                    m_cutouts.Add(GameHelper.clone<UISprite>(m_cutout));
                }
            }

            NGUITools.SetActive(m_cutouts[iter], true);

            // The bounds are converted to UI size for the target's layer and rounded to whole
            // widget pixels.
            Vector2 ui_bounds = UIHelper.ui_size(m_targets[iter].bounds, m_targets[iter].layer);
            m_cutouts[iter].type = m_targets[iter].cutout_type;
            m_cutouts[iter].transform.position = m_targets[iter].bounds.center;
            m_cutouts[iter].width = Mathf.RoundToInt(ui_bounds.x);
            m_cutouts[iter].height = Mathf.RoundToInt(ui_bounds.y);
            // Keeps the world-placed x and y but sets local z to -1.
            m_cutouts[iter].transform.localPosition = new Vector3(m_cutouts[iter].transform.localPosition.x, m_cutouts[iter].transform.localPosition.y, -1f);

            swipable = swipable || m_targets[iter].swipable;
        }

        if (swipable)
        {
            // Removing before adding keeps a single subscription across repeated show calls.
            InputHandler.on_input_event -= on_input_listener;
            InputHandler.on_input_event += on_input_listener;
        }
    }
}
