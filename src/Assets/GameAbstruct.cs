using System;
using UnityEngine;


[Serializable]
public class GameAbstruct : MonoBehaviour
{
  /// <summary>
  /// Casts a ray from camera c through screen point pos and returns the hit collider's GameObject,
  /// or null.
  /// </summary>
  virtual public GameObject GetRaycastObj(Camera c, Vector2 pos)
  {
    var hit = new RaycastHit();
    var ray = c.ScreenPointToRay(pos);

    // Without a distance or layer mask, any collider along the ray can be hit.
    if (Physics.Raycast(ray, out hit)) {
      return hit.collider.gameObject;
    } else {
      return null;
    }
  } 
}
