/*
 * Each physics step, places the rope at the Spine anchor bone's world position and moves the
 * hook's rigidbody to the rope's end node. Both points are published in static fields.
 */
using UnityEngine;

public class Rope : MonoBehaviour
{
    public Spine.Unity.SkeletonAnimation skAnimation;
    public GameObject rope, hook;

    public static Vector2 anchor , hookPos;
    public GameObject node;
    public Rigidbody2D rigidBodyRope, rigidBodyHook;    

    private void FixedUpdate()
    {
        translation();
    }

    private void translation()
    {
        getAnchor();
        rope.transform.position = new Vector3(anchor.x, anchor.y, 2f);        
        rigidBodyHook.MovePosition(node.transform.position);
        hookPos = node.transform.position;
    }

    private void getAnchor()
    {
        // Unlike the menu rod, the bone offset here is not multiplied by this object's scale.
        anchor = new Vector2(
                skAnimation.skeleton.FindBone("anchor").WorldX + this.gameObject.transform.position.x,
                skAnimation.skeleton.FindBone("anchor").WorldY + this.gameObject.transform.position.y
                );
        
    }

}
