/*
 * Shows a shop tab as on or off by swapping its sprite, including the button's normal sprite when
 * there is a UIButton. A click opens the tab at shopIndex, which must match this tab's position in
 * HG_Shop.shopsInfos.
 */
using UnityEngine;

public class HG_Shop_Tab : MonoBehaviour {

    public int shopIndex;
    public Sprite spriteOn;
    public Sprite spriteOff;

    public void TabSetActive(bool isOn)
    {
        GetComponent<UI2DSprite>().sprite2D = isOn ? spriteOn : spriteOff;
        if (GetComponent<UIButton>() != null)
        {
            GetComponent<UIButton>().normalSprite2D = isOn ? spriteOn : spriteOff;
        }
    }


    public void TabSetActive_True()
    {
        TabSetActive(true);
    }

    public void TabSetActive_False()
    {
        TabSetActive(false);
    }

    void OnClick()
    {
        HG_Shop.Instance.OpenShop(shopIndex);
    }

}
