/*
 * Switches one Animator on or off and hands out TheAnimation handles that play its named states.
 */
using UnityEngine;

public class AnimationManager : MonoBehaviour {
  public Animator m_Animator;

  public void Active(bool _active) {
    m_Animator.enabled = _active;
  }

  public TheAnimation GetAnimation(string _name) {
    return new TheAnimation(m_Animator, _name);
  }
}
