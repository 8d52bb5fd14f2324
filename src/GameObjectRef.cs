/*
 * Holds one GameObject reference in a public field set at construction.
 */
using UnityEngine;

public class GameObjectRef {
    public GameObject targetObject;

    public GameObjectRef(GameObject targetObject) {
        this.targetObject = targetObject;
    }
}
