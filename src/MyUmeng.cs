/**
 *  MyUmeng.cs
 *  该脚本用于调用友盟统计
 */
public static class MyUmeng {
  /// <summary>
  /// 消费统计
  /// </summary>
  /// <param name="cash"></param>
  /// <param name="coins"></param>
  public static void AnalyticsPay (double cash, double coins) {
    // Static entry points that forward to the scene object. Calling any of them before
    // MyUmengMng.Awake runs dereferences a null Instance.
    MyUmengMng.Instance.AnalyticsPay (cash, coins);
  }

  /// <summary>
  /// 普通事件统计
  /// </summary>
  /// <param name="eventId"></param>
  public static void AnalyticsEvent_Common (string eventId) {
    MyUmengMng.Instance.AnalyticsEvent_Common (eventId);
  }

  /// <summary>
  /// 带参数事件统计
  /// </summary>
  /// <param name="eventId"></param>
  /// <param name="value"></param>
  public static void AnalyticsEvent_Parameter (string eventId, string value) {
    MyUmengMng.Instance.AnalyticsEvent_Parameter (eventId, value);
  }

  /// <summary>
  /// 统计玩家开启关卡
  /// StartLevel(level)
  /// </summary>
  /// <param name="level">当前所处的关卡</param>
  public static void Analytics_StartLvel (string level) {
    MyUmengMng.Instance.AnalyticsStartLvel (level);
  }

  /// <summary>
  /// 统计玩家通关失败
  /// FailLevel(level)
  /// </summary>
  /// <param name="level">当前所处的关卡</param>
  public static void Analytics_FailLvel (string level) {
    MyUmengMng.Instance.AnalyticsFailLvel (level);
  }

  /// <summary>
  /// 统计玩家通过关卡
  /// FinishLevel(level)
  /// </summary>
  /// <param name="level">当前所处的关卡</param>
  public static void Analytics_FinishLve (string level) {
    MyUmengMng.Instance.AnalyticsFinishLvel (level);
  }

}
