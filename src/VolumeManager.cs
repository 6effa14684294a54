/*
 * Steps the player volume down or up by VoValuePerItem when the gazed button fires, depending on
 * volumeDown. OnTarget starts selection only when OnTargetPrepare allows it, swapping in a hover
 * sprite, and OutTarget restores the normal sprite. After a step the volume is clamped to 0..15,
 * and the bar and mute icon are redrawn.
 */
using UnityEngine;
using UnityEngine.UI;

public class VolumeManager : SelectedUtil
{

    [SerializeField]
    private VolumePanelInit voPanel;

    // True: --,  False: ++
    public bool volumeDown;

    /// <summary>
    /// Volume per bar step; across the 0..15 range this gives 15 / 1.5 = 10 steps.
    /// </summary>
    public static float VoValuePerItem = 1.5f;

    void Start()
    {
        selectedTime = 1.0f;
    }

    public void OnTarget()
    {
        if (OnTargetPrepare())
        {

            if (volumeDown)
            {
                transform.GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("Texture/NewPlay/volume/volume_done_hover");
            }
            else
            {
                transform.GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("Texture/NewPlay/volume/volume_up_hover");
            }

            base.OnTarget();
        }
    }

    public void OutTarget()
    {
        if (volumeDown)
        {
            transform.GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("Texture/NewPlay/volume/volume_done_normal");
        }
        else
        {
            transform.GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("Texture/NewPlay/volume/volume_up_normal");
        }

        base.OutTarget();
    }

    public override bool OnTargetPrepare()
    {
        // Blocks selection at the ends of the range: stepping down when volume is under 0.1, and
        // stepping up when it is 15 or more.
        if (volumeDown && VideoManagerGeter.Get().GetVolume() < 0.1f)
        {
            return false;
        }

        if (!volumeDown && VideoManagerGeter.Get().GetVolume() >= 15.0f)
        {
            return false;
        }

        return true;
    }

    public override void Todo()
    {
        float newVolume = 0;
        if (volumeDown)
        {
            newVolume = VideoManagerGeter.Get().GetVolume() - VolumeManager.VoValuePerItem;
        }
        else
        {
            newVolume = VideoManagerGeter.Get().GetVolume() + VolumeManager.VoValuePerItem;
        }

		// For example, 0.9 − 1.5 = −0.6 becomes 0, and 14.0 + 1.5 = 15.5 becomes 15.
		if (newVolume < 0.1f) {
			VideoManagerGeter.Get().SetVolume(0.0f);
		} else if (newVolume >= 15.0f) {
			VideoManagerGeter.Get().SetVolume(15.0f);
		} else {
			VideoManagerGeter.Get().SetVolume(newVolume);
		}

        VolumeSpriteUpdate(VideoManagerGeter.Get().GetVolume());
        voPanel.initVolumePanel();

        GetReticle().fillAmount = 0;

        selected = true;
    }

    public void VolumeSpriteUpdate(float volume)
    {
        // Truncates to whole steps, so any volume under 1.5 shows the mute sprite; 1.4 gives 0
        // steps.
        int curVo = (int)(volume / VolumeManager.VoValuePerItem);
        if (curVo == 0) {
            muteVolume.overrideSprite = Resources.Load<Sprite>("Texture/NewPlay/volume/volume_mute_normal");
        }  else if (curVo > 0) {
            muteVolume.overrideSprite = Resources.Load<Sprite>("Texture/NewPlay/volume/volume_normal");
        }
    }

	public Image muteVolume;
}
