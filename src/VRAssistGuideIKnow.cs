/*
 * Acknowledgement button for the assist guide. Hovering swaps its sprite, and completing the
 * selection creates the guide marker file, refreshes the VRAssist panels and reports the event.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class VRAssistGuideIKnow : SelectedUtil {
    private void Start()
    {
        this.selectedTime = 1.5f;
    }

    public void OnTarget()
    {
        this.GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("Texture/NewMedia/bg_chosen");
        base.OnTarget();
    }

    public void OutTarget()
    {
        this.GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("Texture/NewMedia/bg_hover");
        base.OutTarget();
    }

    public override void Todo()
    {
        this.GetReticle().fillAmount = 0;
        FileInfo helpFile = new FileInfo(Application.persistentDataPath + "/VRGUIDE_HELP.TXT");
        if (!helpFile.Exists)
        {
            // Create returns an open stream, which is closed at once so that only the empty file
            // remains.
            helpFile.Create().Close();
        }
        // The VRAssist component must sit three levels above this object.
        this.transform.parent.parent.parent.GetComponent<VRAssist>().reloadVRAssist();
        EventReporter.reportOnAssistEventWithParam(EventReporter.AssistEvent.DONEGUIDE, "test");
    }
}
