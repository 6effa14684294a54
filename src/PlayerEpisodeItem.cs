using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PlayerEpisodeItem : MediaPlayUtil {

    private int episode;

    public int Episode
    {
        set { episode = value; }
        get { return episode; }
    }

	// Use this for initialization
	void Start () {
        selectedTime = 2f;
	}

    /// <summary>
    /// Does nothing while a network status is shown. OnTargetPrepare also refuses the episode
    /// already playing, so no timer starts for it.
    /// </summary>
    public void OnTarget()
    {
        if (PlayManager.existNetworkStatus())
        {
            return;
        }

        if (OnTargetPrepare())
        {
            GameObject textChild = transform.Find("TextMeshPro Text").gameObject;
            Color32 textColor;
            textColor.r = 28;
            textColor.g = 188;
            textColor.b = 255;
            textColor.a = 153;
            textChild.GetComponent<TextMeshProUGUI>().color = textColor;
            prepareDetailInfo(CurrentMovie.getInstance().CurrentMv.code, episode, CurrentMovie.getInstance().isEpisode());

            base.OnTarget();
        }
    }

    public void OutTarget()
    {
        // The playing episode keeps its full-alpha look; any other slot goes back to dimmed white.
        if (episode != CurrentMovie.getInstance().EpisodeIndex)
        {
            GameObject textChild = transform.Find("TextMeshPro Text").gameObject;
            Color32 textColor;
            textColor.r = 255;
            textColor.g = 255;
            textColor.b = 255;
            textColor.a = 153;
            textChild.GetComponent<TextMeshProUGUI>().color = textColor;
        }

        base.OutTarget();
    }

    /// <summary>
    /// The current index is set before the redraw so the parent marks this slot as chosen, and
    /// initInfo(false) keeps the visible page. The parent must carry a PlayerEpisodeInfoInit.
    /// </summary>
    public override void Todo()
    {
        GetReticle().fillAmount = 0;
        CurrentMovie.getInstance().EpisodeIndex = episode;
        transform.parent.GetComponent<PlayerEpisodeInfoInit>().initInfo(false);
        if (couldPlay())
        {
            MovieLoad.ReloadMovie(episode);
        }
    }

    public override bool OnTargetPrepare()
    {
        if (CurrentMovie.getInstance().EpisodeIndex == episode)
        {
            return false;
        }

        return true;
    }
}
