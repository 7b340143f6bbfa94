/*
 * Shows a button picturing the current language. Each click advances the message bundle to the
 * next available language, records the choice, and swaps the button image to match.
 */
using ActionLib.Common.Utils;
using ActionLib.Display;
using Melrelix.Abstracts;
using Melrelix.Data.Localization;
using Melrelix.Utils;

namespace Melrelix.UserInterface.Controls
{
	internal class ChangeLanguageButton : AppControl
	{
		private SpriteButton _button;

		public ChangeLanguageButton()
		{
			construct();
		}

		private void construct()
		{
			LanguagesData data = LanguagesData.getEntry(appData.messageBundle.langId);
			
			_button = new SpriteButton(data.mainMenuButtonResource);
			UIUtil.setClickHandler(_button, onButtonClick);
			_button.parent = this;
		}

		private void onButtonClick()
		{
			string[] languages = appData.messageBundle.availableLangs;
			int currIndex = 0;
			// If the current language is missing, currIndex stays 0. With duplicate entries, the
			// last match wins.
			for (int i = 0; i < languages.Length; i++)
			{
				if (languages[i] == appData.messageBundle.langId)
				{
					currIndex = i;
				}
			}
			int toIndex = ArrayUtil.nextIndex(languages, currIndex);
			string language = languages[toIndex];
			
			appData.messageBundle.langId = language;
			// The array index is stored, not the language code.
			appData.userSelectedLang = toIndex;
			
			LanguagesData data = LanguagesData.getEntry(appData.messageBundle.langId);
			_button.resource = data.mainMenuButtonResource;
		}
	}
}
