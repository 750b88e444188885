/*
 * Base for flyoff choreographies: on Awake it registers its type's duration with FlyoffManager,
 * and it raises a static event when shown. On finishing, it hides itself, raises the dismiss event
 * and destroys its object.
 */
using System;
using UnityEngine;

public class FlyoffBase : Choreography
{
  [SerializeField] FlyoffDepth m_depth;

  public static event Action<FlyoffBase> on_dismiss_event;
  public static event Action<FlyoffBase> on_show_event;

  public FlyoffDepth Depth { get { return m_depth; } }

  protected override void Awake()
  {
    base.Awake();

    register();
  }

  protected override bool on_finished()
  {
    // If the base choreography is not finished yet, nothing is hidden or destroyed.
    if (!base.on_finished())
      return false;

    gameObject.SetActive(false);

    if (on_dismiss_event != null)
      on_dismiss_event(this);

    Destroy(gameObject);

    return true;
  }

  protected override void on_show()
  {
    base.on_show();

    if (on_show_event != null)
      on_show_event(this);
  }

  public override void play(Choreography.Options options)
  {
    base.play(options);
  }

  protected virtual void register()
  {
    MonoBehaviourSingleton<FlyoffManager>.Instance.register_duration(GetType(), calculate_duration());
  }
}
