using UnityEngine;

/// <summary>
/// 本脚本挂载到友盟管理物体上
/// </summary>
public class MyUmengMng : MonoBehaviour {
  /// <summary>
  /// Set by the first instance to wake. Later instances log an error and stay unregistered, but are
  /// not destroyed.
  /// </summary>
  public static MyUmengMng Instance = null;

  // Use this for initialization
  void Awake () {
    if (Instance != null) {
      Debug.LogError ("MyUmengMng Instance != null");
      return;
    }
    Instance = this;
  }

  void Start () {
    //友盟分析开始
    Umeng.Analytics.Start ();
    Umeng.Analytics.SetLogEnabled (false);
    Debug.Log ("初始化友盟分析");
  }

  /// <summary>
  /// 消费统计
  /// </summary>
  /// <param name="cash"></param>
  /// <param name="coins"></param> 
  public void AnalyticsPay (double cash, double coins) {
    // Every payment is reported with the AppStore source, whatever platform the game runs on.
    Umeng.GA.Pay (cash, Umeng.GA.PaySource.AppStore, coins);
    Debug.Log ("消费统计 金额 = " + cash + " 获得虚拟币 = " + coins);
  }

  public void AnalyticsEvent_Common (string eventId) {
    Umeng.Analytics.Event (eventId);
    Debug.Log ("普通事件统计 ID = " + eventId);
  }

  public void AnalyticsEvent_Parameter (string eventId, string value) {
    Umeng.Analytics.Event (eventId, value);
    Debug.Log ("带参数事件统计 ID = " + eventId + " 参数 = " + value);
  }
  /// <summary>
  /// 统计玩家开启关卡
  /// StartLevel(level)
  /// </summary>
  /// <param name="level">当前所处的关卡</param>
  public void AnalyticsStartLvel (string level) {
    Umeng.GA.StartLevel (level);
    Debug.Log ("关卡开始 " + level);
  }

  /// <summary>
  /// 统计玩家通关失败
  /// FailLevel(level)
  /// </summary>
  /// <param name="level">当前所处的关卡</param>
  public void AnalyticsFailLvel (string level) {
    Umeng.GA.FailLevel (level);
    Debug.Log ("关卡失败 " + level);
  }

  /// <summary>
  /// 统计玩家通过关卡
  /// FinishLevel(level)
  /// </summary>
  /// <param name="level">当前所处的关卡</param>
  public void AnalyticsFinishLvel (string level) {
    Umeng.GA.FinishLevel (level);
    Debug.Log ("关卡完成 " + level);
  }

}
