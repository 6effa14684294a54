/// <summary>
/// Moves the playback position of the player.
/// </summary>
public class ScheduleView
{
    /// <summary>
    /// Seeks to the position chosen on the progress bar (ms).
    /// </summary>
    public static void SeekAndUpdateSlider(int pos)
    {
        VideoManagerGeter.Get().SeekTo(pos);
    }

    /// <summary>
    /// Back to the start, for a newly loaded episode.
    /// </summary>
    public static void ResetSchedule()
    {
        VideoManagerGeter.Get().SeekTo(0);
    }
}
