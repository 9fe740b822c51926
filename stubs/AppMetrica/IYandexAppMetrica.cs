// Stands in for Yandex AppMetrica's Unity plugin interface IYandexAppMetrica (sessions, events, errors).
using System.Collections.Generic;

public interface IYandexAppMetrica
{
    void ActivateWithConfiguration(YandexAppMetricaConfig config);
    void ResumeSession();
    void PauseSession();
    void ReportEvent(string message);
    void ReportEvent(string message, Dictionary<string, object> parameters);
    void ReportError(string condition, string stackTrace);
}
