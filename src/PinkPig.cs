/*
 * Pig that walks at its speed each physics step. When it becomes visible it calls IA's
 * NeedJumpTutorial, and two private methods call IA's tutorial toggles.
 */
using UnityEngine;
using Spine.Unity;

public class PinkPig : Pig{
  public virtual void FixedUpdate () {
    pigController.Move (_rigidbody2D,speed,_rigidbody2D.velocity.y);
  }

  private void OnBecameVisible(){
    IA.instance.NeedJumpTutorial();
  }
  private void InvokeShowJumpTutorial(){
    IA.instance.ToggleJumpTutorial();
  }
  private void InvokeShowDoubleJumpTutorial(){
    IA.instance.ToggleDoubleJumpTutorial();
  }
}
