/*
 * Passes a button click on to the shop, and does nothing when no shop instance exists.
 */
using UnityEngine;

public class HG_BtnShop : MonoBehaviour {

    // Клик кнопки
    public void BtnClick()
    {
        if (HG_Shop.Instance != null)
            HG_Shop.Instance.BtnOpenShop();
    }
}
