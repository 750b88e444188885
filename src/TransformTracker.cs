/*
 * Keeps this UI object over its Target each frame by projecting the target through Main.Camera to
 * screen space and back through the UI camera; with no Target it deactivates itself.
 */
using UnityEngine;

public class TransformTracker : MonoBehaviour
{
   
   public Transform Target { get; set; }
   
   public Transform Transform { get; private set; }
   
   public TransformTracker()
   {
   }
   
   private void Awake()
   {
      this.Transform = base.transform;
   }
   
   private void Update()
   {
      if(this.Target == null)
      {
         NGUITools.SetActive(base.gameObject, false);
         return;
      }
      this.Transform.position = UICamera.mainCamera.ScreenToWorldPoint(Main.Camera.WorldToScreenPoint(this.Target.position));
   }
}
