/*
 * Each time it is enabled, it shows only the episode list that fits the current movie, variety or
 * TV, and hides the other. It then has that list compute its page from the current episode and
 * redraw.
 */
using UnityEngine;

public class PlayerEpisodePanelInit : MonoBehaviour {

    [SerializeField]
    private Transform tvPanel;

    [SerializeField]
    private Transform varietyPanel;


    // Use this for initialization
    void Start()
    {

    }


    void OnEnable()
    {
        MovieVo movie = CurrentMovie.getInstance().CurrentMv;
        // Indexes the dictionary directly, so enabling this before the movie's detail is loaded
        // throws KeyNotFoundException.
        MovieDetail md = GlobalMediaInfo.getInstance().MovieDetailInfo[movie.code];

        if (md.IsVariety())
        {
            varietyPanel.gameObject.SetActive(true);
            tvPanel.gameObject.SetActive(false);
            varietyPanel.GetComponent<PlayerEpisodeInfoInit>().initInfo(true);
        }
        else
        {
            varietyPanel.gameObject.SetActive(false);
            tvPanel.gameObject.SetActive(true);
            tvPanel.GetComponent<PlayerEpisodeInfoInit>().initInfo(true);
        }
    }
}
