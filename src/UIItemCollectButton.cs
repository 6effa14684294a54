/*
 * A collect toggle on a poster cell. It takes the movie code from the parent UIItem and shows one
 * of four sprites: collected or not, in normal or hover form, according to whether
 * GlobalCollectionRecord lists the code. Selecting it flips that state.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIItemCollectButton : SelectedUtil
{
    private const string IMAGE_ITEM_COLLECT_NORMAL = "Texture/NewMedia/details_collect_normalpng";
    private const string IMAGE_ITEM_COLLECT_HOVER = "Texture/NewMedia/details_collect_hover";
    private const string IMAGE_ITEM_COLLECTED_NORMAL = "Texture/NewMedia/details_favorite_normal";
    private const string IMAGE_ITEM_COLLECTED_NHOVER = "Texture/NewMedia/details_favorite_hover";

    string mCode;

    // Use this for initialization
    void Start()
    {
        mCode = transform.parent.GetComponent<UIItem>().MovieInfo.code;
    }

    /// <summary>
    /// Re-reads the code each time the button is shown, because the parent cell may hold another
    /// movie by then and Start runs only once.
    /// </summary>
    void OnEnable()
    {
        mCode = transform.parent.GetComponent<UIItem>().MovieInfo.code;

        if (GlobalCollectionRecord.getInstance().isCollected(mCode))
        {
            GetComponent<Image>().overrideSprite = Resources.Load<Sprite>(IMAGE_ITEM_COLLECTED_NORMAL);
        }
        else
        {
            GetComponent<Image>().overrideSprite = Resources.Load<Sprite>(IMAGE_ITEM_COLLECT_NORMAL);
        }
    }

    public void OnTarget()
    {
        if (GlobalCollectionRecord.getInstance().isCollected(mCode))
        {
            GetComponent<Image>().overrideSprite = Resources.Load<Sprite>(IMAGE_ITEM_COLLECTED_NHOVER);
        }
        else
        {
            GetComponent<Image>().overrideSprite = Resources.Load<Sprite>(IMAGE_ITEM_COLLECT_HOVER);
        }
        base.OnTarget();
    }

    public void OutTarget()
    {
        if (GlobalCollectionRecord.getInstance().isCollected(mCode))
        {
            GetComponent<Image>().overrideSprite = Resources.Load<Sprite>(IMAGE_ITEM_COLLECTED_NORMAL);
        }
        else
        {
            GetComponent<Image>().overrideSprite = Resources.Load<Sprite>(IMAGE_ITEM_COLLECT_NORMAL);
        }
        base.OutTarget();
    }

    /// <summary>
    /// The sprite set is the hover image of the state after the toggle, because the gaze is still
    /// on the button.
    /// </summary>
    public override void Todo()
    {
        GetReticle().fillAmount = 0;

        if (GlobalCollectionRecord.getInstance().isCollected(mCode))
        {
            GetComponent<Image>().overrideSprite = Resources.Load<Sprite>(IMAGE_ITEM_COLLECT_HOVER);
            GlobalCollectionRecord.getInstance().discollect(mCode, false);
        }
        else
        {
            GetComponent<Image>().overrideSprite = Resources.Load<Sprite>(IMAGE_ITEM_COLLECTED_NHOVER);
            GlobalCollectionRecord.getInstance().collect(mCode, false);
        }
    }
}
