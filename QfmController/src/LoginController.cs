/*
 * Checks the values a user types when setting up or using the File Manager login, and hands the
 * login itself to a Vault. The vault is loaded once in the constructor and kept in a field. The
 * question and answer properties read through to it, IsValidLogin and IsValidNewLogin ask it, and
 * UpdateVaultLogin changes and saves it. ClearVault deletes the stored vault and swaps in an empty
 * one, so later calls see no login.
 */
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
        private const int _minimumPasswordLength = 8;
        /// <summary>
        /// Every read and check goes through this one instance; its changes reach disk only when
        /// UpdateVaultLogin saves it.
        /// </summary>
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
            // The Trim check turns down text made only of spaces, such as "   ".
            return !string.IsNullOrEmpty(question) && !string.IsNullOrEmpty(question.Trim());
        }

        public bool AreValidChallenges(string first, string second)
        {
            // Only checks that the two questions differ ignoring case; two nulls count as equal
            // and fail, and emptiness is left to IsValidChallenge.
            return !string.Equals(first, second, StringComparison.CurrentCultureIgnoreCase);
        }

        public bool IsValidAnswer(string answer)
        {
            return !string.IsNullOrEmpty(answer) && !string.IsNullOrEmpty(answer.Trim());
        }

        public bool IsValidPassword(string password, string confirm)
        {
            // The confirmation must match exactly, case included; an empty password fails even
            // when both are empty.
            return !string.IsNullOrEmpty(password) && string.Equals(password, confirm, StringComparison.Ordinal);
        }

        /// <summary>
        /// At least eight characters with at least three of: lower-case letters, upper-case letters, digits, other characters.
        /// </summary>
        public bool IsComplexPassword(string password)
        {
            // Length counts UTF-16 characters, so anything under eight fails at once whatever its
            // kinds of characters.
            if (password == null || password.Length < _minimumPasswordLength)
            {
                return false;
            }
            // Each kind counts once however many characters it has: "abcDEF12" has lower, upper
            // and digit, 3, and passes; "abcdefgh" has 1 and fails; a space or punctuation counts
            // as the fourth kind.
            int kinds = (password.Any(char.IsLower) ? 1 : 0) + (password.Any(char.IsUpper) ? 1 : 0)
                        + (password.Any(char.IsDigit) ? 1 : 0) + (password.Any(c => !char.IsLetterOrDigit(c)) ? 1 : 0);
            return kinds >= 3;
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
            // A different user name always passes; for the same name, compared ignoring case, the
            // password fails if it hashes to any stored hash, which are the current one and up to
            // two before it.
            return !string.Equals(userName, _vault.UserName, StringComparison.CurrentCultureIgnoreCase) || !_vault.IsRecentPassword(password);
        }

        public void ClearVault()
        {
            // Deleting a file that is not there does not throw, so this also works when no vault
            // was stored.
            Vault.Delete();
            _vault = new Vault();
        }

        public void UpdateVaultLogin(string userName, string password, StringPairBindingList challenges)
        {
            _vault.SetLogin(userName, password);
            // Questions and answers are taken only when at least two pairs are given; pairs past
            // the second are ignored, and with fewer the old questions stay.
            if (challenges != null && challenges.Count > 1)
            {
                _vault.QuestionOne = challenges[0].FirstValue;
                _vault.AnswerOne = challenges[0].SecondValue;
                _vault.QuestionTwo = challenges[1].FirstValue;
                _vault.AnswerTwo = challenges[1].SecondValue;
            }
            // The new login and questions are written to disk here, replacing the whole stored
            // vault.
            _vault.Save();
        }
    }
}
