// Stands in for Yandex AppMetrica's Android implementation YandexAppMetricaAndroid. Nothing is sent anywhere: the
// reported events and errors are kept in ReportedEvents and ReportedErrors (hooks tests read and clear).
using System.Collections.Generic;

public class YandexAppMetricaAndroid : IYandexAppMetrica
{
    public static readonly List<KeyValuePair<string, Dictionary<string, object>>> ReportedEvents =
        new List<KeyValuePair<string, Dictionary<string, object>>>();

    public static readonly List<string> ReportedErrors = new List<string>();

    public void ActivateWithConfiguration(YandexAppMetricaConfig config)
    {
    }

    public void ResumeSession()
    {
    }

    public void PauseSession()
    {
    }

    public void ReportEvent(string message)
    {
        ReportEvent(message, null);
    }

    public void ReportEvent(string message, Dictionary<string, object> parameters)
    {
        ReportedEvents.Add(new KeyValuePair<string, Dictionary<string, object>>(message, parameters));
    }

    public void ReportError(string condition, string stackTrace)
    {
        ReportedErrors.Add(condition);
    }
}
