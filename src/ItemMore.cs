using UnityEngine;
using UnityEngine.UI;

public class ItemMore : SelectedUtil
{

    public Transform detail;

    bool isOn = true;

    // Use this for initialization
    void Start()
    {
        // selectedTime is set to 3 here.
        selectedTime = 3;
    }

    public void OnTarget()
    {
        string spriteName = isOn ? "Texture/NewPlay/more/close_hover" : "Texture/NewPlay/more/more_hover";
        GetComponent<Image>().overrideSprite = Resources.Load<Sprite>(spriteName);
        base.OnTarget();
    }

    public void OutTarget()
    {
        string spriteName = isOn ? "Texture/NewPlay/more/close_normal" : "Texture/NewPlay/more/more_normal";
        GetComponent<Image>().overrideSprite = Resources.Load<Sprite>(spriteName);
        base.OutTarget();
    }

    public override void Todo()
    {
        // Empties the reticle image's fill before the state changes.
        GetReticle().fillAmount = 0;
        Debug.Log("ItemMore Button clicked");
        if (isOn)
        {
            detail.gameObject.SetActive(false);
            isOn = false;
        }
        else
        {
            detail.gameObject.SetActive(true);
            isOn = true;
        }

        // Uses the hover variant of the sprite for the new state.
        string spriteName = isOn ? "Texture/NewPlay/more/close_hover" : "Texture/NewPlay/more/more_hover";
        GetComponent<Image>().overrideSprite = Resources.Load<Sprite>(spriteName);
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
        // Resets to closed, so a re-enabled button starts with detail hidden and the more icon.
        isOn = false;
        detail.gameObject.SetActive(false);

        string spriteName = isOn ? "Texture/NewPlay/more/close_normal" : "Texture/NewPlay/more/more_normal";
        GetComponent<Image>().overrideSprite = Resources.Load<Sprite>(spriteName);
    }

}
