/*
 * Toggles mute on the player volume. Muting saves the current volume in
 * GlobalParameter.volumeRecord and sets the volume to 0; unmuting restores that saved value. The
 * icon swaps between two sprites depending on whether the volume is at or under 0.001, and the
 * volume bar is redrawn after each toggle.
 */
using UnityEngine;
using UnityEngine.UI;

public class VolumeMute : SelectedUtil
{
    [SerializeField]
    private VolumePanelInit voPanel;

    private Image volumeSprite;

    void Start()
    {
        selectedTime = 1.5f;

        UpdateVolumeSprite();
    }

    public void UpdateVolumeSprite()
    {
        // 0.001 serves as the zero threshold, so tiny volumes count as muted.
        if (VideoManagerGeter.Get().GetVolume() <= 0.001f)
        {
            GetVolumeSprite().overrideSprite = Resources.Load<Sprite>("Texture/NewPlay/volume/volume_normal");
        }
        else
        {
            GetVolumeSprite().overrideSprite =Resources.Load<Sprite>("Texture/NewPlay/volume/volume_mute_normal");
        }
    }

    private Image GetVolumeSprite() {
        if (volumeSprite == null) {
            volumeSprite = GetComponent<Image>();
        }

        return volumeSprite;
    }

    public void OnTarget()
    {
        // No selection starts when both the volume and the saved record are near zero, since
        // toggling would leave the player silent.
        if (GlobalParameter.getInstance().volumeRecord <= 0.001f && VideoManagerGeter.Get().GetVolume() <= 0.001f)
        {
            return;
        }

        base.OnTarget();

        if (VideoManagerGeter.Get().GetVolume() <= 0.001f)
        {
            GetVolumeSprite().overrideSprite = Resources.Load<Sprite>("Texture/NewPlay/volume/volume_hover");
        }
        else
        {
            GetVolumeSprite().overrideSprite = Resources.Load<Sprite>("Texture/NewPlay/volume/volume_mute_hover");
        }
    }

    public void OutTarget()
    {
        UpdateVolumeSprite();

        base.OutTarget();
    }

    public override void Todo()
    {
        if (VideoManagerGeter.Get().GetVolume() <= 0.001f)
        {
            UnityEngine.Debug.Log(GlobalParameter.getInstance().volumeRecord);
            VideoManagerGeter.Get().SetVolume(GlobalParameter.getInstance().volumeRecord);
        }
        else
        {
            // The saved record is overwritten on each mute, so unmuting restores the most recent
            // level.
            GlobalParameter.getInstance().volumeRecord = VideoManagerGeter.Get().GetVolume();
            VideoManagerGeter.Get().SetVolume(0);
        }

        // The icon is refreshed after the toggle, so it reflects the new volume.
        UpdateVolumeSprite();
        voPanel.initVolumePanel();
    }

}
