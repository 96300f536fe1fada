/*
 * View model for a text box whose text is kept only if it is empty or passes a regex or a
 * validation function, with a hint shown while the text is empty.
 */
using System;
using System.Text.RegularExpressions;

namespace TeldaLio.ViewModels.Common
{
    public class TextBoxWithValidationViewModel : SimpleBaseViewModel
    {
        private readonly Regex _regex;
        private readonly Func<string, bool> _validationAction;
        private string _text;
        private string _helpString;

        /// <summary>
        /// Stored only; the Text setter does not check it.
        /// </summary>
        public int CharacterLimit { get; set; }
        
        public string Text
        {
            get { return _text; }
            set
            {
                // A value is kept if it is null or empty, if either given check passes, or if no
                // check was given. A rejected value leaves the old text in place, yet both
                // notifications still fire so a bound box reverts. Example: with regex ^[0-9]+$,
                // "42" is stored and "42a" is not.
                if (string.IsNullOrEmpty(value) || (_regex != null && _regex.IsMatch(value)) || (_validationAction != null && _validationAction(value))
                    || (_regex == null && _validationAction == null))
                    _text = value;
                OnPropertyChanged("Text");
                OnPropertyChanged("HelpString");
            }
        }
        public string HelpString
        {
            get
            {
                // The hint shows only while the text is null or empty.
                return string.IsNullOrEmpty(_text) ? _helpString : string.Empty;
            }
            set
            {
                _helpString = value;
                OnPropertyChanged("HelpString");
            }
        }

        public TextBoxWithValidationViewModel(int charLimit, string text, string helpString, Regex regex = null, Func<string,bool> validationAction = null)
        {
            _regex = regex;
            _validationAction = validationAction;
            CharacterLimit = charLimit;
            // The initial text goes through the same check; if it is rejected the text stays null
            // and the hint shows.
            Text = text;
            HelpString = helpString;
        }
    }
}
