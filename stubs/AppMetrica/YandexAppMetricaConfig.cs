// Stands in for Yandex AppMetrica's YandexAppMetricaConfig: the api key and the activation settings.
public class YandexAppMetricaConfig
{
    public YandexAppMetricaConfig(string apiKey)
    {
    }

    public int SessionTimeout { get; set; }
    public bool Logs { get; set; }
    public bool HandleFirstActivationAsUpdate { get; set; }
    public bool StatisticsSending { get; set; }
    public bool LocationTracking { get; set; }
}
