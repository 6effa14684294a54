using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.AI;
using TMPro;
using UnityEngine.UI;

public class LocalMenuItem : SelectedUtil
{
    public void OnTarget()
	{
        base.OnTarget();

		GameObject text = this.transform.Find("TextMeshPro Text").gameObject;
        text.GetComponent<TextMeshProUGUI>().color = Constant.selectingTextColor;
		GameObject image = this.transform.Find("Image").gameObject;
		image.GetComponent<Image>().color = Constant.selectingTextColor;
        this.transform.GetComponent<Image>().color = Constant.selectingColor;    
	}
	
	public void OutTarget()
	{
        base.OutTarget();

		GameObject text = this.transform.Find("TextMeshPro Text").gameObject;
        text.GetComponent<TextMeshProUGUI>().color = Constant.normalTextColor;
		GameObject image = this.transform.Find("Image").gameObject;
        image.GetComponent<Image>().color = Constant.normalTextColor;
        this.transform.GetComponent<Image>().color = Constant.normalColor;
    }

	public override bool OnTargetPrepare()
	{
		// Compares the current tab id itself, not its parent code.
		string curId = GlobalMediaInfo.getInstance ().CurrentTabId;
		if (curId.Equals (SystemConfig.VRASSISTCode))
			return false;

		return true;
	}
		
	public override void Todo()
	{
		GetReticle().fillAmount = 0; //确认
		GlobalParameter.getInstance().PreTabId = GlobalMediaInfo.getInstance().CurrentTabId;
		GameObject.Find("MainCanvas").transform.Find("Main").Find("TabRawImage").gameObject.SetActive(false);
		GameObject.Find("MainCanvas").transform.Find("Main").Find("CopyRight").GetComponent<TextMeshProUGUI>().text = string.Empty;

        // Puts the entry back to the same normal look that OutTarget sets.
        GameObject text = this.transform.Find("TextMeshPro Text").gameObject;
        text.GetComponent<TextMeshProUGUI>().color = Constant.normalTextColor;
        GameObject image = this.transform.Find("Image").gameObject;
        image.GetComponent<Image>().color = Constant.normalTextColor;
        this.transform.GetComponent<Image>().color = Constant.normalColor;
    }
}
