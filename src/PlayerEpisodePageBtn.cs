/*
 * Previous or next page button for the episode list. It picks the list panel that matches the
 * current movie's kind, variety or TV. Targeting is allowed only when that panel can page in the
 * button's direction, and the button shows a hover sprite while looked at. When the timer
 * completes, it shifts the panel's start by one page and redraws without returning to the current
 * episode's page.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerEpisodePageBtn : SelectedUtil {

    public enum FlipType
    {
        UP = 0,
        DOWN
    };

    public FlipType flipType;

    [SerializeField]
    private GameObject tvPanel;

    [SerializeField]
    private GameObject varietyPanel;


	// Use this for initialization
	void Start () {
        // One second of gaze turns the page.
        selectedTime = 1f;
	}

    public void OnTarget()
    {
        // No hover sprite and no timer when there is no page to go to, for example UP on the first
        // page.
        if (OnTargetPrepare())
        {
            if (flipType == FlipType.UP)
            {
                GetComponent<Image>().overrideSprite = (Sprite)Resources.Load("Texture/NewPlay/episode/pre_hover", typeof(Sprite));
            }
            else
            {
                GetComponent<Image>().overrideSprite = (Sprite)Resources.Load("Texture/NewPlay/episode/next_hover", typeof(Sprite));
            }

            base.OnTarget();
        }
    }

    /// <summary>
    /// Restores the normal sprite every time, even if OnTarget never set the hover one.
    /// </summary>
    public void OutTarget()
    {
        
        if (flipType == FlipType.UP)
        {
            GetComponent<Image>().overrideSprite = (Sprite)Resources.Load("Texture/NewPlay/episode/pre_normal", typeof(Sprite));
        }
        else
        {
            GetComponent<Image>().overrideSprite = (Sprite)Resources.Load("Texture/NewPlay/episode/next_normal", typeof(Sprite));
        }

        base.OutTarget();
    }

    /// <summary>
    /// Repeats the panel choice made in OnTargetPrepare. Both expect the movie's detail in
    /// MovieDetailInfo; if it is absent, the lookup throws.
    /// </summary>
    public override void Todo()
    {
        GetReticle().fillAmount = 0;

        MovieVo movie = CurrentMovie.getInstance().CurrentMv;
        MovieDetail md = GlobalMediaInfo.getInstance().MovieDetailInfo[movie.code];

        PlayerEpisodeInfoInit epInfo = tvPanel.GetComponent<PlayerEpisodeInfoInit>();
        if (md.IsVariety())
        {
            epInfo = varietyPanel.GetComponent<PlayerEpisodeInfoInit>();
        }

        // After paging, initInfo(false) draws from the new start; passing true would jump back to
        // the playing episode's page.
        if (flipType == FlipType.UP)
        {
            epInfo.DecreaseStartEpisode();
        }
        else
        {
            epInfo.IncreaseStartEpisode();
        }

        epInfo.initInfo(false);
    }

    public override bool OnTargetPrepare()
    {
        MovieVo movie = CurrentMovie.getInstance().CurrentMv;
        MovieDetail md = GlobalMediaInfo.getInstance().MovieDetailInfo[movie.code];

        PlayerEpisodeInfoInit epInfo = tvPanel.GetComponent<PlayerEpisodeInfoInit>();
        if (md.IsVariety())
        {
            epInfo = varietyPanel.GetComponent<PlayerEpisodeInfoInit>();
        }

        if (flipType == FlipType.UP)
        {
            return epInfo.couldPageUp();
        }
        else
        {
            return epInfo.couldPageDown();
        }
    }
}
