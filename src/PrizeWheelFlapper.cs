/*
 * Animates a flapper on a prize wheel. When a new collider enters its trigger, it is kicked at a
 * speed scaled from the wheel screen's current speed, swings out up to m_max_angle around z, is
 * pushed back, and settles in damped swings until it snaps to rest near 0°. Update runs the states
 * Idle, Ascending, Descending and Dampening. m_force is the degrees rotated each frame, and
 * m_direction is its sign. A coroutine plays a hard or soft tick spaced at least m_sound_delay
 * apart.
 */
using System.Collections;
using UnityEngine;

public class PrizeWheelFlapper : MonoBehaviour
{
  /// <summary>
  /// Degrees either side of 0 within which a slowed flapper snaps to rest.
  /// </summary>
  private const float STOPPING_THRESHOLD = 4f;
  [Range(0.0f, 159f)]
  [SerializeField]
  private float m_max_angle;
  [SerializeField]
  [Range(0.01f, 0.75f)]
  private float m_force_per_collision;
  [Range(0.01f, 0.5f)]
  [SerializeField]
  private float m_recoil_speed;
  [Range(0.11f, 0.9f)]
  [SerializeField]
  private float m_dampening;
  [SerializeField]
  [Range(0.1f, 3f)]
  private float m_min_force;
  [Range(3f, 10f)]
  [SerializeField]
  private float m_max_force;
  [Range(0.01f, 1f)]
  [SerializeField]
  private float m_sound_delay;
  /// <summary>
  /// A value of -1 means no sound has played yet.
  /// </summary>
  private float m_last_sounds_time = -1f;
  private float m_force;
  private float m_recoil;
  private int m_direction;
  private ScreenPrizeWheel m_screen;
  private bool m_sound_coroutine_active;
  private PrizeWheelFlapper.FlapState m_state;
  private Transform m_transform;
  private Collider m_last_collider;

  private void Awake()
  {
    this.m_transform = this.transform;
  }

  private float calculate_recoil()
  {
    float num;
    // With m_max_angle 60, z=10 gives (60−10)/60≈0.83, while z=350 gives −(350−360)/60≈0.17. Lerp
    // clamps that fraction to 0..1 and scales m_recoil_speed by it.
    if (this.m_transform.localRotation.eulerAngles.z < (double) this.m_max_angle)
      num = (float) (((double) this.m_max_angle - (double) this.m_transform.localRotation.eulerAngles.z) / (double) this.m_max_angle);
    else
      num = (float) -(((double) this.m_transform.localRotation.eulerAngles.z - 360.0) / (double) this.m_max_angle);
    return Mathf.Lerp(0.0f, this.m_recoil_speed, num);
  }

  private void change_directions()
  {
    this.m_direction *= -1;
    this.m_recoil = this.calculate_recoil();
    this.m_force = this.m_recoil * (float) this.m_direction;
    this.m_state = PrizeWheelFlapper.FlapState.Descending;
  }

  public void OnTriggerEnter(Collider other)
  {
    if ((Object) this.m_screen == (Object) null)
      this.m_screen = MonoBehaviourSingleton<ScreenManager>.Instance.@get<ScreenPrizeWheel>();
    if (!((Object) other != (Object) this.m_last_collider))
      return;
    // The flapper swings opposite to the wheel's direction.
    this.m_direction = -this.m_screen.Direction;
    // Wheel speed times m_force_per_collision, clamped into [m_min_force, m_max_force], e.g.
    // 0.2×30=6 with a max of 5 gives 5.
    this.m_force = Mathf.Min(this.m_force_per_collision * this.m_screen.CurrentSpeed, this.m_max_force);
    this.m_force = Mathf.Max(this.m_min_force, this.m_force);
    this.m_force *= (float) this.m_direction;
    this.m_last_collider = other;
    this.m_state = PrizeWheelFlapper.FlapState.Ascending;
    this.StartCoroutine(this.sound_coroutine());
  }

  private IEnumerator sound_coroutine()
  {
    // Only one coroutine waits at a time, so hits during the wait add no extra sounds.
    if (this.m_sound_coroutine_active)
      yield break;
    this.m_sound_coroutine_active = true;
    if ((double) this.m_last_sounds_time != -1.0)
    {
      float delta = Time.time - this.m_last_sounds_time;
      if ((double) delta < (double) this.m_sound_delay)
        yield return (object) new WaitForSeconds(this.m_sound_delay - delta);
    }
    // Plays the hard sound when the kick exceeded m_min_force, and the soft sound when the kick
    // was raised to that floor.
    MonoBehaviourSingleton<SoundManager>.Instance.play_sound((double) Mathf.Abs(this.m_force) > (double) this.m_min_force ? SoundType.PrizeWheelFlapperHard : SoundType.PrizeWheelFlapperSoft, 0.0f);
    this.m_last_sounds_time = Time.time;
    this.m_sound_coroutine_active = false;
  }

  private void Update()
  {
    if (this.m_state == PrizeWheelFlapper.FlapState.Idle)
      return;
    this.m_transform.Rotate(0.0f, 0.0f, this.m_force);
    if (this.m_state == PrizeWheelFlapper.FlapState.Ascending)
    {
      // Keeps climbing while the speed exceeds m_min_force and the angle is still inside the swing
      // limit on the kick side, losing m_recoil_speed each frame. Otherwise the flapper turns
      // back.
      if ((double) Mathf.Abs(this.m_force) > (double) this.m_min_force && (this.m_direction > 0 ? ((double) this.m_transform.localRotation.eulerAngles.z < (double) this.m_max_angle ? 1 : 0) : ((double) this.m_transform.localRotation.eulerAngles.z > 360.0 - (double) this.m_max_angle ? 1 : 0)) != 0)
        this.m_force -= this.m_recoil_speed * (float) this.m_direction;
      else
        this.change_directions();
    }
    if (this.m_state == PrizeWheelFlapper.FlapState.Descending)
    {
      // Once back inside the swing range it switches to damping. Until then the return speed grows
      // by m_recoil each frame.
      if (this.m_direction > 0 && (double) this.m_transform.localRotation.eulerAngles.z < (double) this.m_max_angle)
        this.m_state = PrizeWheelFlapper.FlapState.Dampening;
      else if (this.m_direction < 0 && (double) this.m_transform.localRotation.eulerAngles.z > 360.0 - (double) this.m_max_angle)
        this.m_state = PrizeWheelFlapper.FlapState.Dampening;
      else
        this.m_force += this.m_recoil * (float) this.m_direction;
    }
    if (this.m_state != PrizeWheelFlapper.FlapState.Dampening)
      return;
    // For example, a dampening of 0.5 halves the speed each frame.
    this.m_force *= 1f - this.m_dampening;
    if ((double) Mathf.Abs(this.m_force) >= (double) this.m_min_force)
      return;
    // Slow and near 0°, it snaps to identity and goes idle. Slow anywhere else, it starts another
    // return swing.
    if ((double) this.m_transform.localRotation.eulerAngles.z < STOPPING_THRESHOLD || (double) this.m_transform.localRotation.eulerAngles.z > 360.0 - STOPPING_THRESHOLD)
    {
      this.m_force = 0.0f;
      this.m_transform.localRotation = MathHelper.QUATERNION_IDENTITY;
      this.m_state = PrizeWheelFlapper.FlapState.Idle;
    }
    else
      this.change_directions();
  }

  private enum FlapState
  {
    Idle,
    Ascending,
    Descending,
    Dampening,
  }
}
