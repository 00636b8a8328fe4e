using UnityEngine;

/// <summary>
/// 调用Adjust Sdk进行打点
/// 类名不能用Adjust，会编译为一样，链接报错
/// </summary>
public static class MyAdjust
{
    /// <summary>
    /// 消费事件打点
    /// </summary>
    /// <param name="eventToken"></param>
    /// <param name="cash"></param>
    /// <param name="currencyMark"></param>
    public static void AnalyticsPay( string eventToken , double cash , string currencyMark )
    {
        Debug.Log("非IOS环境下 Adjust 消费统计：cash = " + cash);
    }

    /// <summary>
    /// 普通事件打点
    /// </summary>
    /// <param name="eventToken"></param>
    public static void AnalyticsEvent_Common(string eventToken)
    {
        Debug.Log("非IOS环境下 Adjust 普通事件统计：id = " + eventToken);
    }

    /// <summary>
    /// 字段事件打点
    /// </summary>
    /// <param name="eventToken"></param>
    /// <param name="keys"></param>
    /// <param name="values"></param>
    public static void AnalyticsEvent_Parameter(string eventToken, string[] keys, string[] values)
    {
        Debug.Log("非IOS环境下 Adjust 带参数事件统计：id = " + eventToken);
    }
}
