/*
 * Lets the user edit a duration as hh:mm:ss with an optional fraction, while Value holds the same
 * duration as a count of milliseconds. Value and Text stay in step both ways. A change to Value or
 * Precision truncates Value to the precision step and rewrites the inner text box. A change to
 * Text is parsed back into Value and capped at just under 100 hours. The key, text-input and paste
 * handlers keep the text at a fixed layout: digits are overwritten in place, and the caret steps
 * over the separators at indexes 2, 5 and 8.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Input;
using System.Windows.Markup;
using System.Text.RegularExpressions;

namespace UTR_To_PDF
{
    /// <summary>
    /// Interaction logic for TimeSpanControl.xaml
    /// </summary>
    /// 
    public partial class TimeSpanControl : UserControl
    {
        /// <summary>
        /// Duration in milliseconds. It binds two-way by default, so a bound source receives the
        /// value after it has been truncated to the precision step.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(uint), typeof(TimeSpanControl), new FrameworkPropertyMetadata((uint)0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, onValueChanged));
        /// <summary>
        /// Chooses both the step Value is rounded down to and how many fraction digits are shown
        /// (Second shows none).
        /// </summary>
        public static readonly DependencyProperty PrecisionProperty = DependencyProperty.Register("Precision", typeof(TimeSpanPrecision), typeof(TimeSpanControl), new UIPropertyMetadata(TimeSpanPrecision.DeciSecond, onPrecisionChanged));
        internal static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(TimeSpanControl), new FrameworkPropertyMetadata("00:00:00.0", FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, onTextChanged));
        /// <summary>
        /// Groups 1 to 3 capture two-digit hours, minutes and seconds, and group 5 captures the
        /// optional 1 to 3 fraction digits. The pattern is not anchored, so the first match
        /// anywhere in the text is used.
        /// </summary>
        static Regex regex = new Regex(@"(\d{2})\:(\d{2})\:(\d{2})(\.(\d{1,3}))?");
        
        public TimeSpanControl()
        {
            InitializeComponent();

            this.GotFocus += new RoutedEventHandler(TimeSpanControl_GotFocus);
            this.GotKeyboardFocus += new KeyboardFocusChangedEventHandler(TimeSpanControl_GotKeyboardFocus);
            this.Loaded += new RoutedEventHandler(TimeSpanControl_Loaded);
            // Routes pastes into TimeSpanControl_Paste, which cancels the default insertion and
            // writes the digits itself.
            DataObject.AddPastingHandler(this, TimeSpanControl_Paste);
        }

        #region Properties

        public uint Value
        {
            get { return (uint)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public TimeSpanPrecision Precision
        {
            get { return (TimeSpanPrecision)GetValue(PrecisionProperty); }
            set { SetValue(PrecisionProperty, value); }
        }

        /// <summary>
        /// Represents the text .
        /// This property should not be used by the end user.
        /// It's only exposed because of the two way binding with the display text .
        /// </summary>
        internal string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }
        #endregion

        #region Event handlers
        private void TimeSpanControl_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (!txt.IsFocused)//in order to avoid 3 pop enter event
                txt.Focus();
        }

        private void TimeSpanControl_GotFocus(object sender, RoutedEventArgs e)
        {
            if (!txt.IsFocused)//in order to avoid 3 pop enter event
                txt.Focus();
        }

        /// <summary>
        /// Sends mouse clicks on the control to the inner text box so the caret handlers below
        /// apply.
        /// </summary>
        private void self_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!txt.IsFocused)
                txt.Focus();
        }
        /// <summary>
        /// Skipped before Loaded, which performs the same two steps. The truncating assignment in
        /// changeValueByPrecision re-enters this callback, and the second pass finds no remainder
        /// and stops.
        /// </summary>
        private static void onValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue is uint && e.NewValue != e.OldValue && (d as TimeSpanControl).IsLoaded)
            {
                (d as TimeSpanControl).changeValueByPrecision();
                (d as TimeSpanControl).changeTextByValue();
            }
        }

        /// <summary>
        /// Unlike onValueChanged, this also runs before the control is loaded.
        /// </summary>
        private static void onPrecisionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue != e.NewValue)
            {
                (d as TimeSpanControl).changeValueByPrecision();
                (d as TimeSpanControl).changeTextByValue();
            }
        }

        /// <summary>
        /// Each new Text is parsed straight away; text that fails to parse sets Value to 0.
        /// </summary>
        private static void onTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue != e.NewValue)
                (d as TimeSpanControl).changeValueByText();
        }
        
        /// <summary>
        /// Applies the starting Value and Precision, which onValueChanged ignored while the control
        /// was unloaded.
        /// </summary>
        private void TimeSpanControl_Loaded(object sender, RoutedEventArgs e)
        {
            changeValueByPrecision();
            changeTextByValue();
        }

        #endregion

        #region Helper methods

        private void changeValueByPrecision()
        {
            uint subUnit = 1;

            switch (Precision)
            { 
                case (TimeSpanPrecision.DeciSecond):
                {
                    subUnit = 100;
                    break;
                }
                case (TimeSpanPrecision.CentiSecond):
                {
                    subUnit = 10;
                    break;
                }
                case (TimeSpanPrecision.Second):
                    subUnit = 1000;
                    break;
                case(TimeSpanPrecision.MilliSecond):
                    subUnit = 1;
                    break;
            }

            // Rounds down to the step, e.g. 12345 ms at DeciSecond (step 100) becomes 12300, and
            // at Second becomes 12000.
            if (Value % subUnit != 0)
                Value -= (Value % subUnit);

        }
        private void changeTextByValue()
        {
            this.txt.Text = getTextByCurrentValue();
        }

        /// <summary>
        /// Worked example: 3723456 ms at DeciSecond gives leftSubs 3723400, milli 400, then 4, sec
        /// 3723, s 3, totalM 62, m 2, h 1, so the text is "01:02:03.4".
        /// </summary>
        private string getTextByCurrentValue()
        {
            // These defaults match DeciSecond and are also used for any Precision not listed
            // below. Only subUnits and precisionLength survive, because result is rebuilt
            // afterwards.
            string result = "00:00:00.0";
            uint subUnits = 100;
            int precisionLength = 1;

            if (Precision == TimeSpanPrecision.CentiSecond)
            {
                result = "00:00:00.00";
                subUnits = 10;
                precisionLength = 2;
            }
            else if (Precision == TimeSpanPrecision.Second)
            {
                result = "00:00:00";
                subUnits = 1000;
            }
            else if (Precision == TimeSpanPrecision.MilliSecond)
            {
                result = "00:00:00.000";
                subUnits = 1;
                precisionLength = 3;
            }

            //calculating fields by current value
            uint value = Value;
            uint leftSubs = value - (value % subUnits);
            uint milli = leftSubs % 1000;
            uint sec = (leftSubs - milli) / 1000;
            milli = milli / subUnits;
            uint s = sec % 60;
            uint totalM = (sec - s) / 60;
            uint m = totalM % 60;
            // Hours wrap at 100 so the field stays two digits, e.g. 100 hours shows as 00.
            uint h = ((totalM - m) / 60) % 100;

            //build text by obtained fields

            if (Precision == TimeSpanPrecision.Second)
                result = h.ToString().PadLeft(2, '0') + ":" + m.ToString().PadLeft(2, '0') + ":" + s.ToString().PadLeft(2, '0');
            else
                result = h.ToString().PadLeft(2, '0') + ":" + m.ToString().PadLeft(2, '0') + ":" + s.ToString().PadLeft(2, '0') + "." + milli.ToString().PadLeft(precisionLength, '0');
            return result;
        }

        /// <summary>
        /// Converts the Text property into milliseconds, caps the result, and then makes Text match
        /// the stored Value.
        /// </summary>
        private void changeValueByText()
        {
            // Stays 0 when the text does not match the pattern.
            uint resultValue = 0;
            Match match = regex.Match(Text);
            if (match.Success)
            {
                uint currentMaxValue;

                //if milli sec exist in text
                if (match.Groups[4].Success)
                {
                    uint precisionMultiplier;
                    // The count of fraction digits sets their weight: "5" is 500 ms, "05" is 50 ms
                    // and "005" is 5 ms.
                    if (match.Groups[5].Value.Length == 1)
                    {
                        precisionMultiplier = 100;
                        // 99:59:59.9, i.e. 356400000 + 3540000 + 59000 + 900.
                        currentMaxValue = 359999900;
                    }
                    //if two digits of milli sec exist in text
                    else if (match.Groups[5].Value.Length == 2)
                    {
                        precisionMultiplier = 10;
                        currentMaxValue = 359999990;
                    }
                    else
                    {
                        precisionMultiplier = 1;
                        currentMaxValue = 359999999;
                    }
                    resultValue = uint.Parse(match.Groups[1].Value) * 3600000 +//hours
                                       uint.Parse(match.Groups[2].Value) * 60000 +//mins
                                       uint.Parse(match.Groups[3].Value) * 1000 +//secs
                                       uint.Parse(match.Groups[5].Value) * precisionMultiplier;//millisecs

                }
                else
                {
                    // 99:59:59 with no fraction.
                    currentMaxValue = 359999000;

                    resultValue = uint.Parse(match.Groups[1].Value) * 3600000 +//hours
                                       uint.Parse(match.Groups[2].Value) * 60000 +//mins
                                       uint.Parse(match.Groups[3].Value) * 1000;//secs
                }
                // Only an upper cap is applied. Minute or second fields above 59 that arrive
                // through Text are still added in, e.g. "00:99:00" gives 5940000.
                if (resultValue > currentMaxValue)
                    resultValue = currentMaxValue;
            }
            
            Value = resultValue;
            // Setting Value runs onValueChanged, which may truncate it to the precision step, so
            // the text is rebuilt whenever it differs from the stored value's own text.
            if (Text != getTextByCurrentValue())
                Text = getTextByCurrentValue();
        }
        #endregion

        /// <summary>
        /// Keeps the caret and edits off the separators. The text box still performs its own
        /// handling of arrow keys after this preview step, so adjusting the caret first makes one
        /// key press jump over a separator.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            if (e.Key == Key.Right)
            {
                // At 1, 4 or 7 the caret sits just before a separator. Moving it onto index 2, 5
                // or 8 lets the box's own move land after the separator.
                if (txt.SelectionStart == 1 || txt.SelectionStart == 4 || txt.SelectionStart == 7)
                    txt.SelectionStart++;
            }
            else if (e.Key == Key.Left)
            {
                if (txt.SelectionStart == 3 || txt.SelectionStart == 6 || txt.SelectionStart == 9)
                    txt.SelectionStart--;
            }
            else if (e.Key == Key.Back)
            {
                // Backspace never deletes. It replaces the digit left of the caret with "0", so
                // the layout keeps its length. A caret just after a separator is first moved
                // before it.
                if (txt.SelectionStart == 3 || txt.SelectionStart == 6 || txt.SelectionStart == 9)
                    txt.SelectionStart--;

                int charToSet = txt.SelectionStart;
                charToSet--;

                if (charToSet >= 0)
                {

                    string preText = txt.Text;
                    string postTextSub = string.Empty;
                    if ((charToSet) < preText.Length - 1)
                        postTextSub = preText.Substring(charToSet + 1);

                    // Example: "01:02:03.4" with the caret at 3 is moved to 2, so charToSet is 1
                    // and the text becomes "00:02:03.4".
                    preText = preText.Substring(0, (charToSet)) + "0" + postTextSub ;
                    txt.Text = preText;

                    // If the zeroed digit follows a separator, the caret goes before that
                    // separator, e.g. caret 4 zeroes index 3 and ends at 2.
                    switch (charToSet)
                    {
                        case 3:
                        case 6:
                        case 9:
                            charToSet--;
                            break;
                    }

                    // Needed because assigning txt.Text resets the caret.
                    txt.SelectionStart = charToSet;
                }
                // Stops the text box from also running its own deletion.
                e.Handled = true;
            }
            else if (e.Key == Key.Space)
            {
                e.Handled = true;
            }
            else if (e.Key != Key.Return)
            {
                // Any other key except Return, including Delete and Tab, is swallowed while the
                // caret sits just before a separator.
                if (txt.SelectionStart == 2 || txt.SelectionStart == 5 || txt.SelectionStart == 8)
                    e.Handled = true;
            }
        }

        /// <summary>
        /// Typing works as overwrite: each digit replaces the character at the caret, and anything
        /// else is dropped.
        /// </summary>
        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            base.OnPreviewTextInput(e);

            if (e.Text == "")
                return;

            // There is no character at the end to overwrite.
            if (txt.SelectionStart == txt.Text.Length)
            {
                e.Handled = true;
                return;
            }

            //canceling all other chars rather than digits
            if (e.Text.Length != 1 || e.Text[0] < '0' || e.Text[0] > '9')
            {
                e.Handled = true;
                return;
            }

            int modifiedInputVal = int.Parse(e.Text);
            switch (txt.SelectionStart)
            {
                case 2:
                case 5:
                case 8:
                    e.Handled = true;
                    return;
                case 9:
                    break;
                // Indexes 3 and 6 are the tens digits of minutes and seconds, so they are capped
                // at 5, e.g. typing 7 there writes 5. The hours tens digit is not capped.
                case 3:
                case 6: if (modifiedInputVal > 5)
                        modifiedInputVal = 5;
                        break;
            }

            // The input is always marked handled; the digit is written manually below so nothing
            // gets inserted.
            e.Handled = true;
            string preText = txt.Text;
            string postTextSub = string.Empty;
            if ((txt.SelectionStart) < preText.Length - 1)
                postTextSub = preText.Substring(txt.SelectionStart + 1);

            // Example: "00:00:00.0" with the caret at 1 and 7 typed gives "07:00:00.0"; finalIndex
            // becomes 2 and is then bumped to 3.
            preText = preText.Substring(0, (txt.SelectionStart)) + modifiedInputVal + postTextSub ;
            int finalIndex = txt.SelectionStart;
            txt.Text = preText;
            finalIndex++;
            switch (finalIndex)
            {
                case 2:
                case 5:
                case 8:
                    finalIndex++;
                    break;
            }

            txt.SelectionStart = finalIndex;
        }


        /// <summary>
        /// Pastes by overwriting digits from the caret onward and inserting separators where the
        /// layout needs them. Text that holds no digits is rejected.
        /// </summary>
        private void TimeSpanControl_Paste(object sender, DataObjectPastingEventArgs e) 
        {
            if (!txt.IsFocused)
            {
                e.CancelCommand();
                return;
            }

            int charToSet = txt.SelectionStart;

            //if the postion is sperator
            if (charToSet == 2 || charToSet == 5 || charToSet == 8 || charToSet == txt.Text.Length)
            {
                e.CancelCommand();
                return;
            }

            if (e.DataObject.GetDataPresent(typeof(String)))
            {
                string value = e.DataObject.GetData(typeof(String)).ToString();
                //valueList stores digits in paste value(ex. aa6v;54q23bbb -> 654,23)
                List<char> valueList = new List<char>();
                // At most 8 digits are kept, enough for hhmmss plus two fraction digits.
                for (int i = 0; i < value.Length && valueList.Count < 8; i++)
                {
                    char currentChar = value[i];
                    if (currentChar >= '0' && currentChar <= '9')
                        valueList.Add(currentChar);
                }

                if (!valueList.Any())
                {
                    e.CancelCommand();
                    return;
                }


                StringBuilder resultStr = new StringBuilder();

                //first we copy existing part of text control in to result
                resultStr.Append(txt.Text.Substring(0, txt.SelectionStart));

                // Example: caret 0 in "00:00:00.0", pasting "12:34:56.7" yields the digits
                // 1234567, then separators are added after positions 2, 5 and 8. The loop stops
                // when charToSet reaches 10, producing "12:34:56.7".
                for (int i = 0; i < valueList.Count; i++)
                {
                    resultStr.Append(valueList[i]);
                    charToSet++;

                    //indicator of separators existation 
                    if (charToSet == 2 || charToSet == 5)
                    {
                        resultStr.Append(":");
                        charToSet++;
                    }
                    else if (charToSet == 8 && charToSet < txt.Text.Length)
                    {
                        resultStr.Append(".");
                        charToSet++;
                    }
                    //exiting loop if we reached to length of text control
                    else if (charToSet == txt.Text.Length)
                        break;
                }

                // The rest of the old text, starting where the pasted digits stopped, is kept, so
                // the characters covered by the paste are replaced rather than pushed right.
                if (charToSet < txt.Text.Length)
                {
                    resultStr.Append(txt.Text.Substring(charToSet));
                }

                // The default paste is cancelled because the built string already contains the
                // pasted content.
                e.CancelCommand();
                txt.Text = resultStr.ToString();
                txt.SelectionStart = charToSet;
            }
        }

        /// <summary>
        /// Returns the displayed text, not the millisecond Value.
        /// </summary>
        public override string ToString()
        {
            return this.txt.Text;
        }
    }
}
