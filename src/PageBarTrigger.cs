/*
 * Page forward or page back button for the movie list, with isForward choosing the direction.
 * Targeting is allowed only when the UI manager says that direction can move, and only then does
 * the hover sprite appear. Start sets a 1 second selection time.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PageBarTrigger : SelectedUtil
{
	private SelectMovieUIMgr uiMgr;
    public bool isForward;

	// Use this for initialization
	void Start ()
	{
		selectedTime = 1.0f;
		uiMgr = GameObject.Find ("UIMgr").GetComponent<SelectMovieUIMgr>();
	}
	
    public override bool OnTargetPrepare()
    {
        bool prepared = true;
        if (isForward)
            prepared = uiMgr.can_forward();
        else
            prepared = uiMgr.can_backward();

        return prepared;
    }

	public void OnTarget()
	{
        // When the direction cannot move, both the hover sprite and the base handling are skipped.
        if(OnTargetPrepare())
        {
            if (isForward)
                GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("Texture/NewMenu/page_forward_hover");
            else
                GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("Texture/NewMenu/page_back_hover");
            base.OnTarget();
        }
    }

	public void OutTarget()
    {
        if (isForward)
            GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("Texture/NewMenu/page_forward_normal");
        else
            GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("Texture/NewMenu/page_back_normal");
        base.OutTarget();
    }

	public override void Todo()
	{
		GetReticle().fillAmount = 0; //确认

		FlipPage();

        // After the flip, the direction is checked again. If another flip is still possible,
        // selected is set to true; otherwise it is left unchanged.
        if(OnTargetPrepare())
        {
            selected = true;
        }
	}

	public void FlipPage()
    {
		if (isForward)
			uiMgr.toolbar_forward();
		else
			uiMgr.toolbar_backward();			
	}
}
