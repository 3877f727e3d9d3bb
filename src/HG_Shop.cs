/*
 * Runs the item shop. Its tabs in shopsInfos are indexed by HG_SelectItem_Type, and on Start each
 * tab restores its saved choice and applies it to the game. SelectItem stores a choice through
 * HG_Shop_Info.currentItemNum, then changes the ball, background or line colour through
 * HG_Controller and HG_Draw. Opening the shop pauses time and the game and closing brings them
 * back; the last opened tab is remembered in PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HG_Shop : MonoBehaviour {

    public static HG_Shop Instance;

    [Header("Shop")]
    public GameObject shopContainer;
    public UIScrollView shopScrollView;

    [Header("Shop Infos")]
    public HG_Shop_Info[] shopsInfos;


    bool isActiveController;
    bool isActiveDraw;


    private void Awake()
    {
        Instance = this;
    }

    void Start () 
    {
        Init();
        // Closing without an earlier open writes back the default false flags, so the game is left
        // not started, drawing is off and timeScale is 1.
        ShopSetActive(false);
    }

    void Init()
    {
        // Init Shop Items
        for (int i = 0; i < shopsInfos.Length; i++)
        {
            // The cast ties the order of shopsInfos to the enum: element 0 is Balls, 1 is
            // BackGround and 2 is ColorLine. Init calls back into SelectItem, which works because
            // Awake has already set Instance.
            shopsInfos[i].Init((HG_SelectItem_Type)i);
        }
    }

    [ContextMenu("FixSHopItems")]
    public void FixSHopItems()
    {
        for (int i = 0; i < shopsInfos.Length; i++)
        {
            for (int j = 0; j < shopsInfos[i].items.Length; j++)
            {
                // Numbers each item by its position and renames it; for example, the third Balls
                // item becomes index 2, named HG_Balls_2.
                shopsInfos[i].items[j].itemIndex = j;
                shopsInfos[i].items[j].gameObject.name = "HG_" + (HG_SelectItem_Type)i + "_" + j;
            }
        }
    }

    public void SelectItem(HG_SelectItem _item)
    {
        // Setting this also saves it and moves the selection mark. The tab is picked by the item's
        // own itemType, which must match the tab it sits in.
        shopsInfos[(int)_item.itemType].currentItemNum = _item.itemIndex;

        switch (_item.itemType)
        {
            case HG_SelectItem_Type.Balls:
                HG_Controller.Instance.SetType(_item.hg_Controller_Type);
                HG_Controller.Instance.ball.SetBall(_item.itemIndex);
                HG_Controller.Instance.ball2.SetBall(_item.itemIndex);
                // Marks this ball index as used for the daily achievement, even when no
                // AchieveManager exists.
                PlayerPrefs.SetInt("Achieve_Daily_GameHG_DifferentBalls_" + _item.itemIndex, 1);
                if(AchieveManager.Instance != null)
                    AchieveManager.Instance.CheckAchieve_Daily_GameHG_DifferentBalls();
                break;

            case HG_SelectItem_Type.BackGround:
                HG_Controller.Instance.SetBackGround(_item.itemIndex);
                break;

            case HG_SelectItem_Type.ColorLine:
                HG_Draw.Instance.SetColor(_item.itemIndex);
                break;
            default:
                break;
        }
    }

    public void BtnOpenShop()
    {
        ShopSetActive(true);
        // Reopens the last viewed tab, or tab 0 if none was saved.
        OpenShop(PlayerPrefs.GetInt("HG_Shop_LastShopIndex", 0));
    }


    public void OpenShop(int _index)
    {
        for (int i = 0; i < shopsInfos.Length; i++)
        {
            shopsInfos[i].ShopSetActive(false);
        }

        shopsInfos[_index].ShopSetActive(true);

        PlayerPrefs.SetInt("HG_Shop_LastShopIndex", _index);

        // Resets the scroll view now and again at the end of the frame, after the tab switch;
        // WaitForEndOfFrame is not held back by the zero timeScale.
        ResetScrollView();
        StartCoroutine(ResetScrollView_Cor());
    }

    public void ShopSetActive(bool _active)
    {
        shopContainer.SetActive(_active);
        // A timeScale of 0 stops physics and scaled time while the shop is shown.
        Time.timeScale = _active ? 0 : 1;

        if(_active)
        {
            // The running and drawing states are saved only on opening. Opening twice without
            // closing overwrites them with the already-cleared false values.
            isActiveController = HG_Controller.Instance.isStart;
            isActiveDraw = HG_Draw.Instance.isDrawEnabled;

            HG_Controller.Instance.isStart = false;
            HG_Draw.Instance.DrawSetEnable(false);
        }
        else
        {
            HG_Controller.Instance.isStart = isActiveController;
            HG_Draw.Instance.DrawSetEnable(isActiveDraw);
        }
    }

    public void OpenShop()
    {
        ShopSetActive(true);
    }

    public void CloseShop()
    {
        ShopSetActive(false);
    }

    void ResetScrollView()
    {
        if (shopScrollView != null)
        {
            shopScrollView.ResetPosition();
        }
    }

    IEnumerator ResetScrollView_Cor()
    {
        yield return new WaitForEndOfFrame();
        ResetScrollView();
    }


    /// <summary>
    /// Each opens the tab at its HG_SelectItem_Type value, the order that shopsInfos follows.
    /// </summary>
    public void OpenShop_Balls()
    {
        OpenShop((int)HG_SelectItem_Type.Balls);
    }

    public void OpenShop_BackGrounds()
    {
        OpenShop((int)HG_SelectItem_Type.BackGround);
    }

    public void OpenShop_ColorLines()
    {
        OpenShop((int)HG_SelectItem_Type.ColorLine);
    }
}

[System.Serializable]
public class HG_Shop_Info
{
    /// <summary>
    /// Also part of the PlayerPrefs key that stores this tab's chosen item.
    /// </summary>
    public string name;
    public GameObject objectShop;
    public HG_Shop_Tab tab;
    HG_SelectItem_Type type;
    public HG_SelectItem[] items;

    int __currentItemNum;
    public int currentItemNum
    {
        get 
        {
            return __currentItemNum;
        }
        set 
        {
            // Every assignment writes PlayerPrefs and refreshes the marks, including the one made
            // by Init.
            __currentItemNum = value;
            PlayerPrefs.SetInt("HG_Shop_" + name + "_CurrentItemNum", __currentItemNum);
            UpdateSelectedItem();
        }
    }

    public void Init(HG_SelectItem_Type _type)
    {
        type = _type;
        // Restores the saved choice, 0 if none, and applies it through SelectItem as if it had
        // been clicked.
        currentItemNum = PlayerPrefs.GetInt("HG_Shop_" + name + "_CurrentItemNum", 0);
        HG_Shop.Instance.SelectItem(items[currentItemNum]);
    }

    public void UpdateSelectedItem()
    {
        for (int i = 0; i < items.Length; i++)
        {
            items[i].SetIsSelected(false);
        }
        // An index past the end leaves no item marked.
        if(currentItemNum < items.Length)
            items[currentItemNum].SetIsSelected(true);
    }

    public void ShopSetActive(bool _active)
    {
        objectShop.SetActive(_active);
        tab.TabSetActive(_active);
    }
}
