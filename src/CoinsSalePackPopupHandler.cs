/*
 * Shows a limited-time coin bundle popup with a countdown to a sale end time kept in PlayerPrefs,
 * and runs its purchase. The end time is created and saved on first read, so the countdown carries
 * across sessions. Opening the popup records when it was seen. A successful purchase grants the
 * bundle's rewards, records the buy time and count, and tells WorldOverlayHandler to hide the sale
 * button.
 */
using System;
using UnityEngine;
using TMPro;
using PriveLio;

public class CoinsSalePackPopupHandler : MonoBehaviour, IPopupWnd, IHandlerBase
{
    public TextMeshPro timerText;


    /// <summary>
    /// The first read fixes the end two days from now as a local-time string, and later reads parse
    /// that same string back.
    /// </summary>
    private DateTime SaleEndTime
    {
        get
        {
            string format = "yyyyMMddHHmmss";
            var endTime = PlayerPrefs.GetString("CoinsSaleEndTime", "NONE");
            if (endTime == "NONE") // 끝나는 시간을 2일 뒤로 하고 저장시킨다.
            {
                endTime = DateTime.Now.AddDays(2).ToString(format);
                PlayerPrefs.SetString("CoinsSaleEndTime", endTime);
                PlayerPrefs.Save();
            }
            
            return DateTime.ParseExact(endTime, format, null);
        }
    }

    void Awake()
    {
        Director.InspectPublicField(this);
    }

    void Update()
    {
        // Recomputed every frame from the stored end time.
        var delta = SaleEndTime - DateTime.Now;
        // Days are folded into hours, so 1 day 3 hours 5 minutes shows as 27:05:00.
        timerText.text = string.Format("{0:D2}:{1:D2}:{2:D2}", (delta.Hours + (delta.Days * 24)), delta.Minutes, delta.Seconds);
    }

    public void DoDataExchange()
    {
    }

    //	Popup's callback to subscenes.
    public void OnEnterPopup(object param)
    {
        BMSoundHelper.Play("popup");
        // 팝업으로 계속 열어볼 수 있게.
        PlayerPrefs.SetString("CoinsSalePopupSawTime", DateTime.Now.ToString("yyyyMMddHHmmss"));
        PlayerPrefs.Save();
    }

    //	Popup's callback to subscenes.
    public void OnLeavePopup()
    {
    }
    
    private void OnClickBuy()
    {
        BMSoundHelper.Play("button_click");

        var item = Context.UncleBill.GetShopItemByID("coinsalebundle");
        Scene.Lock("Loading...");
        // The screen is unlocked before the result is checked, so the lock is released whether or
        // not the purchase succeeds.
        PriveLio.Store.UncleBill.AskForBuy(item.GetPriceID(), item.consumable, success =>
        {
            Scene.Unlock();
            if (success)
            {
                for (int i = 0; i < item.rewards.Length; i++)
                {
                    PriveLio.Wallet.Gain(item.rewards[i].itemId, item.rewards[i].count, "iap");
                }
                PriveLio.Wallet.Save();
                PlayerPrefs.SetString("CoinsSaleBuyTime", DateTime.Now.ToString("yyyyMMddHHmmss"));
                Scene.SendMessage<WorldOverlayHandler>("HideCoinsSaleButton");

                // Google play item consume 처리를 위해 구매를 진행할 때 마다 카운트 1씩 추가
                int count = PlayerPrefs.GetInt("CoinsSaleBuyCount", 0);
                // The pre-increment stores the new value, so a first purchase stores 1.
                PlayerPrefs.SetInt("CoinsSaleBuyCount", ++count);
                PlayerPrefs.Save();
            }
            // Closes on failure as well as success.
            Scene.ClosePopup("CoinsSalePackPopup");
        });
    }

    void OnEscape()
    {
        Scene.ClosePopup("CoinsSalePackPopup");
    }

    void OnClickClose()
    {
        BMSoundHelper.Play("button_click");
        Scene.ClosePopup("CoinsSalePackPopup");
    }
}
