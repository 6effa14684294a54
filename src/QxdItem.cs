/*
 * One bit-rate option in the quality panel. When looked at, it highlights itself unless it is
 * already the selected rate, only one rate exists, or its index is unset. When the timer
 * completes, it resets the previously chosen item through QxdPanelInit and marks itself chosen. It
 * also switches CurrentMovie to its rate, reloads the video, refreshes the play toggle and reports
 * the rate change.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class QxdItem : SelectedUtil {

    /// <summary>
    /// -1 means no index is assigned; such an item never highlights or starts the timer.
    /// </summary>
    public int bitRateIndex = -1;

    // Use this for initialization
    void Start()
    {
        selectedTime = 1f;
    }

    public void OnTarget()
    {
        if (CurrentMovie.getInstance().NeedVIPAccount)
        {
            return;
        }
        
        if (PlayManager.existNetworkStatus())
        {
            return;
        }

        if (CurrentMovie.getInstance().QxdCount > 1 && bitRateIndex != -1 && bitRateIndex != CurrentMovie.getInstance().SelectedIndex)
        {
            GameObject textChild = transform.Find("TextMeshPro Text").gameObject;
            Color tmpColor = textChild.GetComponent<TextMeshProUGUI>().color;
            tmpColor.a = 1f;
            textChild.GetComponent<TextMeshProUGUI>().color = tmpColor;
            transform.GetComponent<Image>().overrideSprite = (Sprite)Resources.Load("Texture/NewMedia/bg_hover", typeof(Sprite));

            base.OnTarget();

        }

        
    }

    public void OutTarget()
    {
        // The chosen item keeps its chosen sprite and full alpha when gaze leaves it.
        if (CurrentMovie.getInstance().SelectedIndex != bitRateIndex)
        {
            GameObject textChild = transform.Find("TextMeshPro Text").gameObject;
            Color tmpColor = textChild.GetComponent<TextMeshProUGUI>().color;
            tmpColor.a = 0.6f;
            textChild.GetComponent<TextMeshProUGUI>().color = tmpColor;
            transform.GetComponent<Image>().overrideSprite = (Sprite)Resources.Load("Texture/NewMedia/bg_normal", typeof(Sprite));
        }

        base.OutTarget();
    }

    public override void Todo()
    {
		// The parent must hold a QxdPanelInit. The previous item, from getPreTransform, is reset
		// to normal before SetSelectedIndex records this one.
		QxdPanelInit root = transform.parent.GetComponent<QxdPanelInit>();
		GameObject textChild = root.getPreTransform().Find("TextMeshPro Text").gameObject;
		Color tmpColor = textChild.GetComponent<TextMeshProUGUI>().color;
		tmpColor.a = 0.6f;
		textChild.GetComponent<TextMeshProUGUI>().color = tmpColor;
		root.getPreTransform().GetComponent<Image>().overrideSprite = (Sprite)Resources.Load("Texture/NewMedia/bg_normal", typeof(Sprite));
		root.SetSelectedIndex(bitRateIndex);
		transform.GetComponent<Image>().overrideSprite = (Sprite)Resources.Load("Texture/NewMedia/bg_chosen", typeof(Sprite));

        // Read before SelectedIndex changes, so the report receives both the old rate and the new
        // one.
        int oldRate = CurrentMovie.getInstance().getPlayRate();

		CurrentMovie.getInstance().SelectedIndex = bitRateIndex;
		// The URL and rate are read after SelectedIndex changes, so they belong to the new choice.
		VideoManagerGeter.Get().ReLoadMovie(CurrentMovie.getInstance().getPlayURL(), CurrentMovie.getInstance().getPlayRate (), false);
		// The play toggle is refreshed so its state matches the reloaded video.
		Transform playToggle = GameObject.Find("UICanvas").transform.FindChild("Controller").FindChild("Container").FindChild("Pause");
		if (playToggle != null)
		{
			playToggle.GetComponent<PlayManager>().updatePlayStatus();
		}
        CurrentMovie.getInstance().recordGlobalPlayRate();

        BitRateChangeEventReporter.changeBitRate(CurrentMovie.getInstance().CurrentMv.type, oldRate, CurrentMovie.getInstance().getPlayRate());
    }


}
