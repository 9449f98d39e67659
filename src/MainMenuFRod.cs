/*
 * Keeps the menu rod's rope and hook attached to its Spine skeleton each frame: the rope goes to
 * the anchor bone and the hook to the rope's end node. Both points are published in static fields.
 */
using UnityEngine;

public class MainMenuFRod : MonoBehaviour
{
    public Spine.Unity.SkeletonAnimation skeletonAnimation;
    public GameObject hook, rope,endNode;
    public static Vector2 anchorPosition,hookPosition;

    private void Update()
    {
        waiting();
    }

    private void setHookPosition()
    {
        getAnchor();
        rope.transform.position = new Vector3(anchorPosition.x, anchorPosition.y, -1);
        hook.transform.position = endNode.transform.position;
        hookPosition = hook.transform.position;
    }

    private void getAnchor()
    {
        // The bone position is scaled by this object's local scale and then offset by its
        // position. For example, bone X 0.4 with scale 2 at x 1 gives 1.8.
        anchorPosition = new Vector2(
                skeletonAnimation.skeleton.FindBone("anchor").WorldX * this.gameObject.transform.localScale.x + this.gameObject.transform.position.x,
                skeletonAnimation.skeleton.FindBone("anchor").WorldY * this.gameObject.transform.localScale.y + this.gameObject.transform.position.y
                );

    }

    private void waiting()
    {
        setHookPosition();
    }
}
