using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class GameHelperPC2
 {

    #region Constants

    private const int DATE_REFRESH_HOUR = 11;

    #endregion

	#region Public Variables

	public static WebRedirectDestination LastWebRedirectDestination;
	public static WebRedirectSource LastWebRedirectSource;

	#endregion

    #region Public Methods

		public static WorldObject calculate_closest_collision(Collider origin, List<WorldObject> list, float max_distance) {

			float collision_distance = float.PositiveInfinity;
			WorldObject closest_object = null;

	        for (int i = 0; i < list.Count; i++) {

	            // NRE protection
	            if (list[i] == null) {
                    continue;
                }

	            float dist;
				Bounds bounds = list[i].Collider.bounds;

	            dist = Vector3.Distance(bounds.center, origin.bounds.center);

				// If close enough collided previously
				if (dist <= max_distance && dist < collision_distance) {

					collision_distance = dist;
					closest_object = list[i];
				}
	        }

			return closest_object;
		}

        public static System.DateTime convert_to_check_in_date(System.DateTime date) {

            return date == default(System.DateTime) ? date : MathHelper.floor_to_time(date, DATE_REFRESH_HOUR, 0, 0);
        }

		/// <summary>
		/// Get an approximate list of objects, in case some do not respond
		/// </summary>
		public static List <WorldObject> get_busy_world_objects(bool include_claw_collisions = true) {

			List <WorldObject> objs = new List <WorldObject>();

			if (include_claw_collisions) {

				// Get objects the grip is colliding with
				objs.AddRange(ClawManager.Current.GripDetector.Collisions);
			}

			// Objects being pulled to claw
			objs.AddRange(ClawManager.Current.EffectMagnet.PulledObjects);
			PowerAcquisitionRandom ap = MonoBehaviourSingleton <PowerManager> .Instance.get_power(PowerType.AcquisitionRandom) as PowerAcquisitionRandom;
			objs.AddRange(ap.Targets);

			// Objects being pulled to tornado
			PowerTornado toranado = MonoBehaviourSingleton <PowerManager> .Instance.get_power(PowerType.Tornado) as PowerTornado;
			objs.AddRange(toranado.PulledObjects);

			return objs;
		}

		public static List<WorldObject> get_close_objects(Collider origin, List<WorldObject> list, float max_distance) {

			List<WorldObject> objs = new List<WorldObject>();

			for (int i = 0; i < list.Count; i++) {

				// NRE protection
				if (list[i] == null) {
					continue;
				}

				Bounds bounds = list[i].Collider.bounds;

				// If close enough collided previously
				if (Vector3.Distance(bounds.center, origin.bounds.center) < max_distance) {

					objs.Add(list[i]);
				}
			}

			return objs;
		}

		/// <summary>
		/// Get an approximate list of objects, in case some do not respond
		/// </summary>
		public static List<WorldObject> get_idle_world_objects(bool include_claw_collisions) {

			// Objects near claw
			List <WorldObject> busy_objects = get_busy_world_objects(include_claw_collisions);

			// Get objects in play field
			List <WorldObject> idle_objects = new List <WorldObject>(MonoBehaviourSingleton <WorldObjectFactory> .Instance.SpawnedObjects);

			busy_objects.ForEach(x => idle_objects.Remove(x));

			return idle_objects;
		}

        public static LootBase get_loot(string id) {

            // Can be capsule or capsule prize
            LootBase loot = MonoBehaviourSingleton<CapsuleManager>.Instance.get_capsule(id);

            if (loot == null) {

                loot = MonoBehaviourSingleton<PrizeManager>.Instance.get_prize(id);
            }

            return loot;
        }

		/// <summary>
		/// Lerp a transforms position by [start] and,[end] by a percentage of a duration
		/// </summary>
		public static IEnumerator lerp_position_coroutine(Transform target, Vector3 start_position, Vector3 end_position, float duration) {

			if (target != null && duration > 0) {

				float time = 0;
				float t = 0;
				while (t < 1) {

					// Check for pausing
					if (!Main.IsWorldPaused) {

						if (target == null || !target.gameObject.activeInHierarchy) {

							yield break;
						}

						target.localPosition = Vector3.Lerp(start_position, end_position, t);
						time += Time.deltaTime;
						t = time / duration;
					}

					yield return new WaitForEndOfFrame();
				}

				if (target != null) {

					target.localPosition = end_position;
				}

				yield return null;
			}
		}

		/// <summary>
		/// Get a transforms screen position with an offset.
		/// </summary>
		public static Vector2 screen_position(this Transform transform, Vector3 offset) {

			// Get screen position
			Vector3 position = transform.position + offset;
			Vector3 screen_pos = Main.Camera.WorldToScreenPoint(position);

			// Convert to 2D position
			return UICamera.mainCamera.ScreenToWorldPoint(screen_pos);
		}

        public static int total_change_amount(this IList<PlayerResourceChangeData> data, PlayerResourceType resource_type) {

            int total = 0;

            foreach (PlayerResourceChangeData change_data in data) {

                if (change_data.ResourceType == resource_type) {

                    total += change_data.ChangeAmount;
                }
            }

            return total;
        }

        #endregion
    }
