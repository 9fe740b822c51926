/*
 * Looks up localized strings by key for the current SystemLanguage, lets callers switch language,
 * and raises an event on language change.
 */
using System;
using UnityEngine;

namespace PluginWrappers.Localization.Interfaces
{
    public interface ITranslator : IDisposable
    {
        event Action OnLanguageChange;
        
        SystemLanguage CurrentLanguage { get; }

        void Initialize();
        void SetLanguage(SystemLanguage language);
        String Get(string key);
    }
}
