using System.Collections;
using UnityEngine;
using TMPro;

public class MovieLoad : MediaPlayUtil {
    [SerializeField]
    private TextMeshProUGUI titleLabel;
    [SerializeField]
    private MessageUtil messageUtil;
    private bool canHide = false;

    private int playPosition;
    private bool first = true;


    // Use this for initialization
    void Awake() {
        // The player loads and takes the movie: it stays shown when touch mode hides this canvas.
        VideoManagerGeter.Get().StartCoroutine(handOver());
    }

    // Use this for initialization
    void Start() {
        titleLabel.text = CurrentMovie.getInstance().GetCurrentMvName(); //update title info

        GlobalPlayRecord.getInstance().UpdatePlayRecord(CurrentMovie.getInstance().CurrentMv.code);

        //read play record information                
        playPosition = PlayRecorder.GetPlayPosition(CurrentMovie.getInstance().CurrentMv.code);
        if (playPosition <= 0) {
            // No saved position means no notice was shown, so Update never arms the hide.
            first = false;
            //reset play record of non-local movie
            if (!CurrentMovie.getInstance().IsLocalMv()) {
                PlayRecorder.SetRecord(CurrentMovie.getInstance().CurrentMv.code, 0);
            }
        } else {
            //从上次播放位置开始播放，前面5s
            if (playPosition > 5000) {
                // Rewind 5 s (5000) so playback resumes slightly before the saved point, e.g.
                // 65000 becomes 60000; positions of 5000 or less are kept as they are.
                playPosition -= 5000;
            }
            messageUtil.MessageShow("已观看至: " + SecondFormat.format(playPosition) + "，正在为您跳转");
        }

        reportPlayInfo(CurrentMovie.getInstance().CurrentMv.code);
    }

    void Update() {
        // Runs once: the first time the player leaves NOT_READY, hiding is armed.
        if (first == true && VideoManagerGeter.Get().GetCurrentState().ToString() != "NOT_READY") {
            first = false;
            canHide = true;
        }

        if (canHide == true) {
            // The notice hides 2 s after playback actually starts or pauses; clearing canHide
            // keeps the coroutine from starting every frame.
            if (VideoManagerGeter.Get().GetCurrentState().ToString() == "PLAYING" || VideoManagerGeter.Get().GetCurrentState().ToString() == "PAUSED") {
                StartCoroutine(messageUtil.MessageHide(2.0f));
                canHide = false;
            }
        }
    }

    // The player gets the movie once the play info of its quality (the episode's for an episodic
    // movie) is in; a local movie has none. It starts at the position read in Start.
    private IEnumerator handOver() {
        string code = CurrentMovie.getInstance().CurrentMv.code;
        int episode = CurrentMovie.getInstance().EpisodeIndex;
        yield return null;
        IEnumerator load = GlobalMediaInfo.getInstance().MovieDetailInfo.ContainsKey(code) ? null : LoadItemDetail(code, episode, false);
        while (load != null && load.MoveNext()) yield return load.Current;
        if (CurrentMovie.getInstance().isEpisode() && GlobalMediaInfo.getInstance().MovieDetailInfo.ContainsKey(code)
            && !GlobalMediaInfo.getInstance().ifContainSubmovieDetailInfo(code, episode)) {
            load = LoadEpisodeURL(code, episode);
            while (load.MoveNext()) yield return load.Current;
        }
        while (!CurrentMovie.getInstance().IsLocalMv() && !playInfoLoaded()) yield return null;
        if (loadStream() && playPosition > 0) VideoManagerGeter.Get().SeekTo(playPosition);
        titleLabel.text = CurrentMovie.getInstance().GetCurrentMvName();
    }

    private bool playInfoLoaded() {
        string code = CurrentMovie.getInstance().CurrentMv.code;
        return GlobalMediaInfo.getInstance().MovieDetailInfo.ContainsKey(code) && (!CurrentMovie.getInstance().isEpisode()
            || GlobalMediaInfo.getInstance().ifContainSubmovieDetailInfo(code, CurrentMovie.getInstance().EpisodeIndex));
    }

    // A movie or episode behind the membership wall gets no stream: the player is emptied.
    private bool loadStream() {
        if (CurrentMovie.getInstance().NeedVIPAccount) {
            VideoManagerGeter.Get().UnLoad();
            return false;
        }
        VideoManagerGeter.Get().ReLoadMovie(CurrentMovie.getInstance().getPlayURL(), CurrentMovie.getInstance().getPlayRate(), true);
        return true;
    }

    //update movie
    public static void ReloadMovie(int episodeIndex) {
        // Requires an object named UICanvas with a MovieLoader child carrying this component.
        MovieLoad loader = GameObject.Find("UICanvas").transform.FindChild("MovieLoader").GetComponent<MovieLoad>();
        loader.reload(episodeIndex);
    }

    //reload
    public void reload(int episodeIndex) {
        CurrentMovie.getInstance().EpisodeIndex = episodeIndex; //update episode index for click

        loadStream();
        ScheduleView.ResetSchedule();
        messageUtil.MessageHideQuickly();
        titleLabel.text = CurrentMovie.getInstance().GetCurrentMvName(); //update new title       

        reportPlayInfo(CurrentMovie.getInstance().CurrentMv.code);
    }

    private void reportPlayInfo(string code) {
        StartCoroutine(reportPlay(code));
    }

    private IEnumerator reportPlay(string code) {        
        string reqURL = SystemConfig.PlayReportURL + "?code=" + code;
        WWW www = new WWW(reqURL);
        yield return www;
    }

}
