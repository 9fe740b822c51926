/*
 * Checks a nickname in two ordered steps, length first and then characters, and returns the
 * translated text for the first rule that fails, or an empty error on success.
 */
using System.Text.RegularExpressions;
using GameCore.Login.Interfaces;
using PluginWrappers.Localization.Interfaces;

namespace GameCore.Login.Controllers
{
	public class NicknameValidator : INicknameValidator
	{
		// Private

		private const string RegexLength = "^[\\s\\S]{4,12}$";
		private const string RegexChars = "^[a-zA-Z0-9]+$";
		private readonly ITranslator _translator;


		// Constructor

		public NicknameValidator(ITranslator translator)
		{
			_translator = translator;
		}


		// Public API

		public bool Validate(string nickname, out string error)
		{
			// [\s\S] matches any character, newlines included, so this step checks only a length
			// of 4 to 12; for example "abc" fails here, while "ab!cd" passes here and fails the
			// next step.
			if (!Regex.IsMatch(nickname, RegexLength))
			{
				error = _translator.Get("ERROR_NICKNAME_LENGTH");
				return false;
			}
			
			if (!Regex.IsMatch(nickname, RegexChars))
			{
				error = _translator.Get("ERROR_NICKNAME_CHARS");
				return false;
			}

			error = string.Empty;
			return true;
		}

		
		// End
	}
}
