/*
 * Runs a single shared sprite fade. f_Start needs f_Init to have stored the object first. It
 * activates the object and raises alpha by 1.44 per second, about 0.7 s to pass 1, then sends the
 * stored callback and parameter to the parent via SendMessage. The sprite then fades back down at
 * the same rate and the object deactivates itself. State is static, so a second f_Start replaces
 * the pending callback.
 */
using UnityEngine;


public class C_Fader : MonoBehaviour {

  public SpriteRenderer m_spRen;
  private static GameObject m_objParent;
  private static string m_methodCallback;
  private static GameObject m_objThis = null;
  public static object m_param;
  private static bool m_isOn;
  private static float m_step;

  public void f_Init(){

    m_objThis = gameObject;
  }

  void Update(){

    if(m_isOn){
      m_step += Time.deltaTime * 1.44f;
      m_spRen.color = new Color(m_spRen.color.r, m_spRen.color.g, m_spRen.color.b, m_step);
      if(m_step > 1){
        m_objParent.SendMessage(m_methodCallback, m_param);
        m_isOn = false;
      }
    }
    else{
      m_step -= Time.deltaTime * 1.44f;
      m_spRen.color = new Color(m_spRen.color.r, m_spRen.color.g, m_spRen.color.b, m_step);
      if(m_step <= 0){
        gameObject.SetActive(false);
      }
    }
  }

  public static void f_Start(GameObject _objParent, string _methodCallback, object _param){
    m_param = _param;
    m_objParent = _objParent;
    m_methodCallback = _methodCallback;
    m_objThis.SetActive(true);
    m_step = 0.0f;
    m_isOn = true;
  }
}
