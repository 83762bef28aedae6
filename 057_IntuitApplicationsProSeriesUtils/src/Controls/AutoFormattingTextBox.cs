/*
 * Keeps a WPF text box's content as digits laid out by a mask, in which every non-digit mask
 * character is a separator fixed at its position. Typed text, other text changes and
 * Backspace/Delete are all intercepted. Each change is applied to a StringBuilder copy, and the
 * result is written back to Text and CaretIndex. Insertions go through HandleTextInput and
 * AddCharacter, and deletions go through HandleKeyPress and ShiftLeft. Both paths strip every
 * non-digit and re-insert the separators held in formatCharList, which ParseMask rebuilds whenever
 * Mask is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
namespace Intuit.Applications.ProSeries.Utils.Controls
{
    public class AutoFormattingTextBox : TextBox
    {
        /// <summary>
        /// Keys that HandleKeyPress leaves to the base TextBox, so caret movement and tabbing work
        /// as usual.
        /// </summary>
        HashSet<Key> DefaultKeys = new HashSet<Key>() { Key.Tab, Key.Left, Key.Right, Key.Home, Key.End };

        /// <summary>
        /// Separator positions and characters from the mask, in ascending position order; the
        /// reformatting loops need that order because each insert shifts later characters right by
        /// one.
        /// </summary>
        List<Tuple<int, char>> formatCharList = new List<Tuple<int, char>>();
        private enum shiftDirection { left, right };

        private bool _EnableFormatting = true;

        private string _mask;
        /// <summary>
        /// Setting the mask re-parses it at once; digits in the mask are only placeholders, so
        /// "000-00" yields one separator, a '-' at position 3.
        /// </summary>
        public string Mask
        {
            get
            {
                return _mask;
            }
            set
            {
                _mask = value;
                ParseMask();
            }
        }

        public bool EnableFormatting
        {
            get
            {
                return _EnableFormatting;
            }
            set
            {
                _EnableFormatting = value;
            }
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            if (EnableFormatting)
            {
                // Re-feeds the whole current text through HandleTextInput into an empty builder,
                // so text that arrives by other means is filtered and formatted like typed text.
                StringBuilder newText = new StringBuilder();
                int caretIndex = CaretIndex;
                int maxLength = MaxLength;
                int selectionStart = SelectionStart;
                string selectedText = SelectedText;
                string text = this.Text;
                // With no selection the rebuild starts at position 0, so the caret ends up after
                // the last character that was kept.
                if (selectedText == string.Empty)
                {
                    caretIndex = 0;
                    selectionStart = 0;
                }

                bool changeText;
                bool changeCaret;
                e.Handled = this.HandleTextInput(ref newText, ref caretIndex, maxLength, selectionStart, selectedText, text, out changeText, out changeCaret);
                if (changeText)
                    this.Text = newText.ToString();
                if (changeCaret)
                    this.CaretIndex = caretIndex;
            }
            base.OnTextChanged(e);
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (EnableFormatting)
            {
                StringBuilder newText = new StringBuilder(this.Text);
                int index = this.CaretIndex;
                int selectionStart = this.SelectionStart;
                int selectionLength = this.SelectionLength;

                Key key = e.Key;
                bool changeText;
                bool changeCaret;
                // Only Back and Delete are consumed here; other keys stay unhandled, so printable
                // characters arrive through OnPreviewTextInput instead.
                e.Handled = this.HandleKeyPress(ref newText, ref index, selectionStart, selectionLength, key, out changeText, out changeCaret);
                if (changeText)
                    this.Text = newText.ToString();
                if (changeCaret)
                    this.CaretIndex = index;
            }
            base.OnPreviewKeyDown(e);
        }

        /// <summary>
        /// Applies Backspace or Delete to the copy of the text and reports the new caret position;
        /// a true result marks the key handled so the base TextBox does not delete as well.
        /// </summary>
        internal bool HandleKeyPress(ref System.Text.StringBuilder text, ref int index, int selectionStart, int selectionLength, System.Windows.Input.Key key, out bool changeText, out bool changeCaret)
        {
            bool retval = false;
            changeText = false;
            changeCaret = false;

            // Let the default key input be triggered.
            if (DefaultKeys.Contains(key))
            { return retval; }

            if (key == Key.Back)
            {
                // Backspace at the very start with nothing selected is swallowed without a change.
                if ((index == 0) && (selectionLength == 0))
                {
                    retval = true;
                    return retval;
                }
                // Backspace removes the character left of the caret, so ShiftLeft is given index -
                // 1.
                int result = index - 1;
                result = ShiftLeft(ref text, result, selectionStart, selectionLength, shiftDirection.left);
                changeText = true;
                if (result >= 0)
                {
                    index = result;
                    changeCaret = true;
                }
                else
                {
                    index = 0;
                    changeCaret = true;
                }
                retval = true;
            }
            else if (key == Key.Delete)
            {
                // Delete at the end with nothing selected is likewise swallowed.
                if ((index == text.Length) && (selectionLength == 0))
                {
                    retval = true;
                    return retval;
                }

                int result = index;
                result = ShiftLeft(ref text, result, selectionStart, selectionLength, shiftDirection.right);
                changeText = true;
                index = result;
                changeCaret = true;
                retval = true;
            }

            // Keeps the caret within the reformatted text, which can be shorter than before.
            if (index > text.Length)
                index = text.Length;
            return retval;
        }

        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            if (EnableFormatting)
            {
                StringBuilder newText = new StringBuilder(this.Text);
                int index = this.CaretIndex;
                int maxLength = this.MaxLength;
                int selectionStart = this.SelectionStart;
                string selectedText = this.SelectedText;
                string text = e.Text;

                bool changeText;
                bool changeCaret;

                // HandleTextInput returns true in every case, so the base TextBox never inserts
                // the typed text itself.
                e.Handled = this.HandleTextInput(ref newText, ref index, maxLength, selectionStart, selectedText, text, out changeText, out changeCaret);
                if (changeText)
                    this.Text = newText.ToString();
                if (changeCaret)
                    this.CaretIndex = index;
            }
            base.OnPreviewTextInput(e);
        }

        /// <summary>
        /// Inserts each input character in turn at index, which advances after each accepted one.
        /// </summary>
        internal bool HandleTextInput(ref System.Text.StringBuilder text, ref int index, int maxLength, int selectionStart, string selectedText, string inputText, out bool changeText, out bool changeCaret)
        {
            changeText = false;
            changeCaret = false;

            int selectedTextLength = String.IsNullOrEmpty(selectedText) ? 0 : selectedText.Length;

            string inputTextValue = inputText;
            for (int j = 0; j < inputTextValue.Length; j++)
            {
                char inputChar = inputTextValue[j];
                int tempIndex = index;

                // A digit is accepted unless the length limit is reached; any other character is
                // kept only if it is the separator due at the current position.
                if (Char.IsDigit(inputChar))
                {
                    // maxLength counts separators too. A MaxLength of 0 means no limit.
                    if ((maxLength > 0) && ((index == maxLength) || ((text.Length >= maxLength))))
                    {
                        // Once the text is full, the rest of the input is ignored; with a
                        // selection the digit may still replace it.
                        if (selectedTextLength == 0)
                        { return true; }
                    }

                    // A selection is replaced only if it holds at least one digit, so typing over
                    // a selection of separators alone does nothing.
                    if ((selectedTextLength == 0) || (Regex.Replace(selectedText, "[^0-9]", string.Empty).Length > 0))
                    {
                        string data = Regex.Replace(inputChar.ToString(), "[^0-9]", string.Empty);
                        index = AddCharacter(ref text, index, selectionStart, selectedTextLength, data);
                        changeText = true;
                        changeCaret = true;
                    }
                }
                else if (formatCharList.Any(formatChar => formatChar.Item2 == inputChar && formatChar.Item1 == tempIndex))
                {
                    // A separator is taken only at the end of the text and only below a positive
                    // MaxLength; with MaxLength 0 it is dropped, but the next digit puts it back
                    // through AddCharacter.
                    if (text.Length == tempIndex)
                    {
                        if (text.Length < maxLength)
                        {
                            int result = AddCharacter(ref text, index, selectionStart, selectedTextLength, inputChar.ToString());
                            changeText = true;
                            index = result;
                            changeCaret = true;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Removes the selection or the character at startIndex, reformats, and returns the caret.
        /// Mask "000-00", text "123-45", caret 4, Backspace: startIndex 3 removes the '-',
        /// reformatting restores "123-45", and the loop moves the caret to 2, sees the digit '3'
        /// and settles at 3, so backspacing over a separator only moves the caret. Delete at 3
        /// instead steps the caret right to 4.
        /// </summary>
        private int ShiftLeft(ref StringBuilder text, int startIndex, int selectionStart, int selectionLength, shiftDirection shiftDirection)
        {
            int endIndex = startIndex;
            // At or past the end nothing is removed; the text is only reformatted.
            if (text.Length > startIndex)
            {
                if (selectionLength > 0)
                {
                    endIndex = selectionStart;
                    text = text.Remove(selectionStart, selectionLength);
                }
                else
                    text = text.Remove(startIndex, 1);
            }
            string input = text.ToString();
            string res = Regex.Replace(input, "[^0-9]", string.Empty);
            // StringBuilder.Replace throws on an empty search string, so emptied text skips the
            // replace.
            if (string.Empty != input)
                text.Replace(input, res);
            foreach (Tuple<int, char> val in formatCharList)
            {
                string inputVal = val.Item2.ToString();
                // A separator goes in only when a character already sits at or after its position,
                // so the text never ends in a separator.
                if (text.Length > val.Item1)
                {
                    text.Insert(val.Item1, inputVal);
                }
            }

            // While the caret rests on a separator position it steps in the key's direction;
            // leftward movement stops at 0.
            while (formatCharList.Any(obj => obj.Item1 == endIndex) && ((endIndex > 0 || shiftDirection == shiftDirection.right) && endIndex < text.Length))
            {
                switch (shiftDirection)
                {
                    case shiftDirection.left:
                        endIndex = endIndex - 1;
                        break;
                    case shiftDirection.right:
                        endIndex = endIndex + 1;
                        break;
                }

                if (Char.IsDigit(text[endIndex]) && shiftDirection == shiftDirection.left)
                {
                    endIndex = endIndex + 1;
                    break;
                }
            }
            return endIndex;
        }

        /// <summary>
        /// Removes any selection, inserts the character and, for a digit, reformats. Mask "000-00",
        /// text "123", caret 3, typing '4': "1234" gets a '-' at 3 to become "123-4", endIndex 3
        /// matches that separator and becomes 4, and 5 is returned, just after the '4'.
        /// </summary>
        private int AddCharacter(ref StringBuilder text, int startIndex, int selectionStart, int selectionLength, string character)
        {
            int endIndex = startIndex;

            if (selectionLength > 0)
            {
                endIndex = selectionStart;
                text = text.Remove(selectionStart, selectionLength);
            }
            text.Insert(startIndex, character);
            if (Char.IsDigit(character.ToCharArray()[0]))
            {
                string input = text.ToString();
                string res = Regex.Replace(input, "[^0-9]", string.Empty);
                text.Replace(input, res);
                foreach (Tuple<int, char> val in formatCharList)
                {
                    string inputVal = val.Item2.ToString();
                    if (text.Length > val.Item1)
                    {
                        text.Insert(val.Item1, inputVal);
                        // A caret sitting on a separator position just inserted is moved past it.
                        if (endIndex == val.Item1)
                        {
                            endIndex = endIndex + 1;
                        }
                    }
                }
            }
            return endIndex = endIndex + 1;
        }

        /// <summary>
        /// Records each non-digit mask character with its index; the indexes refer to positions in
        /// the formatted text.
        /// </summary>
        private void ParseMask()
        {
            formatCharList.Clear();
            for (int i = 0; i < Mask.Length; i++)
            {
                if (!Char.IsDigit(Mask[i]))
                    formatCharList.Add(new Tuple<int, char>(i, Mask[i]));
            }

        }
    }
}
