/*
 * Base for map nodes: a battle sid plus the scene object.
 */
using UnityEngine;

public class NodeView {
    public int sid;
    public GameObject gameObject;
}
