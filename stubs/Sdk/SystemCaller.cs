// Stand-in for the publisher's platform SDK bridge (not rebuilt here). Remote switches (*_Function, *Ctl, *_Control)
// come from the environment variable RCAT_SDK_<Name> (e.g. RCAT_SDK_OfficialAccount_Control=2) and are 0 when unset;
// analytics, level reports, ads, certification and WeChat calls only write a log line; AboutInfo is a fixed text.
using UnityEngine;

public class SystemCaller : SingletonNoMono<SystemCaller>
{
    static int Switch(string name)
    {
        int value;
        return int.TryParse(System.Environment.GetEnvironmentVariable("RCAT_SDK_" + name), out value) ? value : 0;
    }

    static void Log(string call)
    {
        Debug.Log("SDK stand-in: " + call);
    }

    public int BoardB_Function() { return Switch("BoardB_Function"); }
    public int BoardC_Function() { return Switch("BoardC_Function"); }
    public int DropA_Function() { return Switch("DropA_Function"); }
    public int DropC_Function() { return Switch("DropC_Function"); }
    public int DropD_Function() { return Switch("DropD_Function"); }
    public int DropE_Function() { return Switch("DropE_Function"); }
    public int ExtraGiftCtl() { return Switch("ExtraGiftCtl"); }
    public int GameAct_Function() { return Switch("GameAct_Function"); }
    public int LimitGift_Function() { return Switch("LimitGift_Function"); }
    public int MMCertificationCtl() { return Switch("MMCertificationCtl"); }
    public int NewHand_Function() { return Switch("NewHand_Function"); }
    public int OfficialAccount_Control() { return Switch("OfficialAccount_Control"); }
    public int TouShu_Ctl() { return Switch("TouShu_Ctl"); }

    public string AboutInfo()
    {
        return "RCat\n本地版本, 未接入平台SDK";
    }

    public void OnEvent(string eventId, string key, string value) { Log("OnEvent " + eventId + " " + key + " " + value); }
    public void StartLevel(string level) { Log("StartLevel " + level); }
    public void FinishLevel(string level) { Log("FinishLevel " + level); }
    public void FailLevel(string level) { Log("FailLevel " + level); }
    public void DisplayADNotify(string index) { Log("DisplayADNotify " + index); }
    public void HideADNotify(string index) { Log("HideADNotify " + index); }
    public void GameActStart_Function() { Log("GameActStart_Function"); }
    public void MMCertificationClick() { Log("MMCertificationClick"); }
    public void ShowAndroidTip() { Log("ShowAndroidTip"); }
    public void GetWeChat() { Log("GetWeChat"); }
}
