/**
*整个跳过按钮
**/
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class SkipButton : MonoBehaviour
{
    /// <summary>
    /// Stays false for the first 5 seconds, so OnGUI draws no button until the coroutine sets it.
    /// </summary>
    private bool startGUI;

    private float screenW;
    private float screedH;
    private float buttonW;
    private float buttonH;

    public Texture btnTexture;

    void Start()
    {
        // Sizes are captured once in Start, so a later change of screen size does not move or
        // resize the button.
        screenW = Screen.width;
        screedH = Screen.height;
        // For example, at 1920x1080 the button is 134.4 by 86.4, placed at x = 960 - 67.2 = 892.8
        // along the top edge.
        buttonW = screenW * 0.07f;
        buttonH = screedH * 0.08f;

        StartCoroutine(beginGUI());
    }

    void OnGUI()
    {
        if (startGUI)
        {
            // GUI.Button returns true only in the GUI pass where the click is released on it.
            if (GUI.Button(new Rect(screenW * 0.5f - buttonW * 0.5f, 0, buttonW, buttonH), btnTexture))
            {
                Debug.Log("Clicked the button with text");
                NormalLoader.LoadMainScence();
                // The main scene load is requested before logging. The logged event follows State:
                // PLAYSKIP (3) before play, STOPSKIP (5) after play, and ENTERSKIP (7) otherwise.
                if (PlayGuide.State == PlayGuide.GUIDESTATE.PLAY)
                {
                    EventReporter.reportOnEvent(EventReporter.GuideEvent.PLAYSKIP);
                }
                else if (PlayGuide.State == PlayGuide.GUIDESTATE.STOP)
                {
                    EventReporter.reportOnEvent(EventReporter.GuideEvent.STOPSKIP);
                }
                else
                {
                    EventReporter.reportOnEvent(EventReporter.GuideEvent.ENTERSKIP);
                }


            }
        }


    }

    IEnumerator beginGUI()
    {
        // WaitForSeconds uses scaled time, so the 5-second delay stretches if Time.timeScale is
        // lowered.
        yield return new WaitForSeconds(5f);
        startGUI = true;
    }
}
