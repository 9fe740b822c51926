/*
 * Sends analytics events and errors to AppMetrica through the Android binding. Initialize builds
 * the binding, activates it with a fixed configuration, uploads Unity's stored crash reports and
 * resumes the session; after that, the Log methods forward events. OnEnable and OnDisable attach
 * and detach a log hook that reports exceptions. ApplicationPause pauses or resumes the session
 * only when the state changes.
 */
using System;
using System.Collections.Generic;
using General.Interfaces;
using PluginWrappers.Analitica.Interface;
using UnityEngine;
using Input = UnityEngine.Input;

namespace PluginWrappers.Analitica.YandexMetrica.Controller
{
    public class YandexMetricaController : IAnalitycs, IApplicationPauseListener, IEnableListener, IDisableListener
    {
        private const bool ExceptionsReporting = true;
        /// <summary>
        /// Session timeout in seconds, cast to int when the config is built.
        /// </summary>
        private const uint SessionTimeoutSec = 10;
        private const bool LocationTracking = true;
        private const bool Logs = true;
        private const bool HandleFirstActivationAsUpdate = false;
        private const bool StatisticsSending = true;

        private readonly string _apiKey;
        
        private IYandexAppMetrica _appMetrica;
        /// <summary>
        /// Starts false, so an initial ApplicationPause(false) is ignored, which matches the
        /// ResumeSession already done in Initialize.
        /// </summary>
        private bool _actualPauseStatus;

        public YandexMetricaController(string yandexApiKey)
        {
            _apiKey = yandexApiKey;
        }

        public void Initialize()
        {
            _appMetrica = CreateYandexAppMetrica();
            SetupMetrica();
            _appMetrica.ResumeSession();
        }

        /// <summary>
        /// _appMetrica is null until Initialize runs, so logging before that throws.
        /// </summary>
        public void Log(string message)
        {
            _appMetrica.ReportEvent(message);
        }
        
        public void Log(string message, Dictionary<string, object> parameters)
        {
            _appMetrica.ReportEvent(message, parameters);
        }

        public void ProcessCrashReports()
        {
            var reports = CrashReport.reports;
            // Each stored report is sent as a "Crash" error with its time and text, then removed
            // so the next start does not send it again.
            foreach (var report in reports)
            {
                var formatCrash = string.Format("Time: {0}\nText: {1}", report.time, report.text);
                _appMetrica.ReportError("Crash", formatCrash);
                report.Remove();
            }
        }
        
        private IYandexAppMetrica CreateYandexAppMetrica() =>
            new YandexAppMetricaAndroid();
        
        private void SetupMetrica()
        {
            var configuration =
                new YandexAppMetricaConfig(_apiKey)
                {
                    SessionTimeout = (int) SessionTimeoutSec, //in seconds
                    Logs = Logs,
                    HandleFirstActivationAsUpdate = HandleFirstActivationAsUpdate,
                    StatisticsSending = StatisticsSending
                };
            configuration.LocationTracking = LocationTracking;
            // Starts Unity's location service alongside enabling LocationTracking in the config.
            Input.location.Start();
            _appMetrica.ActivateWithConfiguration(configuration);

            ProcessCrashReports();
        }

        public void OnEnable()
        {
            Application.logMessageReceived += HandleLog;
        }
        
        public void OnDisable()
        {
            Application.logMessageReceived -= HandleLog;
        }
        
        public void ApplicationPause(bool pauseStatus)
        {
            if (_actualPauseStatus != pauseStatus)
            {
                _actualPauseStatus = pauseStatus;

                if (pauseStatus)
                    _appMetrica.PauseSession();
                else
                    _appMetrica.ResumeSession();
            }
        }

        private void HandleLog(string condition, string stackTrace, LogType type)
        {
            // Only LogType.Exception entries are reported; errors, asserts and warnings are
            // ignored.
            if (type == LogType.Exception)
            {
                _appMetrica.ReportError(condition, stackTrace);
            }
        }
    }
}
