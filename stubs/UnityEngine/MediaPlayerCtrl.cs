// Stands in for MediaPlayerCtrl, the video player plugin (a device): it keeps the player's state,
// URL, volume and position; the position advances with game time while PLAYING. No video.
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
    public enum MEDIAPLAYER_STATE
    {
        NOT_READY = 0,
        READY = 1,
        END = 2,
        PLAYING = 3,
        PAUSED = 4,
        STOPPED = 5,
        ERROR = 6,
        BUFFERING = 7,
    }

    // Loaded at Start when set; m_bAutoPlay false leaves a loaded video READY until Play().
    public string m_strFileName;
    public bool m_bAutoPlay = true;
    const int StubDurationMs = 600000;

    MEDIAPLAYER_STATE state = MEDIAPLAYER_STATE.NOT_READY;
    bool playPending;
    double positionMs;
    float volume = 7.5f;
    bool carrierAllowed;
    int networkStatus = 2;

    public string CurrentUrl { get; private set; }

    void Start()
    {
        if (!string.IsNullOrEmpty(m_strFileName) && CurrentUrl == null) Load(m_strFileName);
    }

    void Update()
    {
        if (playPending && state != MEDIAPLAYER_STATE.NOT_READY)
        {
            playPending = false;
            state = MEDIAPLAYER_STATE.PLAYING;
            return;
        }
        // A stream waits while the network is down, or on mobile data until carrier playback is allowed.
        bool stalled = (networkStatus == 0 || networkStatus == 1 && !carrierAllowed) && CurrentUrl != null && CurrentUrl.StartsWith("http");
        if (state == MEDIAPLAYER_STATE.PLAYING && stalled) state = MEDIAPLAYER_STATE.BUFFERING;
        else if (state == MEDIAPLAYER_STATE.BUFFERING && !stalled) state = MEDIAPLAYER_STATE.PLAYING;
        if (state != MEDIAPLAYER_STATE.PLAYING) return;
        positionMs += Time.deltaTime * 1000.0;
        if (positionMs >= StubDurationMs)
        {
            positionMs = StubDurationMs;
            state = MEDIAPLAYER_STATE.END;
        }
    }

    // READY at once, then PLAYING on the next frame when auto-play is on.
    public void Load(string url)
    {
        CurrentUrl = url;
        positionMs = 0;
        state = MEDIAPLAYER_STATE.READY;
        playPending = m_bAutoPlay;
    }

    public void ReLoadMovie(string url, int rate, bool fromStart)
    {
        double keep = positionMs;
        Load(url);
        if (!fromStart) positionMs = keep;
    }

    public void UnLoad()
    {
        CurrentUrl = null;
        positionMs = 0;
        playPending = false;
        state = MEDIAPLAYER_STATE.NOT_READY;
    }

    public void Play()
    {
        if (state == MEDIAPLAYER_STATE.NOT_READY || state == MEDIAPLAYER_STATE.ERROR) { playPending = true; return; }
        if (state == MEDIAPLAYER_STATE.END) positionMs = 0;
        state = MEDIAPLAYER_STATE.PLAYING;
    }

    public void Pause()
    {
        playPending = false;
        if (state == MEDIAPLAYER_STATE.PLAYING || state == MEDIAPLAYER_STATE.BUFFERING) state = MEDIAPLAYER_STATE.PAUSED;
    }

    public void Stop()
    {
        playPending = false;
        if (state == MEDIAPLAYER_STATE.NOT_READY) return;
        positionMs = 0;
        state = MEDIAPLAYER_STATE.STOPPED;
    }

    public void SeekTo(int ms)
    {
        positionMs = ms < 0 ? 0 : ms > StubDurationMs ? StubDurationMs : ms;
    }

    public int GetSeekPosition() { return (int)positionMs; }

    public int GetDuration() { return state == MEDIAPLAYER_STATE.NOT_READY ? 0 : StubDurationMs; }

    public MEDIAPLAYER_STATE GetCurrentState() { return state; }

    public void SetVolume(float v) { volume = v; }

    public float GetVolume() { return volume; }

    public void SetCarrierStatus(bool v) { carrierAllowed = v; }

    public bool GetCarrierStatus() { return carrierAllowed; }

    public void SetNetWorkStatus(int status) { networkStatus = status; }

    // Bytes per second as text; nothing is downloaded here.
    public string GetDownloadSpeed() { return "0"; }
}
