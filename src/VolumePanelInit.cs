/*
 * Colors the volume bar items: the first volume / VoValuePerItem items turn blue and the rest
 * grey, so volume 7.5 gives 5 blue items. Start runs this after a 0.8 s delay, and the volume
 * controls call initVolumePanel directly after changing the volume.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VolumePanelInit : MonoBehaviour {
    [SerializeField]
    private List<Image> items;

    void Start () {
        StartCoroutine(delayInit());
    }

    private IEnumerator delayInit()
    {
        // Delayed so the player's volume is set before it is read.
        yield return new WaitForSeconds(0.8f);
        initVolumePanel();
    }

    public void initVolumePanel()
    {
		float volume = VideoManagerGeter.Get().GetVolume();
		UnityEngine.Debug.Log ("init volume: " + volume);
		int curVo = (int)(volume / VolumeManager.VoValuePerItem);
        int i = 0;
        foreach (var item in items)
        {
            if (i < curVo)
            {
                item.overrideSprite = Resources.Load<Sprite>("Texture/NewPlay/volume/volume_blue");
            }
            else
            {
                item.overrideSprite = Resources.Load<Sprite>("Texture/NewPlay/volume/volume_grey");
            }
            i++;
        }
    }
}
