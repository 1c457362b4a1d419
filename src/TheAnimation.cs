/*
 * One state of an Animator, as AnimationManager.GetAnimation gives it: Play() plays that state.
 */
using UnityEngine;

public class TheAnimation {
  private Animator m_Animator;
  private string strName;

  public TheAnimation(Animator _animator, string _name) {
    m_Animator = _animator;
    strName = _name;
  }

  public void Play() {
    m_Animator.Play(strName);
  }
}
