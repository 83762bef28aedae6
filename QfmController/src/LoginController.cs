using System;
using System.Linq;
using QfmController.ControllerInterface;

namespace QfmController
{
    /// <summary>
    /// The vault login rules and the vault's login.
    /// </summary>
    public class LoginController : ILoginController
    {
        private const int _minimumPasswordLength = 7;
        private Vault _vault;

        public LoginController()
        {
            _vault = Vault.Load();
        }

        public string UserName { get { return _vault.UserName; } }
        public string QuestionOne { get { return _vault.QuestionOne; } }
        public string QuestionTwo { get { return _vault.QuestionTwo; } }
        public string AnswerOne { get { return _vault.AnswerOne; } }
        public string AnswerTwo { get { return _vault.AnswerTwo; } }

        public bool IsValidChallenge(string question)
        {
            return !string.IsNullOrEmpty(question) && !string.IsNullOrEmpty(question.Trim());
        }

        public bool AreValidChallenges(string first, string second)
        {
            return !string.Equals(first, second, StringComparison.CurrentCultureIgnoreCase);
        }

        public bool IsValidAnswer(string answer)
        {
            return !string.IsNullOrEmpty(answer) && !string.IsNullOrEmpty(answer.Trim());
        }

        public bool IsValidPassword(string password, string confirm)
        {
            return !string.IsNullOrEmpty(password) && string.Equals(password, confirm, StringComparison.Ordinal);
        }

        /// <summary>
        /// At least seven characters with a letter in upper and in lower case and a digit.
        /// </summary>
        public bool IsComplexPassword(string password)
        {
            return password != null && password.Length >= _minimumPasswordLength && password.Any(char.IsUpper)
                   && password.Any(char.IsLower) && password.Any(char.IsDigit);
        }

        public bool IsValidUserName(string userName)
        {
            return !string.IsNullOrEmpty(userName) && !string.IsNullOrEmpty(userName.Trim());
        }

        public bool IsValidLogin(string userName, string password)
        {
            return _vault.IsLogin(userName, password);
        }

        /// <summary>
        /// A new password must not be one of the user's recent ones.
        /// </summary>
        public bool IsValidNewLogin(string userName, string password)
        {
            return !string.Equals(userName, _vault.UserName, StringComparison.CurrentCultureIgnoreCase) || !_vault.IsRecentPassword(password);
        }

        public void ClearVault()
        {
            Vault.Delete();
            _vault = new Vault();
        }

        public void UpdateVaultLogin(string userName, string password, StringPairBindingList challenges)
        {
            _vault.SetLogin(userName, password);
            if (challenges != null && challenges.Count > 1)
            {
                _vault.QuestionOne = challenges[0].FirstValue;
                _vault.AnswerOne = challenges[0].SecondValue;
                _vault.QuestionTwo = challenges[1].FirstValue;
                _vault.AnswerTwo = challenges[1].SecondValue;
            }
            _vault.Save();
        }
    }
}
