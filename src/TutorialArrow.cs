/*
 * Exposes a tutorial arrow's serialized visual object through the Visual property.
 */
using UnityEngine;

public class TutorialArrow : MonoBehaviour
{
   [SerializeField]
   private GameObject m_visual;
   
   public GameObject Visual {
      get {
         return this.m_visual;
      }
   }
   
   public TutorialArrow()
   {
   }
}
