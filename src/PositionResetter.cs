/*
 * A gaze button that swaps its hover or normal texture and shows or hides a tip. When selected, it
 * records the camera's yaw pivot through CameraRotationUtil and reports a reset event.
 */
using UnityEngine;

public class PositionResetter : SelectedUtil
{
    [SerializeField]
    Renderer rend;

    [SerializeField]
    GameObject tip;

    public PositionResetter(){}

    public void OnTarget()
    {
        base.OnTarget();
        tip.SetActive(true);
        rend.material.mainTexture = Resources.Load<Texture>("Texture/NewMenu/reset_hover");
    }

    public void OutTarget()
    {
        base.OutTarget();
        tip.SetActive(false);
        rend.material.mainTexture = Resources.Load<Texture>("Texture/NewMenu/reset_normal");
    }

    override public void Todo()
    {
        CameraRotationUtil.recordYPivot();
        EventReporter.reportOnResetEvent();
    }
}
