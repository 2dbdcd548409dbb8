/*
 * Marks a GameObject with a TagType, sid and PlayerType for trigger handling.
 */
using UnityEngine;

public class TagHandle: MonoBehaviour {

    public TagType tagType;
    public int sid;
    public PlayerType playerType;

}
