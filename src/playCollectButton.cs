/*
 * Adds the current movie to the collection, or removes it, when the gazed button fires, and keeps
 * the icon in step with the collected state. Local movies hide the button in Start. Hover and
 * normal sprites are chosen from GlobalCollectionRecord.isCollected, looked up by movie code on
 * each target change.
 */
using UnityEngine;
using UnityEngine.UI;

public class playCollectButton : SelectedUtil
{
    private const string IMAGE_PLAY_COLLECT_NORMAL = "Texture/NewPlay/collect/play_collect_normal";
    private const string IMAGE_PLAY_COLLECT_HOVER = "Texture/NewPlay/collect/play_collect_hover";
    private const string IMAGE_PLAY_COLLECTED_NORMAL = "Texture/NewPlay/collect/play_collected_normal";
    private const string IMAGE_PLAY_COLLECTED_NHOVER = "Texture/NewPlay/collect/play_collected_hover";

    void Start()
    {
		// The button is deactivated for local movies, and the sprite setup below is skipped.
		if (CurrentMovie.getInstance ().IsLocalMv ()) {
			gameObject.SetActive (false);
			return;
		}

        if (GlobalCollectionRecord.getInstance().isCollected(CurrentMovie.getInstance().CurrentMv.code))
        {
            GetComponent<Image>().overrideSprite = Resources.Load<Sprite>(IMAGE_PLAY_COLLECTED_NORMAL);
        }
        else
        {
            GetComponent<Image>().overrideSprite = Resources.Load<Sprite>(IMAGE_PLAY_COLLECT_NORMAL);
        }
    }

    public void OnTarget()
    {
        // When existNetworkStatus returns true, no hover sprite is shown and no selection begins.
        if (PlayManager.existNetworkStatus())
            return;

        if (GlobalCollectionRecord.getInstance().isCollected(CurrentMovie.getInstance().CurrentMv.code))
        {
            GetComponent<Image>().overrideSprite = Resources.Load<Sprite>(IMAGE_PLAY_COLLECTED_NHOVER);
        }
        else
        {
            GetComponent<Image>().overrideSprite = Resources.Load<Sprite>(IMAGE_PLAY_COLLECT_HOVER);
        }

        base.OnTarget();
    }

    public void OutTarget()
    {
        if (GlobalCollectionRecord.getInstance().isCollected(CurrentMovie.getInstance().CurrentMv.code))
        {
            GetComponent<Image>().overrideSprite = Resources.Load<Sprite>(IMAGE_PLAY_COLLECTED_NORMAL);
        }
        else
        {
            GetComponent<Image>().overrideSprite = Resources.Load<Sprite>(IMAGE_PLAY_COLLECT_NORMAL);
        }

        base.OutTarget();
    }

    public override void Todo()
    {
        // Clears the reticle fill before toggling.
        GetReticle().fillAmount = 0;

        if (GlobalCollectionRecord.getInstance().isCollected(CurrentMovie.getInstance().CurrentMv.code))
        {
            // Shows the hover image of the new state, since the gaze is still on the button;
            // OutTarget later picks the matching normal image.
            GetComponent<Image>().overrideSprite = Resources.Load<Sprite>(IMAGE_PLAY_COLLECT_HOVER);
            GlobalCollectionRecord.getInstance().discollect(CurrentMovie.getInstance().CurrentMv.code,true);
        }
        else
        {
            GetComponent<Image>().overrideSprite = Resources.Load<Sprite>(IMAGE_PLAY_COLLECTED_NHOVER);
            GlobalCollectionRecord.getInstance().collect(CurrentMovie.getInstance().CurrentMv.code,true);
        }
    }

}
