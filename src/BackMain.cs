using UnityEngine;
using DG.Tweening;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Back button that closes the assist or account panel and returns to the tab recorded in PreTabId.
/// </summary>
public class BackMain : SelectedUtil
{
	private SelectMovieUIMgr uiMgr;

	void Start()
	{
		uiMgr = GameObject.Find ("UIMgr").GetComponent<SelectMovieUIMgr> ();

		assistLoader = GameObject.Find ("MainCanvas").transform.Find ("Main") .Find("VRAssistLoader").transform.GetComponent <VRAssistLoader>();
	}

	public void OnTarget()
	{
		GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("Texture/NewMenu/back_hover");
		base.OnTarget();
	}

	public void OutTarget()
	{
		GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("Texture/NewMenu/back_normal");
		base.OutTarget();
	}

	private VRAssistLoader assistLoader;
	public override void Todo()
	{
		// Resets the gaze reticle fill so the next selection starts from empty.
		GetReticle().fillAmount = 0; //确认

        string currentTab = GlobalMediaInfo.getInstance().GetPCode(GlobalMediaInfo.getInstance().CurrentTabId);
        if (currentTab == SystemConfig.VRASSISTCode)
        {
            assistLoader.transform.gameObject.SetActive(false);
        } else if (currentTab == SystemConfig.ACCOUNTCode)
        {
            GameObject.Find("MainCanvas").transform.Find("Main").FindChild("AccountInfo").gameObject.SetActive(false);
        }
        // The tab image is hidden when leaving a tab, so it is restored only when returning to the
        // HOTCAST tab.
        if (GlobalMediaInfo.getInstance().GetPCode(GlobalParameter.getInstance().PreTabId) == SystemConfig.HOTCAST)
        {
            GameObject.Find("MainCanvas").transform.Find("Main").Find("TabRawImage").gameObject.SetActive(true);
        }

        GameObject.Find("MainCanvas").transform.Find("Main").Find("CopyRight").GetComponent<TextMeshProUGUI>().text = GlobalMediaInfo.getInstance().getTabCopyright(GlobalParameter.getInstance().PreTabId);

		uiMgr.showPage(GlobalParameter.getInstance().PreTabId);			
	}
}
