/*
 * Once, at Start, moves this object's x onto the left or right screen edge in world space and
 * keeps y and z; any other anchor leaves it unchanged.
 */
using UnityEngine;

public class C_BorderAuto : MonoBehaviour
{
  public TextAnchor me_position;

  void Start ()
  {
    if(me_position == TextAnchor.MiddleLeft){
      transform.position = new Vector3(Camera.main.ScreenToWorldPoint(Vector2.zero).x, transform.position.y, transform.position.z);
    }
    else if(me_position == TextAnchor.MiddleRight){
      transform.position = new Vector3(Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, 0)).x, transform.position.y, transform.position.z);
    }
  }
}
