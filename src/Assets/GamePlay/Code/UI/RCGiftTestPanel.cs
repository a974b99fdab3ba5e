/*
 * Builds a panel of gift test buttons and requests gifts through UIManager when one is clicked.
 * OnCreate clones a hidden template button once per key of the DLGiftData config and once more
 * through ExtraBtn, and each clone's label holds its id. Every clone and the close button share
 * OnButtonClick. That handler reads the id back from the label text, sends ids up to 214 to
 * GiftClick and sends larger ids to Free_A.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RCGiftTestPanel : UIBoxBase
{
    /// <summary>
    /// Clicks are matched against this list, so a button missing from it never triggers a gift
    /// request.
    /// </summary>
    List<UIButton> mBtnList = new List<UIButton>();

    Transform mBtnsParent;
    UIButton mOriginBtn;
    UIButton mBtnClose;
    protected override void OnCreate()
    {
        mBtnClose = GetElement<UIButton>("BtnClose");
        mBtnClose.OnBindEventClick(OnButtonClick);

        mBtnsParent = transform.FindChild("Btns");
        // The template stays hidden and acts only as the source for clones, so it never reaches
        // mBtnList.
        mOriginBtn = GetElement<UIButton>("Btns/Btn");
        mOriginBtn.Hide();
        GameObject go = null;
        foreach (var item in ConfigDataT<DLGiftData>.dataMap.Keys)
        {
            go = GameObject.Instantiate(mOriginBtn.gameObject, mOriginBtn.transform.parent);
            go.name = "Btn" + item;
            // The clone is found again by its path under Btns, so each clone's name has to be
            // unique there.
            UIButton btn = GetElement<UIButton>("Btns/" + go.name);
            btn.Show();
            Text text = btn.transform.GetChild(0).GetComponent<Text>();
            text.text = item.ToString();

            btn.OnBindEventClick(OnButtonClick);
            mBtnList.Add(btn);
        }
        ExtraBtn();
    }

    void ExtraBtn()
    {
        GameObject go = null;
        go = GameObject.Instantiate(mOriginBtn.gameObject, mOriginBtn.transform.parent);
        go.name = "Btn215";
        UIButton btn = GetElement<UIButton>("Btns/" + go.name);
        btn.Show();
        Text text = btn.transform.GetChild(0).GetComponent<Text>();
        text.text = "215";

        btn.OnBindEventClick(OnButtonClick);
        mBtnList.Add(btn);
    }

    /// <summary>
    /// Buttons are matched by reference, which makes the close check below independent of the gift
    /// loop.
    /// </summary>
    protected override void OnButtonClick(UnityEngine.GameObject go)
    {
        for (int i = 0; i < mBtnList.Count; i++)
        {
            if (go == mBtnList[i].gameObject)
            {
                // The id comes from the label, so a label that is not a plain integer makes
                // int.Parse throw.
                int id = int.Parse(mBtnList[i].transform.GetChild(0).GetComponent<Text>().text);

                // For example, the extra button's label "215" is above 214, so it goes to Free_A
                // and not to GiftClick.
                if (id <= 214)
                {
                    UIManager.Instance.GiftClick(id, null, 0);
                }
                else
                {
                    Free_A();
                }
                break;
            }
        }

        if (go == mBtnClose.gameObject)
        {
            Hide();
        }
    }

    void Free_A()
    {
        List<int> list = new List<int>();
        list.Add(213);
        list.Add(201);
        // Gifts 213 and 201 are requested together in one call.
        UIManager.Instance.GiftClickList(list, (flag) => {
            UnityEngine.Debug.Log("Hi");
        }, 0);
    }

    void C_D()
    {
        // Gift 202 is requested only after gift 201's callback runs, and each request depends on
        // its own check returning 1.
        if (SystemCaller.Instance.DropC_Function() == 1)
        {
            UIManager.Instance.GiftClick(201, (flag) =>
            {
                if (SystemCaller.Instance.DropD_Function() == 1)
                {
                    UIManager.Instance.GiftClick(202, (flag2) =>
                    {
                        UnityEngine.Debug.Log("Hi");
                    }, 0);
                }
            }, 0);
        }
    }


}
