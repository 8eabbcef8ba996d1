using UnityEngine;
using Spine;

/// <summary>
/// Empty hooks; nothing happens when the Animator enters or leaves this state machine.
/// </summary>
public class StrtPly : StateMachineBehaviour {

    // OnStateEnter is called before OnStateEnter is called on any state inside this state machine
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        
    }

    // OnStateExit is called before OnStateExit is called on any state inside this state machine
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {

        
    }
    
}
