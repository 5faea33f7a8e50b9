/*
 * Connects the on-screen action and jump buttons to the player once, in Start, by adding player
 * methods to each button's UIEventTrigger lists.
 */
using UnityEngine;

public class CController : MonoBehaviour {
    GameObject ActionButton;
    GameObject JumpButton;

	// Use this for initialization
	void Start () {
        // Passing true also returns inactive children, so hidden buttons are still found; if
        // several children share a name, the last one found is kept.
        Transform[] Obj = transform.GetComponentsInChildren<Transform>(true);
        for(int i=0;i< Obj.Length;++i)
        {
            if(Obj[i].gameObject.name == "ActionButton")
            {
                ActionButton = Obj[i].gameObject;
            }
            else if(Obj[i].gameObject.name == "JumpButton")
            {
                JumpButton = Obj[i].gameObject;
            }
        }

        // Requires a scene object named Player that carries CPlayer.
        CPlayer Player = GameObject.Find("Player").GetComponent<CPlayer>();

        UIEventTrigger Trigger = ActionButton.GetComponent<UIEventTrigger>();
        Trigger.onPress.Add(new EventDelegate(Player.setAction));
        // Dragging off, ending a drag and releasing all call ButtonUncatchObject, so leaving the
        // button any of these ways lets go.
        Trigger.onDragOut.Add(new EventDelegate(Player.ButtonUncatchObject));
        Trigger.onDragEnd.Add(new EventDelegate(Player.ButtonUncatchObject));
        Trigger.onRelease.Add(new EventDelegate(Player.ButtonUncatchObject));

        Trigger = JumpButton.GetComponent<UIEventTrigger>();
        Trigger.onPress.Add(new EventDelegate(Player.setJump));
    }
    
}
